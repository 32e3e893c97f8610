/*
 * Clears the skill damage on the scene object named SkillDamageObject, either at once when
 * mSkillDamageTime is negative, or once after that many seconds.
 */
using UnityEngine;

public class BattleSkillDamageTimeParam : MonoBehaviour
{
	public float			mSkillDamageTime = -1.0f;
	private BattleSkillDamage	mSkillDamage;

	void Start()
	{
		if( mSkillDamageTime < 0.0f )
	        GameObject.Find( "SkillDamageObject" ).GetComponent<BattleSkillDamage>().SetSkillDamage( -1 );
		else
		{
			mSkillDamage = GameObject.Find( "SkillDamageObject" ).GetComponent<BattleSkillDamage>();
	        // Turns the delay into an absolute deadline: a value of 2 set at Time.time 10 gives
	        // 12.
	        mSkillDamageTime += Time.time;
		}
    }

	void Update()
	{
		// After it fires, the time is reset to -1 so the clear happens only once.
		if( 0.0f < mSkillDamageTime && mSkillDamageTime < Time.time )
		{
			mSkillDamage.SetSkillDamage( -1 );
			mSkillDamageTime = -1.0f;
		}
	}
}

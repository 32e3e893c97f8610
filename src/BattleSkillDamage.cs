using UnityEngine;

public class BattleSkillDamage : MonoBehaviour
{
    // Absolute time at which the damage flag is raised; negative when no timer is pending.
    private float mSkillDamageTime;
    private bool mSkillDamageFlag;

    private void Awake()
    {
        mSkillDamageTime = -1f;
        mSkillDamageFlag = false;
    }

    private void Update()
    {
        // Only a positive time counts as pending, so the -1 from Awake or an immediate trigger
        // never fires again here.
        bool timerPending = mSkillDamageTime > 0f;
        if (timerPending && Time.time > mSkillDamageTime)
        {
            mSkillDamageTime = -1f;
            mSkillDamageFlag = true;
        }
    }

    // A negative delay raises the flag at once; otherwise it is raised after fTime seconds.
    public void SetSkillDamage(float fTime = -1f)
    {
        // A negative delay stores that negative value, which Update treats as no pending timer.
        if (fTime < 0f)
        {
            mSkillDamageTime = fTime;
            mSkillDamageFlag = true;
            return;
        }

        // The flag is cleared so a flag left over from an earlier hit does not fire before the new
        // delay expires.
        mSkillDamageTime = Time.time + fTime;
        mSkillDamageFlag = false;
    }

    public bool GetSkillDamageFlag()
    {
        return mSkillDamageFlag;
    }

    public void SetSkillDamageFlag(bool bSet)
    {
        mSkillDamageFlag = bSet;
    }
}

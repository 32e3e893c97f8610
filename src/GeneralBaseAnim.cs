/*
 * Maps a general's animation state to its clip and passes it to the base animator's ChangeAnim
 * with a second argument of 0, keeping the last requested state for GetAnimState.
 */
using UnityEngine;

public class GeneralBaseAnim : BaseAnimator
{
	eGENERAL_ANIMATION_STATE mAnim;

	public eGENERAL_ANIMATION_STATE GetAnimState()
	{
		return mAnim;
	}

	protected override void Awake()
	{
		base.Awake();

		// The MAX value has no case in PlayAnim, so GetAnimState returns it until a state is first
		// requested.
		mAnim = eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MAX;
	}

	public bool PlayAnim(eGENERAL_ANIMATION_STATE eAnim)
	{
		// The state is stored before the switch, so a state with no case is still recorded even
		// though the call returns false and the animation stays as it was.
		mAnim = eAnim;

		switch (mAnim)
		{
		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WAIT:
			ChangeAnim(BattleGeneralAnime.General_Wait_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DAMAGE:
			ChangeAnim(BattleGeneralAnime.General_Damage_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_MOVE:
			ChangeAnim(BattleGeneralAnime.General_Walk_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_DOWN:
			ChangeAnim(BattleGeneralAnime.General_Down_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_ANIUP:
			ChangeAnim(BattleGeneralAnime.General_AniUp_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_HEAL:
			ChangeAnim(BattleGeneralAnime.General_Heal_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_SUMMON:
			ChangeAnim(BattleGeneralAnime.General_Summon_Anim, 0.0f);
			break;

		case eGENERAL_ANIMATION_STATE.eSTATE_GENERAL_WIN:
			ChangeAnim(BattleGeneralAnime.General_Win_Anim, 0.0f);
			break;

		default:
			return false;
		}

		return true;
	}
}

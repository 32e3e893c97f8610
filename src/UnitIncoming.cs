/*
 * Positions an indicator object, cancels its parent's horizontal movement, and hides it during
 * skills or once a quest result exists. FirstInit must be called before the update callbacks run,
 * because they read the battle manager.
 */
using UnityEngine;

public class UnitIncoming : MonoBehaviour
{
	private BattleManager_Script mBattleManager;

	private Vector3 mPos;

	private float mMoveX;

	private bool mSkillInvisible;

	public void FirstInit(BattleManager_Script cSet)
	{
		mBattleManager = cSet;
		mPos = default(Vector3);
		mMoveX = 0f;
		mSkillInvisible = false;
	}

	private void FixedUpdate()
	{
		if (!mBattleManager.GetGamePauseFlag())
		{
			// A nonzero result type hides the indicator without marking it as skill-hidden.
			if (mBattleManager.GetQuestResultType() != 0)
			{
				mSkillInvisible = false;
				SetInvisible();
			}
			else if (mBattleManager.GetGameSkillFlag())
			{
				// Marks this hide as caused by a skill, which IsSkillInvisible reports to callers.
				mSkillInvisible = true;
				SetInvisible();
			}
		}
	}

	private void LateUpdate()
	{
		if (mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag())
		{
			return;
		}
		// If the parent moves from x 2 to 5, diffX is 3, so local x drops by 3 and the sum is
		// unchanged; moves of 0.1 or less are ignored.
		float diffX = base.transform.parent.transform.localPosition.x - mMoveX;
		if (Mathf.Abs(diffX) > 0.1f)
		{
			mPos = base.transform.localPosition;
			mPos.x -= diffX;
			base.transform.localPosition = mPos;
			mMoveX = base.transform.parent.transform.localPosition.x;
		}
	}

	public void SetIncoming(float fX, float fY)
	{
		mPos.x = fX;
		mPos.y = fY;
		mPos.z = 5f;
		base.transform.localPosition = mPos;
		// Records the parent's x as the baseline for LateUpdate's compensation.
		mMoveX = base.transform.parent.transform.localPosition.x;
		mSkillInvisible = false;
		base.gameObject.SetActive(value: true);
	}

	public void SetInvisible()
	{
		base.gameObject.SetActive(value: false);
	}

	public void SetVisible()
	{
		base.gameObject.SetActive(value: true);
	}

	public bool IsActive()
	{
		if (base.gameObject.activeSelf)
		{
			return true;
		}
		return false;
	}

	public bool IsSkillInvisible()
	{
		return mSkillInvisible;
	}
}

/*
 * Fades a sprite's alpha by a fixed amount per fixed step and, during skill mode, places it at the
 * negated main-panel position. SetFadeOut raises alpha from 0 toward a maximum. SetFadeIn lowers
 * it from 1 toward a minimum, and once that finishes, the object deactivates itself on the next
 * fixed step. The Midstream variants start from the current alpha instead of resetting it.
 * SetForceBlackOut and SetForceWhiteOut jump straight to opaque and mark the fade as done.
 */
using UnityEngine;

public class SkillBack : MonoBehaviour {

	private const float MAX_ALPHA	= 1.0f;
	private const float MIN_ALPHA	= 0.0f;
	private const float ADD_ALPHA	= 0.1f;

	public BattleManager_Script mBattleManager;

	public SpriteRenderer mSpRenderer;

	/// <summary>
	/// Read only in Awake, so it must be set before the object first wakes: true gives z 970, false
	/// gives z 5.
	/// </summary>
	public bool mBackFlag = true;

	private Vector3 vCalcCameraPos;

	private Color mColor;

	private bool mFadeIn;
	/// <summary>
	/// True means no stepping; it starts true, so nothing fades until a Set call.
	/// </summary>
	private bool mFadeEnd;

	private float mLimitMinAlpha;
	private float mLimitMaxAlpha;
	private float mSpeed;

	// Use this for initialization
	private void Awake()
	{
		if( mBackFlag ){
			vCalcCameraPos = new Vector3( 0.0f, 0.0f, 970.0f );
		}else{
			vCalcCameraPos = new Vector3( 0.0f, 0.0f, 5.0f );
		}
		
		mColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );

		mFadeIn = false;
		mFadeEnd = true;

		mSpeed = ADD_ALPHA;
		mLimitMinAlpha = MIN_ALPHA;
		mLimitMaxAlpha = MAX_ALPHA;
	}
	
	private void FixedUpdate()
	{
		if( !mFadeEnd )
		{
			if( mFadeIn ){
				mColor.a -= mSpeed;
				// The step that crosses the limit clamps alpha to it and ends the fade; for
				// example, a limit of 0.5 with speed 0.1 from 1.0 ends after the value passes
				// below 0.5.
				if( mColor.a < mLimitMinAlpha )
				{
					mColor.a = mLimitMinAlpha;
					mFadeEnd = true;
				}
			}else{
				mColor.a += mSpeed;
				if( mColor.a > mLimitMaxAlpha )
				{
					mColor.a = mLimitMaxAlpha;
					mFadeEnd = true;
				}
			}
			if( mFadeEnd ){
				if( mFadeIn ){
					mColor.a = mLimitMinAlpha;
				}else{
					mColor.a = mLimitMaxAlpha;
				}
			}
			mSpRenderer.color = mColor;
		}
		else
		{
			// A finished fade-in, with alpha going down, disables the object; a finished fade-out
			// stays visible.
			if( mFadeIn ){
				gameObject.SetActive( false );
			}
		}
	}

	private void LateUpdate()
	{
		// Follows the panel only while the skill flag is set; otherwise the position holds
		// whatever the last Set call gave it.
		if( mBattleManager.GetGameSkillFlag() ){
			vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
			vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
			transform.localPosition = vCalcCameraPos;
		}
	}

	// ===== ŠO•”İ’èŠÖŒW =========================================================
	public void SetFadeOut( float fAdd=ADD_ALPHA, float fLimitAlpha=MAX_ALPHA )
	{
		mSpeed = fAdd;
		// Resets alpha to 0 whatever its current value is; SetMidstreamFadeOut keeps it instead.
		mColor.a = MIN_ALPHA;
		mFadeIn = false;
		mFadeEnd = false;
		mSpRenderer.color = mColor;
		mLimitMaxAlpha = fLimitAlpha;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;
	}

	public void SetFadeIn( float fAdd=ADD_ALPHA, float fLimitAlpha=MIN_ALPHA )
	{
		mSpeed = fAdd;
		mColor.a = MAX_ALPHA;
		mFadeIn = true;
		mFadeEnd = false;
		mSpRenderer.color = mColor;
		mLimitMinAlpha = fLimitAlpha;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;
	}

	public void SetMidstreamFadeOut( float fAdd=ADD_ALPHA, float fLimitAlpha=MAX_ALPHA )
	{
		mSpeed = fAdd;
		mFadeIn = false;
		mFadeEnd = false;
		// Pushes the current color immediately, so a preceding SetBlack or SetWhite shows at once.
		mSpRenderer.color = mColor;
		mLimitMaxAlpha = fLimitAlpha;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;
	}

	public void SetMidstreamFadeIn( float fAdd=ADD_ALPHA, float fLimitAlpha=MIN_ALPHA )
	{
		mSpeed = fAdd;
		mFadeIn = true;
		mFadeEnd = false;
		mSpRenderer.color = mColor;
		mLimitMinAlpha = fLimitAlpha;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;
	}

	public bool IsFadeEnd()
	{
		return mFadeEnd;
	}

	/// <summary>
	/// Changes RGB only; the renderer shows it at the next fade step or Set call.
	/// </summary>
	public void SetBlack()
	{
		mColor.r = 0.0f;
		mColor.g = 0.0f;
		mColor.b = 0.0f;
	}

	public void SetWhite()
	{
		mColor.r = 1.0f;
		mColor.g = 1.0f;
		mColor.b = 1.0f;
	}

	public void SetForceBlackOut()
	{
		mColor.r = 0.0f;
		mColor.g = 0.0f;
		mColor.b = 0.0f;
		mColor.a = 1.0f;
		mSpRenderer.color = mColor;
		mLimitMaxAlpha = 1.0f;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;

		// Marked as a finished fade-out, so FixedUpdate neither steps the alpha nor deactivates
		// the object.
		mFadeIn = false;
		mFadeEnd = true;
	}

	public void SetForceWhiteOut()
	{
		mColor.r = 1.0f;
		mColor.g = 1.0f;
		mColor.b = 1.0f;
		mColor.a = 1.0f;
		mSpRenderer.color = mColor;
		mLimitMaxAlpha = 1.0f;
		vCalcCameraPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
		vCalcCameraPos.y = -mBattleManager.GetPanelMainTransform().localPosition.y;
		transform.localPosition = vCalcCameraPos;

		mFadeIn = false;
		mFadeEnd = true;
	}
}

/*
 * Plays a skill cut-in as a per-frame state machine: a window model stretches open, a character
 * sprite fades and grows in, the window brightens, and then it fades out and everything is hidden.
 * SetGameObject must run first to look up and hide the scene objects. SetCutInCharSkillImage
 * records each card's element, and SetCutIn resets the shared scales and colours and starts the
 * sequence. The caller then calls Update once per frame until IsCutInEnd reports true. The card's
 * element picks which background and effect object is shown.
 */
using UnityEngine;

public class CutInManager
{
	private enum eCUT_IN_STATE
	{
		eSTATE_INIT,
		eSTATE_CAMERA_ON,
		eSTATE_DRAW,
		eSTATE_WINDOW_WAIT,
		eSTATE_CHAR_WAIT,
		eSTATE_ALL_WAIT,
		eSTATE_FADE_WAIT,
		eSTATE_END
	}

	private const float START_CHAR_SCALE = 0.9f;

	private const float ADD_CHAR_APLHA = 0.2f;

	private const float START_ADD_CHAR_SCALE = 0.02f;

	private const float WAIT_ADD_CHAR_SCALE = 0.005f;

	private const float END_ADD_CHAR_SCALE = 0.1f;

	private const float ADD_SCALE_Y = 0.4f;

	private const float MAX_SCALE_Y = 1f;

	private const float BASE_VAL = 1f;

	private const float SUB_WINDOW_APLHA = 0.1f;

	private const float SUB_WINDOW_CHAR_SCALE = 0.005f;

	private const float ADD_WINDOW_RGB = 0.4f;

	private const int ALL_WAIT_VAL = 10;

	private const int ALL_WAIT_VAL_COLOR = 8;

	private const float CUT_IN_MODEL_SCALE_X = 1.25f;

	private const float VIEW_CAMERA_SCALE_X = 0.8f;

	private const float CUT_IN_BG_SCALE_X = 1.25f;

	private GameObject[] mImageCutInBg;

	private GameObject[] mImageCutInEffect;

	private GameObject mCutInCamera;

	private GameObject mSkillCutModel;

	private GameObject mCutInViewCamera;

	private GameObject mCutInChar;

	private SpriteRenderer mCharSpRenderer;

	private eCUT_IN_STATE mCutInState;

	/// <summary>
	/// Tint of the window model's material; rgb brightens during the all-wait state and alpha
	/// drives the final fade.
	/// </summary>
	private Color mColor;

	private Color mCharColor;

	/// <summary>
	/// mBaseScale.y is kept at the inverse of mViewScale.y, so the background's height scale times
	/// the window model's stays 1. For example, 0.4 gives 2.5.
	/// </summary>
	private Vector3 mBaseScale;

	private Vector3 mViewScale;

	private Vector3 mCharScale;

	private Sprite[] mCharImage;

	/// <summary>
	/// Element index per card ID, used to pick the background and effect objects.
	/// </summary>
	private int[] mElement;

	/// <summary>
	/// Counts frames spent in the all-wait state and is reset when the character finishes growing
	/// in.
	/// </summary>
	private int mCuntInAllWait;

	private int mCutInNo;

	private bool mCutInEndFlag;

	public CutInManager()
	{
		mCutInState = eCUT_IN_STATE.eSTATE_INIT;
		mColor = new Color(0.5f, 0.5f, 0.5f, 0f);
		mCharColor = new Color(1f, 1f, 1f, 1f);
		mBaseScale = new Vector3(1f, 1f, 1f);
		mViewScale = new Vector3(1f, 1f, 1f);
		mCharScale = new Vector3(1f, 1f, 1f);
		mCharImage = new Sprite[5];
		mElement = new int[5];
		mImageCutInBg = new GameObject[6];
		mImageCutInEffect = new GameObject[6];
		mCuntInAllWait = 0;
		mCutInNo = 0;
		// Starts true so IsCutInEnd reports finished before any cut-in has been set.
		mCutInEndFlag = true;
	}

	public void SetCutInCharSkillImage(int nCardID, Sprite cSet, int nElement)
	{
		// nCardID must be 0 to 4 to fit the five-slot arrays.
		mElement[nCardID] = nElement;
		mCharImage[nCardID] = cSet;
	}

	public void SetGameObject()
	{
		// GameObject.Find only returns active objects, so this must run while they are active and
		// before any method that uses these fields.
		mCutInCamera = GameObject.Find("CutInCamera");
		mSkillCutModel = GameObject.Find("SkillCutInModel");
		mCutInViewCamera = GameObject.Find("CutInViewCamera");
		mCutInChar = GameObject.Find("CutInChar");
		mCharSpRenderer = mCutInChar.GetComponent<SpriteRenderer>();
		mImageCutInBg[0] = GameObject.Find("CutInBg0");
		mImageCutInBg[1] = GameObject.Find("CutInBg1");
		mImageCutInBg[2] = GameObject.Find("CutInBg2");
		mImageCutInBg[3] = GameObject.Find("CutInBg3");
		mImageCutInBg[4] = GameObject.Find("CutInBg4");
		mImageCutInEffect[0] = GameObject.Find("efc_cutin_flame");
		mImageCutInEffect[1] = GameObject.Find("efc_cutin_ice");
		mImageCutInEffect[2] = GameObject.Find("efc_cutin_slash");
		mImageCutInEffect[3] = GameObject.Find("efc_cutin_light");
		mImageCutInEffect[4] = GameObject.Find("efc_cutin_dark");
		// Only slots 0 to 4 are filled and hidden here; the backgrounds are also widened to 1.25.
		for (int i = 0; i < 5; i++)
		{
			mImageCutInBg[i].SetActive(value: false);
			mImageCutInEffect[i].SetActive(value: false);
			mImageCutInBg[i].transform.localScale = new Vector3(CUT_IN_BG_SCALE_X, 1f, 1f);
		}
		mCutInViewCamera.transform.localScale = new Vector3(VIEW_CAMERA_SCALE_X, 1f, 1f);
	}

	public void SetCutIn(int nCardID)
	{
		mCutInNo = nCardID;
		mCutInState = eCUT_IN_STATE.eSTATE_CAMERA_ON;
		mColor.r = 0.5f;
		mColor.g = 0.5f;
		mColor.b = 0.5f;
		mColor.a = 0.5f;
		mCutInEndFlag = false;
		mSkillCutModel.GetComponent<Renderer>().material.SetColor("_Color", mColor);
		// The window opens from 0.4 of full height, so the background is counter-scaled to 2.5.
		mViewScale.y = 0.4f;
		mBaseScale.y = 1f / mViewScale.y;
		mImageCutInBg[mElement[nCardID]].transform.localScale = new Vector3(CUT_IN_BG_SCALE_X, mBaseScale.y, mBaseScale.z);
		mCutInChar.transform.localScale = new Vector3(START_CHAR_SCALE, START_CHAR_SCALE, 1f);
		mSkillCutModel.transform.localScale = new Vector3(CUT_IN_MODEL_SCALE_X, mViewScale.y, mViewScale.z);
	}

	public bool IsCutInEnd()
	{
		return mCutInEndFlag;
	}

	public void InitGameObject()
	{
		mCutInCamera.SetActive(value: false);
		mSkillCutModel.SetActive(value: false);
		mCutInViewCamera.SetActive(value: false);
		mCutInChar.SetActive(value: false);
		for (int i = 0; i < 5; i++)
		{
			mImageCutInBg[i].SetActive(value: false);
			mImageCutInEffect[i].SetActive(value: false);
		}
	}

	public void Update()
	{
		// INIT and END do nothing; each other state runs one step per call and moves itself to the
		// next state.
		switch (mCutInState)
		{
		case eCUT_IN_STATE.eSTATE_CAMERA_ON:
			SetUpSkillCamera();
			break;
		case eCUT_IN_STATE.eSTATE_DRAW:
			SetUpCutInCamera();
			break;
		case eCUT_IN_STATE.eSTATE_WINDOW_WAIT:
			WaitCutInWindow();
			break;
		case eCUT_IN_STATE.eSTATE_CHAR_WAIT:
			WaitCutInChar();
			break;
		case eCUT_IN_STATE.eSTATE_ALL_WAIT:
			WaitCutInAll();
			break;
		case eCUT_IN_STATE.eSTATE_FADE_WAIT:
			WaitCutInFade();
			break;
		}
	}

	private void SetUpSkillCamera()
	{
		for (int i = 0; i < 5; i++)
		{
			mImageCutInBg[i].SetActive(value: false);
			mImageCutInEffect[i].SetActive(value: false);
		}
		mCutInViewCamera.SetActive(value: true);
		// The chosen element's background and effect are turned on here and stay on until the
		// fade ends.
		mImageCutInBg[mElement[mCutInNo]].SetActive(value: true);
		mImageCutInEffect[mElement[mCutInNo]].SetActive(value: true);
		mCutInChar.SetActive(value: false);
		mCutInState = eCUT_IN_STATE.eSTATE_DRAW;
		mSkillCutModel.transform.localPosition = new Vector3(0f, 100f, mSkillCutModel.transform.localPosition.z);
	}

	private void SetUpCutInCamera()
	{
		mCutInCamera.SetActive(value: true);
		mSkillCutModel.SetActive(value: true);
		mCutInState = eCUT_IN_STATE.eSTATE_WINDOW_WAIT;
	}

	private void WaitCutInWindow()
	{
		if (mCutInEndFlag)
		{
			return;
		}
		// Height grows 0.4 per frame from 0.4: first 0.8, then 1.2 clamped to 1, so the character
		// appears on the following frame.
		if (mViewScale.y < MAX_SCALE_Y)
		{
			mViewScale.y += ADD_SCALE_Y;
			if (mViewScale.y >= MAX_SCALE_Y)
			{
				mViewScale.y = MAX_SCALE_Y;
				mBaseScale.y = 1f;
			}
			else
			{
				mBaseScale.y = 1f / mViewScale.y;
			}
		}
		else
		{
			// With the window fully open, the character is reset to 0.9 scale and full
			// transparency before it is shown.
			mCharScale.x = START_CHAR_SCALE;
			mCharScale.y = START_CHAR_SCALE;
			mCharColor.a = 0f;
			mCutInChar.transform.localScale = mCharScale;
			mCharSpRenderer.color = mCharColor;
			mCutInChar.SetActive(value: true);
			mCutInState = eCUT_IN_STATE.eSTATE_CHAR_WAIT;
		}
		// Applied on every call, including the frame that switches to the character state.
		mImageCutInBg[mElement[mCutInNo]].transform.localScale = new Vector3(CUT_IN_BG_SCALE_X, mBaseScale.y, mBaseScale.z);
		mSkillCutModel.transform.localScale = new Vector3(CUT_IN_MODEL_SCALE_X, mViewScale.y, mViewScale.z);
	}

	private void WaitCutInChar()
	{
		bool alphaDone = false;
		// Alpha rises 0.2 and scale rises 0.02 from 0.9 per frame; each clamps at 1, and the state
		// advances only once both have passed 1.
		mCharColor.a += ADD_CHAR_APLHA;
		if (mCharColor.a > 1f)
		{
			alphaDone = true;
			mCharColor.a = 1f;
		}
		bool scaleDone = false;
		mCharScale.x += START_ADD_CHAR_SCALE;
		mCharScale.y += START_ADD_CHAR_SCALE;
		if (mCharScale.x > 1f)
		{
			scaleDone = true;
			mCharScale.x = 1f;
			mCharScale.y = 1f;
		}
		mCutInChar.transform.localScale = mCharScale;
		mCharSpRenderer.color = mCharColor;
		if (alphaDone && scaleDone)
		{
			mCuntInAllWait = 0;
			mCutInState = eCUT_IN_STATE.eSTATE_ALL_WAIT;
		}
	}

	/// <summary>
	/// Lasts ten frames while the character keeps growing 0.005 per frame. From the eighth frame
	/// the window rgb rises 0.4 from 0.5, giving 0.9 and then clamping at 1.
	/// </summary>
	private void WaitCutInAll()
	{
		mCuntInAllWait++;
		mCharScale.x += WAIT_ADD_CHAR_SCALE;
		mCharScale.y += WAIT_ADD_CHAR_SCALE;
		mCutInChar.transform.localScale = mCharScale;
		if (mCuntInAllWait >= ALL_WAIT_VAL_COLOR)
		{
			mColor.r += ADD_WINDOW_RGB;
			mColor.g += ADD_WINDOW_RGB;
			mColor.b += ADD_WINDOW_RGB;
			// r, g and b always change together, so checking r alone is enough.
			if (mColor.r >= 1f)
			{
				mColor.r = 1f;
				mColor.g = 1f;
				mColor.b = 1f;
			}
			mSkillCutModel.GetComponent<Renderer>().material.SetColor("_Color", mColor);
		}
		if (mCuntInAllWait >= ALL_WAIT_VAL)
		{
			mCutInState = eCUT_IN_STATE.eSTATE_FADE_WAIT;
		}
	}

	private void WaitCutInFade()
	{
		// Alpha starts at 0.5 from SetCutIn and falls 0.1 per frame, reaching zero after about
		// five frames while the character grows 0.1 per frame.
		mColor.a -= SUB_WINDOW_APLHA;
		mCharScale.x += END_ADD_CHAR_SCALE;
		mCharScale.y += END_ADD_CHAR_SCALE;
		if (mColor.a <= 0f)
		{
			// On the last frame nothing is redrawn: every object is hidden, and END leaves Update
			// idle until the next SetCutIn.
			mCutInEndFlag = true;
			mCutInCamera.SetActive(value: false);
			mSkillCutModel.SetActive(value: false);
			mCutInViewCamera.SetActive(value: false);
			mImageCutInBg[mElement[mCutInNo]].SetActive(value: false);
			mImageCutInEffect[mElement[mCutInNo]].SetActive(value: false);
			mCutInChar.SetActive(value: false);
			mCutInState = eCUT_IN_STATE.eSTATE_END;
		}
		else
		{
			mCutInChar.transform.localScale = mCharScale;
			mSkillCutModel.GetComponent<Renderer>().material.SetColor("_Color", mColor);
		}
	}
}

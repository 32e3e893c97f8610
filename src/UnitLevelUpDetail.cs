/*
 * Shows a unit's stats before and after a level-up. SetParam fills the label pairs and the cut-in
 * image, and each OnEnable replays an entrance in which the character and the window slide
 * horizontally over OpenTime while the panel fades in.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニットのレベルアップ詳細.
/// </summary>
public class UnitLevelUpDetail : MonoBehaviour
{
	private const float OpenTime	= 0.3f;
	public UI2DSprite mCutInImage;
	public UILabel mBaseLvLabel;
	public UILabel mBaseHpLabel;
	public UILabel mBaseAtkLabel;
	public UILabel mBaseDefLabel;
	public UILabel mNewLvLabel;
	public UILabel mNewHpLabel;
	public UILabel mNewAtkLabel;
	public UILabel mNewDefLabel;
	public GameObject mChr;
	public GameObject mWindow;

	public void SetParam(Sprite chr_image, int nBaseLv, int nBaseHp, int nBaseAtk, int nBaseDef, int nNewLv, int nNewHp, int nNewAtk, int nNewDef)
	{
		mCutInImage.sprite2D = chr_image;
		// MakePixelPerfect sizes the widget to the sprite's native size, and the 1.1 scale then
		// enlarges it from there.
		mCutInImage.MakePixelPerfect();
		mCutInImage.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		mBaseLvLabel.text = nBaseLv.ToString();
		mBaseHpLabel.text = nBaseHp.ToString();
		mBaseAtkLabel.text = nBaseAtk.ToString();
		mBaseDefLabel.text = nBaseDef.ToString();

		mNewLvLabel.text = nNewLv.ToString();
		mNewHpLabel.text = nNewHp.ToString();
		mNewAtkLabel.text = nNewAtk.ToString();
		mNewDefLabel.text = nNewDef.ToString();
	}

	void OnEnable()
	{

		GameObject chr_obj = mChr;
		// Start positions are reset on every enable, so the slide replays each time the panel is
		// shown.
		chr_obj.transform.localPosition = new Vector3(800.0f, -37.0f, 0.0f);
		GameObject window_obj = mWindow;
		window_obj.transform.localPosition = new Vector3(-670.0f, 0.0f, 0.0f);

		// A zero duration sets alpha to 0.1 at once; the later call fades it to 1 over OpenTime.
		TweenAlpha.Begin(gameObject, 0.0f, 0.1f);

		// Only local x is animated: the character goes from 800 to 232 and the window from -670 to
		// 0, both with easeInOutBack.
		Hashtable args = iTween.Hash("x", 232.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
		iTween.MoveTo(chr_obj, args);
		Hashtable args2 = iTween.Hash("x", 0.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
		iTween.MoveTo(window_obj, args2);

		TweenAlpha.Begin(gameObject, OpenTime, 1.0f);

	}
}

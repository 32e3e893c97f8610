/*
 * Stacks five copies of a background prefab under the camera, each with a sprite cycling through
 * the numbered Scroll patterns. In LateUpdate they scroll vertically by mScrollSpeed per frame,
 * minus the panel's vertical movement since the last frame. Copies that move beyond ±640 wrap by 5
 * × 255 = 1275. SetBGID and SetPatternNo have to be called before Start, because both are read
 * there to build resource paths and sprite names.
 */
using UnityEngine;

public class MultipleScrollMap : MonoBehaviour {
	private const float	BG_BASE_HALF_SIZE = 512.0f;
	private const float BG_HEIGHT_SIZE = 255.0f;
	private const float	BG_HEIGHT_HALF_SIZE = 128.0f;
	private const int	BG_MAX = 5;
	private const float BG_MAX_SIZE = BG_HEIGHT_SIZE * BG_MAX;

	private	BattleManager_Script	mBattleManager;
	private	Transform				mPanelMain;
	private	Transform				mCameraMain;
	private GameObject[]			mMultipleBg;
	private	SpriteRenderer[]		mSpRenderer;
	private	Sprite[]				mSprite;
	private	Vector3[]				mMultipleBgPos;
	private	float					mScrollSpeed;
	private float					mBeforePosY;
	private	int						mBgID;
	private int						mPatternNo;

	//背景ID
	public void SetBGID( int ID ){
		mBgID = ID;
	}
	//IDゲット
	public int GetBGID(){
		return mBgID;
	}

	//パターン番号
	public void SetPatternNo( int No ){
		mPatternNo = No;
	}
	//パターン番号ゲット
	public int GetPatternNo(){
		return mPatternNo;
	}

	public void SetScrollSpeed( float speed ){
		mScrollSpeed = speed;
	}
	public float GetScrollSpeed(){
		return mScrollSpeed;
	}

	void Start () {
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();
		mPanelMain = mBattleManager.GetPanelMainTransform();
		mCameraMain = GameObject.Find("Camera").transform;
		mBeforePosY = mPanelMain.transform.localPosition.y;
		mMultipleBg = new GameObject[BG_MAX];
		mSpRenderer = new SpriteRenderer[BG_MAX];
		mMultipleBgPos = new Vector3[BG_MAX];
		GameObject	BgData = Resources.Load ("OnRom/BattleData/Bg/BattleBg"+mBgID+"/BattleBg"+mBgID+"b") as GameObject;
		mSprite = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg"+mBgID+"/Texture/tx_BattleBg"+mBgID+"b" );
		int	nPatternCount = 0;
		for(int i = 0; i < BG_MAX; i++){
			// Pattern indices run 0 through mPatternNo inclusive and repeat; for example,
			// mPatternNo 1 assigns 0,1,0,1,0 to the five copies.
			Sprite	TempSprite = System.Array.Find<Sprite>( mSprite, (sprite) => sprite.name.Equals("tx_BattleBg"+mBgID+"b_Scroll_"+nPatternCount));
			nPatternCount++;
			//パターン最大値を超えたら最初に戻る
			if(nPatternCount > mPatternNo){
				nPatternCount = 0;
			}

			mMultipleBg[i] = Instantiate(BgData);
			mSpRenderer[i] = mMultipleBg[i].GetComponent<SpriteRenderer>();
			mSpRenderer[i].sprite = TempSprite;
			mMultipleBg[i].transform.parent = mCameraMain;
			mMultipleBgPos[i].x = 0.0f;
			// The copies start at y 512, 257, 2, -253 and -508, 255 apart.
			mMultipleBgPos[i].y = BG_BASE_HALF_SIZE - i * BG_HEIGHT_SIZE;
			mMultipleBgPos[i].z = 995.0f;
			mMultipleBg[i].transform.localPosition = mMultipleBgPos[i];
		}
	}
	void LateUpdate() {
		CalcScrollPos();
	}

	private void CalcScrollPos(){
		// A panel that rose by 10 gives fMinus of -10, so every copy also moves up by 10 on top of
		// the scroll speed.
		float fMinus = mBeforePosY - mPanelMain.transform.localPosition.y;
		for(int i = 0; i < BG_MAX; i++){
			mMultipleBgPos[i].y += mScrollSpeed - fMinus;
			// Wrapping by the full stack height keeps the five copies in the same order and
			// spacing.
			if(mMultipleBgPos[i].y < -640.0f){
				mMultipleBgPos[i].y += BG_MAX_SIZE;
			}else if(mMultipleBgPos[i].y > 640.0f){
				mMultipleBgPos[i].y -= BG_MAX_SIZE;
			}
			mMultipleBg[i].transform.localPosition = mMultipleBgPos[i];
		}
		mBeforePosY = mPanelMain.transform.localPosition.y;
	}
}

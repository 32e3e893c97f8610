/*
 * Shows one obtained reward. SetParam stores the values that the getters return, activates only
 * the rarity slot whose index equals nRarity, fills that slot's sprites or texture, and lays out
 * the count display. Types 150 to 152 use the badge frame plus a texture from
 * dataContainer.NewStoryQuestItem and show a count when nVal is above 0. Other types build sprite
 * names from the tables below by rarity and element and show a count only when nVal is above 1.
 * The chosen slot's Animator becomes mMainAnim, which GetAnimNormalizedTime reads.
 */
using UnityEngine;
using LitJson.CalreTo;

public class ResGetItem : MonoBehaviour
{
	public GameObject[] mRarityObj;
	public UISprite[] mRarityBeforeObj;
	public UISprite[] mRarityAfterObj;
	public Animator[] mAnim;

	public GameObject mCross;
	public ScoreManager mScore;		// ‘•”õŒğŠ·Œ£‚¾‚¯
	public UITexture mItemAfterTex;
	public UILabel mSubLabel;

	public bool IsBadge(){ return mBadge; }
	public int GetRarity(){ return mRarity; }
	public int GetElement(){ return mElement; }
	public string GetName(){ return mName; }
	public string GetText(){ return mText; }
	public int GetType(){ return mType; }
	public int GetSub(){ return mSub; }
	
	/// <summary>
	/// Indexed by nRarity, so badges need a rarity from 0 to 3, while strItemNameList allows 0 to
	/// 4.
	/// </summary>
	private string[] strBadgeNameList = new string[]{
		"tx_c_badge_n",
		"tx_c_badge_r",
		"tx_c_badge_s",
		"tx_c_badge_l",
	};
	private string[] strItemNameList = new string[]{
		"tx_c_item_n",
		"tx_c_item_r",
		"tx_c_item_s",
		"tx_c_item_ss",
		"tx_c_item_hero_orb_drop",
	};
	/// <summary>
	/// Maps rarity 0 to 3 onto the digit in a sprite name; for example, a badge with rarity 2 and
	/// element 0 becomes "tx_c_badge_atk3".
	/// </summary>
	private string[] sRarList = new string[]{
		"1",
		"2",
		"3",
		"4",
	};
	private string[] sBadgeAttList = new string[]{
		"atk",
		"hp",
		"quick",
		"crt",
		"def",
	};
	/// <summary>
	/// Element suffixes indexed by nElement, which must be from 0 to 4.
	/// </summary>
	private string[] sItemAttList = new string[]{
		"_rd",
		"_bl",
		"_gr",
		"_ye",
		"_pu",
	};
	
	private bool mBadge;
	private int mRarity;
	private int mElement;
	private string mName;
	private string mText;
	private int mType;
	private int mSub;

	private Animator mMainAnim;
	
	public void SetParam( bool bBadge, int nRarity, int nElement, int nVal, string name, string text, int type=0, int sub=0 )
	{
		mBadge = bBadge;
		mRarity = nRarity;
		mElement = nElement;
		mName = name;
		mText = text;
		mType = type;
		mSub = sub;

		// Cleared so that GetAnimNormalizedTime returns 0 when nRarity matches no slot.
		mMainAnim = null;
		
		// When nRarity is outside the array, every slot is deactivated.
		for( int i=0; i<mRarityObj.Length; i++ ){
			if( i == nRarity ){
				mRarityObj[i].SetActive( true );

				if(( type >= 150 )&&( type <= 152 )){
					mRarityBeforeObj[i].spriteName = strBadgeNameList[ nRarity ];
					mRarityAfterObj[i].spriteName = "none";
					// type 150 picks texture 0, 151 picks 1 and 152 picks 2.
					mItemAfterTex.mainTexture = dataContainer.NewStoryQuestItem[ type-150 ];
					mRarityBeforeObj[i].MakePixelPerfect ();
					mRarityAfterObj[i].MakePixelPerfect ();
					mMainAnim = mAnim[i];	// type=1,2‚Í“¯‚¶
					
					if( nVal > 0 ){
						mCross.SetActive( true );
						mScore.SetScore( nVal );
						mSubLabel.gameObject.SetActive( false );
						if( mSub > 0 ){
							mCross.transform.localPosition = new Vector3( 0.0f, -29.0f );
							mCross.transform.localScale = new Vector3( 0.9f, 0.9f, 1.0f );
							mSubLabel.text = "(+" + mSub + ")";
							// Places the sub label to the right of the number at 13 units per
							// digit plus 8; for example, nVal 250 gives 3*13+8 = 47.
							int pos = nVal.ToString().Length * 13 + 8;
							mSubLabel.transform.localPosition = new Vector3( pos, -29.0f );
							mSubLabel.gameObject.SetActive( true );
						}else{
							mCross.transform.localPosition = new Vector3( 0.0f, -26.0f );
							mCross.transform.localScale = new Vector3( 0.9f, 0.9f, 1.0f );
						}
					}
				}else{
					if( bBadge ){
						mRarityBeforeObj[i].spriteName = strBadgeNameList[ nRarity ];
						mRarityAfterObj[i].spriteName = "tx_c_badge_" + sBadgeAttList[ nElement ] + sRarList[ nRarity ];
					}else{
						mRarityBeforeObj[i].spriteName = strItemNameList[ nRarity ];
						// Type 4 uses the hero orb sprite, which depends on the element only, not
						// on rarity.
						if( type == 4 ){
							mRarityAfterObj[i].spriteName = "tx_c_item_hero_orb" + sItemAttList[ nElement ];
						}else{
							mRarityAfterObj[i].spriteName = "tx_c_item_rvo" + sRarList[ nRarity ] + sItemAttList[ nElement ];
						}
					}
					mRarityBeforeObj[i].MakePixelPerfect ();
					mRarityAfterObj[i].MakePixelPerfect ();
					mMainAnim = mAnim[i];
					
					// A single item shows no count, so the cross is hidden.
					if( nVal > 1 ){
						mCross.SetActive( true );
						mScore.SetScore( nVal );
						mSubLabel.gameObject.SetActive( false );
						if( mSub > 0 ){
							mCross.transform.localPosition = new Vector3( 0.0f, -29.0f );
							mCross.transform.localScale = Vector3.one;
							// Unlike the badge-type branch, this label has no plus sign.
							mSubLabel.text = "(" + mSub + ")";
							int pos = nVal.ToString().Length * 13 + 8;
							mSubLabel.transform.localPosition = new Vector3( pos, -29.0f );
							mSubLabel.gameObject.SetActive( true );
						}else{
							// With no sub label, the cross moves right to 29.7 instead of staying
							// centred.
							mCross.transform.localPosition = new Vector3( 29.7f, -26.0f );
							mCross.transform.localScale = Vector3.one;
						}
					}else{
						mCross.SetActive( false );
					}
				}
			}else{
				mRarityObj[i].SetActive( false );
			}
		}
	}

	/// <summary>
	/// Returns the normalized time of the current state on layer 0, where a value of 1 or more
	/// means the state has played through at least once.
	/// </summary>
	public float GetAnimNormalizedTime(){
		if( mMainAnim == null ){
			return 0.0f;
		}
		AnimatorStateInfo info = mMainAnim.GetCurrentAnimatorStateInfo(0);
		return info.normalizedTime;
	}
}

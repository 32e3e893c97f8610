/*
 * On a press while TipsObj is shown, plays a touch voice unless the voice started last is still
 * playing. Normal loads alternate between two voice IDs, chosen by mChar. Collaboration loads pick
 * a random ID 0–2, but only once GetCollaboLoad is true. The new play ID is copied to mSub, so
 * both objects check the same voice.
 */
using UnityEngine;

public class TouchVoice : MonoBehaviour {

	public BattleLoadAsync mBattleLoad;
	public AudioManager mAudio;
	public bool mChar;	//キャラタッチ区別フラグ
	public TouchVoice mSub;

	public GameObject TipsObj;

	//private	
	int chr_touch;
	int touch;
	
	public int PlayID = -1;

	void OnPress(bool pressed)
	{
		if( TipsObj.activeSelf && pressed )
		{
			if( !mBattleLoad.GetCollaboFlag() )
			{
				if( !mAudio.IsPlayVoice(PlayID) )
				{
					int voice = 0;
					if( !mChar )
					{	//非キャラ
						int[] play = {	(int)(AudioResourceVoice.TouchVoice1),
										(int)(AudioResourceVoice.TouchVoice2)	};
						// Incrementing before indexing means the first press plays the second
						// entry.
						touch ++;
						touch %= play.Length;
						voice = play[touch];
					}else{
						int[] play_chr = {	(int)(AudioResourceVoice.TouchVoice0),
											(int)(AudioResourceVoice.TouchVoice3)	};
						chr_touch ++;
						chr_touch %= play_chr.Length;
						voice = play_chr[chr_touch];
					}
					PlayID = mAudio.PlayVoice( voice );
					if( mSub != null )
					{
						mSub.PlayID = PlayID;
					}
				}
			}else{
				if( mBattleLoad.GetCollaboLoad() )
				{
					if( !mAudio.IsPlayVoice(PlayID) )
					{
						int num = UnityEngine.Random.Range(0,3);


						PlayID = mAudio.PlayVoice( num );
						if( mSub != null )
						{
							mSub.PlayID = PlayID;
						}

					}

				}
			}
		}
	}

}

/*
 * Plays background music on one AudioSource and sound effects and voices on two fixed pools of
 * AudioSources, all added to this GameObject in Awake. PlaySe and PlayVoice pick a free pool slot,
 * or take over the oldest playing one, and return a rising ID; the other SE and voice methods find
 * the slot by that ID. PlayBgm, StopFadeBgm and Update share the fade fields: StopFadeBgm starts a
 * frame-counted fade that Update steps until it calls StopBgm. Awake must run before the play,
 * stop and volume methods, since they use the arrays and sources it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
  /// <summary>
  /// Indexed by the number passed to PlayBgm and DelBGM; null entries are free slots that AddBGM
  /// fills first.
  /// </summary>
  public List<AudioClip> mBgmClip;							// BGMのリストはリスト
  public AudioClip[] mSeClip;
  public AudioClip[] mVoiceClip;
	/// <summary>
	/// Read in Awake to size the SE pool and ID array; the loops over the pool also use it, so it
	/// must keep that value afterwards.
	/// </summary>
	public int SE_SOURCE_MAX = 50;                      // SEの最大
	public int VOICE_SOURCE_MAX = 50;                   // ボイスの最大
	public float mSeVolume = 0.5f;                      // 音量も入れとく
	public float mBgmVolume = 0.5f;
	public float mVoiceVolume = 0.5f;
	/// <summary>
	/// Number of Update frames a fade-out lasts, and the divisor for the per-frame volume step.
	/// </summary>
	public int mFadeCount = 15;

	// 変数
	private int mBgmNo;
	/// <summary>
	/// Per-slot ID of the sound last started in that slot, -1 until first used; every lookup by ID
	/// scans this array.
	/// </summary>
	private int[] mSeID;
	/// <summary>
	/// Ring cursor where the next PlaySe scan starts.
	/// </summary>
	private int mSeCount;
	/// <summary>
	/// Next ID to hand out; it grows by one per PlaySe, so a smaller ID means an older sound.
	/// </summary>
	private int mSeUseCount;
	private int[] mVoiceID;
	private int mVoiceCount;
	private int mVoiceUseCount;

	/// <summary>
	/// Current volume during a fade; StopFadeBgm seeds it from mBgmVolume and Update lowers it by
	/// mBgmFadeSubVolume each frame.
	/// </summary>
	private float mBgmFadeVolume;						// Bgmのフェード時間計測用
	private float mBgmFadeSubVolume;
	private int mBgmFadeNowCount;
	private bool mBgmFadeFlag;


	private AudioSource mBgmSource;						// BGM再生用のスピーカー
	private AudioSource[] mSeSource;
	private AudioSource[] mVoiceSource;
	
	void Awake()
	{
		// 変数
		mBgmNo = -1;
		mSeID  = new int[SE_SOURCE_MAX];
		mSeCount = 0;
		mSeUseCount = 0;
		mVoiceID = new int[VOICE_SOURCE_MAX];
		mVoiceCount = 0;
		mVoiceUseCount = 0;
		mBgmFadeVolume = 1.0f;
		mBgmFadeSubVolume = 1.0f;
		mBgmFadeNowCount = 0;
		mBgmFadeFlag = false;
		
		// スピーカー生成
		mBgmSource = this.gameObject.AddComponent<AudioSource>();
		mBgmSource.playOnAwake = false;
		
		mSeSource = new AudioSource[SE_SOURCE_MAX];
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			mSeID[i] = -1;
			mSeSource[i] = this.gameObject.AddComponent<AudioSource>();
			mSeSource[i].playOnAwake = false;
		}
		
		mVoiceSource = new AudioSource[VOICE_SOURCE_MAX];
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			mVoiceID[i] = -1;
			mVoiceSource[i] = this.gameObject.AddComponent<AudioSource>();
			mVoiceSource[i].playOnAwake = false;
		}

		// These run last because they write to the sources created above.
		SetSeVolume( mSeVolume );
		SetBgmVolume( mBgmVolume );
		SetVoiceVolume( mVoiceVolume );
	}

	void Update()
	{
		// BGMフェードアウト中？
		if( mBgmFadeFlag == true ){
			// The fade is frame-based: with mBgmVolume 0.5 and mFadeCount 15 the volume drops by
			// about 0.033 per frame and StopBgm runs on the 15th frame, which also clears the flag
			// and the count.
			mBgmFadeNowCount++;
			mBgmFadeVolume -= mBgmFadeSubVolume;
			// A step larger than the remaining volume, such as the single full step used for
			// volumes at or below 0.05, would go negative without this clamp.
			if( mBgmFadeVolume< 0.0f ){
				mBgmFadeVolume = 0.0f;
			}
			mBgmSource.volume = mBgmFadeVolume;
			if( mBgmFadeNowCount >= mFadeCount ){
				StopBgm();
			}
		}
	}

	//----------------------------
	// SE用
	//----------------------------
	// SEの再生
	public int PlaySe( int nNo )
	{
		// Returns an ID for the other SE methods, or -1 when the clip at nNo is null; nNo must be
		// a valid index into mSeClip.
		int i = 0;
		int nRet = -1;
    int min = int.MaxValue;     // 使用中の中で最も小さいID
    int minNo = -1;

    // Clipがnullはエラー
  if ( ( mSeClip[nNo] == null ) )
    {
      return nRet;
    }

    // Scans every slot once, starting at the cursor, and takes the first one not playing; while
    // passing playing slots it records the one with the smallest ID, which is the oldest.
    for ( i = 0; i < SE_SOURCE_MAX; ++i )
    {
      // 未使用
      if ( !mSeSource[mSeCount].isPlaying )
      {
			  mSeSource[mSeCount].clip = mSeClip[ nNo ];
        mSeSource[mSeCount].Play();
        mSeID[mSeCount] = mSeUseCount;
        nRet = mSeUseCount; // IDを更新

        mSeCount++;
        mSeCount %= SE_SOURCE_MAX;
        mSeUseCount++;      // 次のIDに
        break;
      }
      else  // 再生中
      {
        // 使用中の中で最小を探しておく
        if (mSeID[mSeCount] < min)
        {
          min    = mSeID[mSeCount];
          minNo = mSeCount;
        }

        // Advancing on every busy slot means a full scan ends with the cursor back where it
        // started.
        mSeCount++;
			  mSeCount %= SE_SOURCE_MAX;
       
      }
    }

          // 無かった
    if( nRet == -1 )
    {
      // useidはあるのでそこに入れなおす
     mSeSource[minNo].Stop();
      // All slots are busy, so the oldest sound is cut off and its slot reused. Example with 3
      // slots holding IDs 4, 5 and 6 and the cursor at 1: the scan visits slots 1, 2 and 0, finds
      // ID 4 in slot 0, gives that slot ID 7, and leaves the cursor at 2.
      mSeSource[minNo].clip = mSeClip[ nNo ];
      mSeSource[minNo].Play();
      mSeID[minNo] = mSeUseCount;
      nRet = mSeUseCount; // IDを更新

     	mSeCount++;
		  mSeCount %= SE_SOURCE_MAX;
      mSeUseCount++;      // 次のIDに
   }

		return( nRet );
	}
	// SE再生中かチェック
	public bool IsPlaySe( int nID )
	{
		// Only the first slot carrying nID is checked; once a newer sound has reused that slot the
		// old ID is no longer found, so this returns false for it.
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			if( mSeID[i] == nID ){
				if( mSeSource[i].isPlaying == true ){
					return true;
				}
				else{
					return false;
				}
			}
		}
		return false;
	}
	// Seの停止
	public bool StopSe( int nID ){
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			if( mSeID[i] == nID ){
				// Clearing the clip means a later StartSe on this ID plays nothing.
				mSeSource[i].Stop();
				mSeSource[i].clip = null;
				return true;
			}
		}
		return false;
	}

	// SEの一時停止
	public bool PauseSe( int nID )
	{
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			if( mSeID[i] == nID ){
				// The slot keeps its clip and ID, so StartSe with the same ID resumes it.
				mSeSource[i].Pause();
				return true;
			}
		}
		return false;
	}
	// SEの再開
	public bool StartSe(int nID)
	{
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			if( mSeID[i] == nID ){
				mSeSource[i].Play();
				return true;
			}
		}
		return false;
	}
	// SEをループするか
	public bool SetLoopSe( int  nID, bool bLoop )
	{
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			if( mSeID[i] == nID ){
				mSeSource[i].loop = bLoop;
				return true;
			}
		}
		return false;
	}

	//----------------------------
	// BGM用
	//----------------------------
	// BGMの再生
	// 同じならやらない
	public void PlayBgm( int nID )
	{
		// Any running fade is cancelled and the full volume restored before the clip check, so
		// calling this during a fade keeps the same song going at mBgmVolume.
		mBgmFadeFlag = false;
		SetBgmVolume( mBgmVolume );
		mBgmNo = nID;
    // かかってるのと同じ曲だったら
		if( mBgmSource.clip == mBgmClip[ nID ] ){
			return;
		}

		mBgmSource.Stop();
		mBgmSource.clip = mBgmClip[ nID ];
		SetBgmVolume( mBgmVolume );
		mBgmSource.Play();
	}

	// BGMの再生中か
	public bool IsPlayBgm()
	{
		if( mBgmSource.isPlaying == true ){
			return true;
		}
		return false;
	}
	// BGMの停止
	public void StopBgm()
	{
		// This is also the end of every fade: Update calls it once the frame count is reached.
		mBgmFadeNowCount = 0;
		mBgmFadeFlag = false;
		mBgmSource.Stop();
		mBgmSource.clip = null;
	}
	// BGMのフェードアウト
	public void StopFadeBgm()
	{
		// Does nothing if the BGM is not playing, so IsFadeBgm stays false.
		if( mBgmSource.isPlaying == true ){
			mBgmFadeNowCount = 0;
			mBgmFadeVolume = mBgmVolume;
			// At 0.05 or less the whole volume is taken in one step, so the music is silent after
			// the first frame while StopBgm still waits for mFadeCount frames.
			if( mBgmFadeVolume > 0.05f ){
				mBgmFadeSubVolume = mBgmFadeVolume/mFadeCount;
			}else{
				mBgmFadeSubVolume = mBgmFadeVolume;
			}
			mBgmFadeFlag = true;
		}
	}
	// フェード中か
	public bool IsFadeBgm()
	{
		return mBgmFadeFlag;
	}
	// BGMの一時停止
	public void PauseBgm()
	{
		mBgmSource.Pause();
	}
	// BGMの再開
	public void StartBgm()
	{
		// Clears any fade so Update does not keep lowering the volume after resuming.
		mBgmFadeFlag = false;
		SetBgmVolume( mBgmVolume );
		mBgmSource.Play();
	}
	// BGMをループするか
	public void SetLoopBgm( bool bLoop )
	{
		mBgmSource.loop = bLoop;
	}
	// 現在のBGM番号を取得
	public int  GetBgmNo()
	{
		return mBgmNo;
	}

  //--------------
  // リストの動的操作
  //--------------

  // BGMの追加
  // 戻り値は追加した際のIndex
  public int AddBGM(AudioClip clip)
  {
    // 未使用(Inspectorなどから削除した際にListの要素数は‥するのでその前に探してくれる)
    for (int i = 0; i < mBgmClip.Count; ++i)
    {
      // Null entries are filled first, so the indices of existing clips never shift; only when
      // there is no gap is the list extended and the new last index returned.
      if (mBgmClip[i] == null)
      {
        mBgmClip[i] = clip;
        return i;
      }
    }

    mBgmClip.Add(clip);
    return mBgmClip.Count-1;

  }

  // BGMの消去(StopのフェードOFF版)
  public bool DelBGM(int nID)
  {
    if( nID >= mBgmClip.Count )
    {
      return false;
    }
    // 再生してるのと消すデータが同じだったら
    if ( ( mBgmSource.clip != null ) && (mBgmSource.clip == mBgmClip[nID]))
    {
      // The source keeps its clip reference while stopped; mBgmNo is cleared only when it still
      // names this entry.
      mBgmSource.Stop();
      if( mBgmNo == nID )
      {
        mBgmNo = -1;
      }
    }

    // Destroys the clip object itself, not just the list entry, and leaves a null hole that AddBGM
    // reuses.
    Destroy(mBgmClip[nID]);
    mBgmClip[nID] = null;
    return true;
  }
    

	//----------------------------
	// VOICE用
	//----------------------------
  // Voiceの再生
	public int PlayVoice( int nNo )
	{
		// Works like PlaySe on the voice pool and voice ID counters and returns the new voice ID,
		// playing whatever mVoiceClip[nNo] holds.
		int i = 0;
		int nRet = -1;
    int min = int.MaxValue;     // 使用中の中で最も小さいID
    int minNo = -1;
		
		for( i=0; i<VOICE_SOURCE_MAX; i++ ){
			// 未使用
			if( mVoiceSource[mVoiceCount].isPlaying == false ){
				mVoiceSource[mVoiceCount].clip = mVoiceClip[ nNo ];
				mVoiceSource[mVoiceCount].Play();
				mVoiceID[mVoiceCount] = mVoiceUseCount;
				nRet = mVoiceUseCount;
				mVoiceCount++;
				mVoiceCount %= VOICE_SOURCE_MAX;
				mVoiceUseCount++;
				break;
			}
      else  // 再生中
      {
        // 使用中の中で最小を探しておく
        if (mVoiceID[mVoiceCount] < min)
        {
          min    = mVoiceID[mVoiceCount];
          minNo = mVoiceCount;
        }

        mVoiceCount++;
        mVoiceCount %= VOICE_SOURCE_MAX;
      }
		}

    // 無かった
    if( nRet == -1 )
    {
      // All voice slots are busy, so the one with the smallest ID, the oldest, is replaced.
      mVoiceSource[minNo].Stop();
      mVoiceSource[minNo].clip = mVoiceClip[ nNo ];
      mVoiceSource[minNo].Play();
      mVoiceID[minNo] = mVoiceUseCount;
      nRet = mVoiceUseCount;
      mVoiceCount++;
      mVoiceCount %= VOICE_SOURCE_MAX;
      mVoiceUseCount++;
    }

		return( nRet );
	}
	// Voice再生中かチェック
	public bool IsPlayVoice( int nID ){
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			if( mVoiceID[i] == nID ){
				if( mVoiceSource[i].isPlaying == true ){
					return true;
				}
				else{
					return false;
				}
			}
		}
		return false;
	}
	// Voiceの停止
	public bool StopVoice( int nID )
	{
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			if( mVoiceID[i] == nID ){
				mVoiceSource[i].Stop();
				mVoiceSource[i].clip = null;
				return true;
			}
		}
		return false;
	}

	// Voiceの一時停止
	public bool PauseVoice( int nID )
	{
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			if( mVoiceID[i] == nID ){
				mVoiceSource[i].Pause();
				return true;
			}
		}
		return false;
	}
	// Voiceの再開
	public bool StartVoice( int nID )
	{
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			if( mVoiceID[i] == nID ){
				mVoiceSource[i].Play();
				return true;
			}
		}
		return false;
	}
	// Voiceをループするか
	public bool SetLoopVoice( int  nID, bool bLoop )
	{
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			if( mVoiceID[i] == nID ){
				mVoiceSource[i].loop = bLoop;
				return true;
			}
		}
		return false;
	}


	//----------------------------
	// 音量制御
	//----------------------------
	public void  SetSeVolume( float fSet )
	{
		// Overwrites every SE source, including volumes set per ID with the overload below.
		mSeVolume = fSet;
		for( int i=0; i<SE_SOURCE_MAX; i++ ){
			mSeSource[i].volume = mSeVolume;
		}
	}
  // 指定したIDの音量も変更可能
  public bool SetSeVolume( float fSet, int nID )
  {
    for( int i=0; i<SE_SOURCE_MAX; i++ ){
      if( mSeID[i] == nID ){
        // This sets the slot's source, so the volume carries over to later sounds that PlaySe
        // starts in this slot until the next SetSeVolume(float).
        mSeSource[i].volume = fSet;
        return true;
      }
    }
    return false;

  }

	public float GetSeVolume()
	{
		return mSeVolume;
	}
  // 指定したIDの音量も取得可能
  public float GetSeVolume( int nID )
  {
    for( int i=0; i<SE_SOURCE_MAX; i++ ){
      if( mSeID[i] == nID ){
        return mSeSource[i].volume;
      }
    }
    // Returns 0 when no slot has nID, the same value as a muted sound.
    return 0;

  }

	public void  SetBgmVolume( float fSet )
	{
		mBgmVolume = fSet;
		// During a fade Update writes mBgmSource.volume directly each frame, so the fade keeps
		// overriding this until PlayBgm or StartBgm cancels it.
		mBgmSource.volume = mBgmVolume;
	}
	public float GetBgmVolume()
	{
		return mBgmVolume;
	}

	public void  SetVoiceVolume( float fSet )
	{
		mVoiceVolume = fSet;
		for( int i=0; i<VOICE_SOURCE_MAX; i++ ){
			mVoiceSource[i].volume = mVoiceVolume;
		}
	}
	public float GetVoiceVolume()
	{
		return mVoiceVolume;
	}
}

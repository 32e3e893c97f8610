using UnityEngine;

/// <summary>
/// Story character. Draws its body with a SpriteRenderer or, after SetTexParam, with a UITexture,
/// plus one face sprite per face ID. Plays small iTween moves around the stored position mPos.
/// </summary>
public class StoryChr : MonoBehaviour
{
    /*!< 揺らす最大回数 */
    const int PUZ_MAX = 4;
    /*!< 向きを反転させる角度 */
    const float REVERSAL_ANGLE = 180f;
    /*!< 相手が話してるときのこのクラスの z 座標 */
    const float TALK_POS_Z = 5f;
    /*!< このクラスの z 座標 */
    const float NORMAL_POS_Z = 10f;
    /*!< ボディの SpriteRenderer クラス */
    public SpriteRenderer mBodySp;
    /*!< 表情の SpriteRenderer クラス */
    public SpriteRenderer[] mChrSp;
    /*!< ボディの UI　クラス */
    UITexture mBodyTex;
    /*!< パネルクラス */
    UIPanel mPanel;
    /*!< 顔ビットマップID */
    int mID = -1;
    /*!< キャラのパラメータ、登場、退場で使用 */
    sStoryTexParam mTexParam;
    /*!< ストーリー本体 */
    StoryManager mStoryManager;
	/*!< 名前文字列 */
    string mNameStr;
    /*!< 通常色 */
    Color mNormalColor;
    /*!< 暗くした色 */
    Color mGreyColor;
    /*!< 座標 */
    Vector3 mPos;
    /*!< 揺らす回数 */
    int mPuzCount;
    /*!< アニメーション再生中フラグ */
    bool mAnimFlag;
    /*!< キャラの方向 */
    bool mRightFlag;
    /*!< Heroであるかどうか */
    bool mHeroFlag;

    /*!
	 *  \be
	 *
     * \brief キャラの初期化関数
     * 
     * この関数はキャラの値を初期化します
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Character initialization function
     * 
     * This function initializes the values of the character
     * \param none
     * \return none
 	*/
    void Awake()
    {
        // -1 means no face is shown; IsActive and SetTalk key off it.
        mID = -1;
        mNormalColor = new Color(1, 1, 1, 1f);
        // Half-bright grey marks characters that are not speaking. IsTalk compares the body colour
        // against mNormalColor.
        mGreyColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        mPos = new Vector3();
        mPuzCount = 0;
        mAnimFlag = false;
        mRightFlag = false;
    }

    /*!
    *  \be
    *
    * \brief 文字送り終了時のキャラの処理
    *
    * この関数は文字送り終了時に表情を変えるために使用されます
    * \param なし
    * \return なし
    *
    *  \en
    *
    * \brief Processing of character at the end of character feeding
    *
    * This function is used to change the expression at the end of character feeding
    * \param none
    * \return none
    */
    void Update()
    {
        if ( mStoryManager != null )
        {
            // Once the story manager reports the text as fully shown, any running move snaps to
            // its end position.
            if ( mStoryManager.GetOneReadFlag() == true && mAnimFlag == true )
            {
                ForceAnimEnd();
            }
        }
    }

// ストーリーキャラクタセレクト
	/*!
	 *  \be
	 *
     * \brief キャラの IDを設定する関数
     * 
     * この関数はキャラの IDに応じて表情を変える関数です
     * \param[in] int 顔ビットマップの ID
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to set character ID
     * 
     * This function is a function that changes the expression according to the ID of the character
     * \param [in] int Face Bitmap ID
     * \return none
 	*/
    public void SetActive( int nID )
    {
        // mBodySp takes precedence; mBodyTex is used only when no SpriteRenderer body is set.
        // Everything is hidden first so at most one face stays visible.
        if ( mBodySp != null ) 
        {
            mBodySp.gameObject.SetActive(false);
        }
        else if ( mBodyTex != null ) 
        {
            mBodyTex.gameObject.SetActive(false);
        }

        for ( int i = 0; i < mChrSp.Length; i++ ) 
        {
            mChrSp[i].gameObject.SetActive(false);
        }

        // With no face sprites any non-negative ID is accepted and only the body is shown.
        // Otherwise nID must index mChrSp.
        if ( nID >= 0 && ( mChrSp.Length > nID || mChrSp.Length == 0 ) ) 
        {
            mID = nID;
            
            if ( mBodySp != null ) 
            {
                mBodySp.gameObject.SetActive(true);
            }
            else if ( mBodyTex != null ) 
            {
                mBodyTex.gameObject.SetActive(true);
            }

            if ( mChrSp.Length > 0 )
            {
                mChrSp[mID].gameObject.SetActive(true);
            }

        }
        else 
        {
            // An out-of-range or negative ID hides the character and cancels its animation.
            mID = -1;
            if ( mAnimFlag == true ) { ForceAnimEnd(); }
        }
    }
	
	/*!
	 *  \be
	 *
     * \brief キャラの IDを返す関数
     * 
     * この関数はキャラの IDを返す関数です
     * \param なし
     * \return bool ID が有効かどうか
     *
	 *  \en
	 *
     * \brief Function to return character ID
     * 
     * This function is a function that returns the ID of the character.
     * \param none
     * \return bool Whether ID is valid
 	*/
    public bool IsActive()
    {
        if ( mID >= 0 ) 
        {
            return true;
        }
        return false;
    }
	
	/*!
	 *  \be
	 *
     * \brief キャラが喋っているかを教える関数
     * 
     * この関数はキャラが喋っているかを判定する関数です
     * \param[in] bool 喋っているかどうか
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to tell if the character is speaking
     * 
     * This function is a function that determines whether the character is speaking
     * \param [in] bool Speaking or not
     * \return none
 	*/
    public void SetTalk( bool bSet)
    {
        // Does nothing while no face is set.
        if (mID >= 0) 
        {
            if ( bSet == true )
            {
                if ( mBodySp != null ) 
                {
                    mBodySp.color = mNormalColor;
                }
                else if ( mBodyTex != null ) 
                {
                    mBodyTex.color = mNormalColor;
                }
                if ( mChrSp.Length > 0 )
                {
                    mChrSp[mID].color = mNormalColor;
                }
                // The speaker is placed at z 5 and listeners at z 10, so speakers sit on their own
                // depth layer.
                mPos.z = TALK_POS_Z;
            }
            else
            {
                if ( mBodySp != null ) 
                {
                    mBodySp.color = mGreyColor;
                }
                else if ( mBodyTex != null ) 
                {
                    mBodyTex.color = mGreyColor;
                }
                if ( mChrSp.Length > 0 )
                {
                    mChrSp[mID].color = mGreyColor;
                }
                mPos.z = NORMAL_POS_Z;
            }
            // Writing mPos also resets x and y to the stored position.
            transform.localPosition = mPos;
        }
    }

	/*!
	 *  \be
	 *
     * \brief キャラが喋っているかを返す関数
     * 
     * この関数はキャラが喋っているかを返す関数です
     * \param なし
     * \return bool 喋っているかどうか
     *
	 *  \en
	 *
     * \brief Function returning whether the character is speaking or not
     * 
     * This function is a function that returns whether the character is speaking
     * \param none
     * \return bool Speaking or not
 	*/
    public bool IsTalk()
    {
        // Only the body colour is checked. With neither body component set, the result is false.
        bool bTalk = false;
        if ( mBodySp != null ) 
        {
            if ( mBodySp.color == mNormalColor )
            {
                bTalk = true;
            }
        }
        else if ( mBodyTex != null ) 
        {
            if ( mBodyTex.color == mNormalColor )
            {
                bTalk = true;
            }
        }
        if (mID >= 0 && bTalk == true) 
        {
            return true;
        }
        return false;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの名前を表示するか設定する関数
     * 
     * この関数はキャラの名前を表示するか設定する関数です
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Function that sets whether to display the character name
     * 
     * This function is a function that sets whether to display the character name
     * \param none
     * \return none
 	*/
    public void SetNameActive( )
    {
    }

	/*!
	 *  \be
	 *
     * \brief キャラの座標を設定する関数
     * 
     * この関数はキャラの座標を設定する関数です
     * \param[in] float x座標
     * \param[in] float y座標
     * \param[in] float z座標を足したい時 z 座標
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to set character coordinates
     * 
     * This function is a function to set the coordinates of the character.
     * \param [in] Float x coordinates
     * \param [in] float y coordinates
     * \param [in] float z Coordinate to add z coordinate
     * \return none
 	*/
    public void SetPos(float fPosX, float fPosY, float fPosZ = 0f )
    {
        mPos.x = fPosX;
        mPos.y = fPosY;
        // z accumulates across calls; pass 0 to keep the current depth. Example: stored z 10 and
        // fPosZ 2 give 12.
        mPos.z += fPosZ;
        transform.localPosition = mPos;
        // Any running move is stopped so it cannot pull the character off the new position.
        if ( mAnimFlag == true )
        {
            iTween.Stop(gameObject);
        }
        mPuzCount = 0;
        mAnimFlag = false;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの方向を設定する関数
     * 
     * この関数はキャラの方向を設定する関数です
     * \param[in] bool 左右どちら向きにするか
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to set the orientation of the character
     * 
     * This function is a function to set the orientation of the character.
     * \param [in] bool Check whether to orient left or right
     * \return none
 	*/
    public void SetReversal( bool bSet )
    {
        if (!bSet) 
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
			for ( int i = 0; i < mChrSp.Length; i++ ) {
	            Vector3 localPos = mChrSp[i].gameObject.transform.localPosition;
	            // Facing left, face sprites sit at local z -1. After the 180 degree turn local z
	            // is mirrored in world space, so +1 keeps them on the same side of the body.
	            localPos.z = -1f;
	            mChrSp[i].gameObject.transform.localPosition = localPos;
			}
            mRightFlag = false;
        }
        else 
        {
            transform.rotation = Quaternion.Euler(0, REVERSAL_ANGLE, 0);
			for ( int i = 0; i < mChrSp.Length; i++ ) {
	            Vector3 localPos = mChrSp[i].gameObject.transform.localPosition;
	            localPos.z = 1.0f;
	            mChrSp[i].gameObject.transform.localPosition = localPos;
			}
            mRightFlag = true;
        }
    }

	/*!
	 *  \be
	 *
     * \brief キャラの頷かせるアニメーションを開始する関数
     * 
     * この関数はキャラの頷かせるアニメーションを開始する関数です
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to start a character nodding animation
     * 
     * This function is a function that starts an animation to make the character command
     * \param none
     * \return none
 	*/
    public void Nod( )
    {
        mAnimFlag = true;
        // Dips 20 below mPos.y for 0.25 s, then NodEnd brings it back in another 0.25 s. iTween
        // calls oncomplete by method name, so NodEnd, AstEnd, PuzEnd and AnimEnd must keep these
        // exact names.
        iTween.MoveTo(gameObject, iTween.Hash("y", mPos.y - 20, "islocal", true, "time", 0.25f, "oncomplete", "NodEnd"));
    }
    void NodEnd() 
    {  
        iTween.MoveTo(gameObject, iTween.Hash("y", mPos.y, "islocal", true, "time", 0.25f, "oncomplete", "AnimEnd"));
    }

	/*!
	 *  \be
	 *
     * \brief キャラの驚かせるアニメーションを開始する関数
     * 
     * この関数はキャラの驚かせるアニメーションを開始する関数です
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to start a surprise animation of a character
     * 
     * This function is a function that starts an animation that makes the character surprise.
     * \param none
     * \return none
 	*/
    public void Ast( )
    {
        mAnimFlag = true;
        // Jumps 20 above mPos.y and back, 0.2 s each way.
        iTween.MoveTo(gameObject, iTween.Hash("y", mPos.y + 20, "easetype", iTween.EaseType.easeInOutBack, "islocal", true, "time", 0.2f, "oncomplete", "AstEnd"));
    }
    void AstEnd() 
    {  
        iTween.MoveTo(gameObject, iTween.Hash("y", mPos.y, "islocal", true, "time", 0.2f, "oncomplete", "AnimEnd"));
    }

	/*!
	 *  \be
	 *
     * \brief キャラの怒らせるアニメーションを開始する関数
     * 
     * この関数はキャラの怒らせるアニメーションを開始する関数です
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to start a character-angry animation
     * 
     * This function is a function that starts an animation to make a character angry.
     * \param none
     * \return none
 	*/
    public void Puz()
    {
        mAnimFlag = true;
        mPuzCount = 0;
        // Shake: +20 first, then PuzEnd alternates -20, +20, -20, and after its fourth call
        // returns to mPos.x. That is five moves of 0.2 s, 1 s in total.
        iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x + 20, "easetype", iTween.EaseType.easeInOutCubic, "islocal", true, "time", 0.2f, "oncomplete", "PuzEnd"));
    }
    void PuzEnd() 
    {  
        mPuzCount++;
        if (mPuzCount >=PUZ_MAX) 
        {
            mPuzCount = 0;
            iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x, "easetype", iTween.EaseType.easeInOutCubic, "islocal", true, "time", 0.2f, "oncomplete", "AnimEnd"));
        }
        else 
        {
            // Odd counts move left, even counts right.
            int nMod = mPuzCount % 2;
            if (nMod == 0) 
            {
               iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x + 20, "easetype", iTween.EaseType.easeInOutCubic, "islocal", true, "time", 0.2f, "oncomplete", "PuzEnd"));
            }
            else 
            {
               iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x - 20, "easetype", iTween.EaseType.easeInOutCubic, "islocal", true, "time", 0.2f, "oncomplete", "PuzEnd"));
            }
        }
    }	

	/*!
	 *  \be
	 *
     * \brief キャラの横スライドインアウトのアニメーションを開始する関数
     * 
     * この関数はキャラの横からの登場、退場のアニメーションを開始する関数です
     * \param[in] bool 右側に移動するかどうか
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to start the animation of horizontal slide in / out of character
     * 
     * This function is a function that starts the animation of character appearance and exit.
     * \param [in] bool Check whether to move to the right
     * \return none
 	*/
    public void Ste(bool bRight)
    {
        mAnimFlag = true;
        if (bRight) 
        {
            // mPos itself is updated before the tween, so the 200 slide is kept. ForceAnimEnd or
            // SetTalk land on the new position.
            mPos.x += 200;
            iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x, "islocal", true, "time", 1, "oncomplete", "AnimEnd"));
        }
        else 
        {
            mPos.x -= 200;
            iTween.MoveTo(gameObject, iTween.Hash("x", mPos.x, "islocal", true, "time", 1, "oncomplete", "AnimEnd"));
        }
    }

	/*!
	 *  \be
	 *
     * \brief キャラのアニメーション終了関数
     * 
     * この関数はキャラのアニメーション終了処理を行います
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Character animation end function
     * 
     * This function performs character animation end processing
     * \param none
     * \return none
 	*/
    void AnimEnd() 
    {
        // Restores the exact stored position after easing and clears the animation state.
        transform.localPosition = mPos;
        mPuzCount = 0;
        mAnimFlag = false;
    }

	/*!
	 *  \be
	 *
     * \brief アニメーションを強制終了させる関数
     * 
     * この関数はキャラのアニメーションを強制終了させる関数です
     * \param なし
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to end animation forcibly
     * 
     * This function is a function that forcibly ends the animation of the character.
     * \param none
     * \return none
 	*/
    public void ForceAnimEnd()
    {
        // Snaps even when nothing is playing; the tween is stopped only while the flag is set.
        transform.localPosition = mPos;
        if ( mAnimFlag == true ) 
        {
            mPuzCount = 0;
            mAnimFlag = false;
            iTween.Stop(gameObject);
        }
    }

	/*!
	 *  \be
	 *
     * \brief キャラの GameObject を返す関数
     * 
     * この関数はキャラの GameObject を返す関数です
     * \param なし
     * \return GameObject キャラの GameObject
     *
	 *  \en
	 *
     * \brief Function to return character GameObject
     * 
     * This function is a function that returns the GameObject of the character
     * \param none
     * \return GameObject GameObject of the character
 	*/
    public GameObject GetGameObject()
    {
        return gameObject;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの顔 ID を返す関数
     * 
     * この関数はキャラの顔 ID を返す関数です
     * \param なし
     * \return int キャラの顔 ID
     *
	 *  \en
	 *
     * \brief Function to return face ID of character
     * 
     * This function is a function that returns the face ID of the character.
     * \param none
     * \return int character's face ID
 	*/
    public int GetFaceID()
    {
        return mID;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの方向の左右を教える関数
     * 
     * この関数はキャラの方向の左右を教える関数です
     * \param なし
     * \return bool キャラの方向が左右どちらか
     *
	 *  \en
	 *
     * \brief Function to show the left and right of the character's direction
     * 
     * This function is a function to tell the left and right of the direction of the character
     * \param none
     * \return bool Character's direction is left or right
 	*/
    public bool GetRightFlag()
    {
        return mRightFlag;
    }	

	/*!
	 *  \be
	 *
     * \brief キャラの表示座標を返す関数
     * 
     * この関数はキャラの表示座標を返す関数です
     * \param なし
     * \return Vector3 キャラの表示座標
     *
	 *  \en
	 *
     * \brief Function to return character display coordinates
     * 
     * This function is a function that returns the display coordinates of the character
     * \param none
     * \return Vector3 character's display coordinates
 	*/
    public Vector3 GetPos()
    {
        // Reads the transform, so during a move this differs from mPos.
        return transform.localPosition;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの名前を存在する場合のみ設定する関数
     * 
     * この関数はキャラの名前を存在する場合のみ設定する関数です
     * \param[in] string 名前の文字列
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to set only when the character name exists
     * 
     * This function is a function to set only when the name of the character exists
     * \param [in] string Name string
     * \return none
 	*/
    public void SetName(string sString)
    {
        Debug.LogError( "未使用" );
        mNameStr = sString;
    }

	/*!
	 *  \be
	 *
     * \brief キャラの名前を返す関数
     * 
     * この関数はキャラの名前を返す関数です
     * \param なし
     * \return string キャラの名前
     *
	 *  \en
	 *
     * \brief Function returning the name of the character
     * 
     * This function is a function that returns the name of the character.
     * \param none
     * \return string Character name
 	*/
    public string GetName()
    {
        Debug.LogError( "未使用" );
        return mNameStr;
    }

	/*!
	 *  \be
	 *
     * \brief キャラを管理しているストーリークラスを設定する関数
     * 
     * この関数はキャラを管理しているストーリークラスを設定する関数です
     * \param[in] StoryManager ストーリークラスのコンポーネント
     * \return なし
     *
	 *  \en
	 *
     * \brief Function that sets a story class that manages characters
     * 
     * This function is a function that sets a story class that manages characters
     * \param [in] StoryManager Story class components
     * \return none
 	*/
	public void SetStoryManager( StoryManager cStoryManager )
	{
		mStoryManager = cStoryManager;
	}

	/*!
	 *  \be
	 *
     * \brief キャラのデータを設定する関数
     * 
     * この関数はキャラのデータを設定する関数です
     * \param[in] UITexture 表示テクスチャ
     * \param[in] sStoryTexParam キャラの表示座標やクリップの設定
     * \return なし
     *
	 *  \en
	 *
     * \brief Function to set character data
     * 
     * This function is a function that sets character data.
     * \param [in] UITexture Display texture
     * \param [in] sStoryTexParam character display coordinates and clip settings
     * \return none
 	*/
	public void SetTexParam( UITexture tex, sStoryTexParam param )
	{
        // The only place that sets mHeroFlag, so IsHero is true only after this call.
        mHeroFlag = true;
		mTexParam = param;
        // Needs a child named "body" with a UITexture, and a UIPanel on this object. Clearing
        // mBodySp makes every other method use mBodyTex.
        mBodyTex = transform.FindChild("body").GetComponent<UITexture>();
        mPanel = GetComponent<UIPanel>();
		mBodySp = null;

        mBodyTex.mainTexture = tex.mainTexture;
        mBodyTex.MakePixelPerfect();
        mBodyTex.transform.localPosition = new Vector3( param.mBodyPx, param.mBodyPy, 0 );
        mBodyTex.transform.localScale = new Vector3( param.mBodySx, param.mBodySy, 1 );
        // Clip area of mClipSx by mClipSy centred on the panel origin, shifted by the clip offset.
        mPanel.baseClipRegion = new Vector4( 0f, 0f, param.mClipSx, param.mClipSy );
        mPanel.clipOffset = new Vector2( param.mClipOx, param.mClipOy );
	}

	/*!
	 *  \be
	 *
     * \brief UITexture を返す関数
     * 
     * この関数はUITexture を返す関数です
     * \param なし
     * \return UITexture mBodyTex
     *
	 *  \en
	 *
     * \brief A function that returns UITexture
     * 
     * This function is a function that returns UITexture
     * \param none
     * \return UITexture mBodyTex
 	*/
    public UITexture GetUITexture()
    {
        return mBodyTex;
    }

	/*!
	 *  \be
	 *
     * \brief キャラのデータを返す関数
     * 
     * この関数はキャラのデータを返す関数です
     * \param なし
     * \return sStoryTexParam キャラのデータ
     *
	 *  \en
	 *
     * \brief A function that returns character data
     * 
     * This function is a function that returns data of a character.
     * \param none
     * \return sStoryTexParam Character data
 	*/
    public sStoryTexParam GetTexParam()
    {
        return mTexParam;
    }	

	/*!
	 *  \be
	 *
     * \brief 主人公であるかどうかを返す関数
     * 
     * この関数は主人公であるかどうかを返す関数です
     * \param なし
     * \return bool 主人公であるかどうか
     *
	 *  \en
	 *
     * \brief A function that returns whether or not you are the hero
     * 
     * This function is a function that returns whether or not you are the hero
     * \param none
     * \return bool whether you are the hero
 	*/
    public bool IsHero()
    {
        return mHeroFlag;
    }
}

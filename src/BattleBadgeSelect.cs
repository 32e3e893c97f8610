/*
 * Builds a badge sprite name from a base name, an attribute key and a rarity digit, shows it on
 * the UI sprite, and passes a score value and visibility on to the badge.
 */
using UnityEngine;

public class BattleBadgeSelect : MonoBehaviour {
    public string mBaseName;
    public ScoreManager mScoreManager;
    public UISprite mUiSprite;

    string[] sRarList = {
        "1","2","3","4","5","5","5","5","5",
    };
    string[] sAttList = {
        "atk","hp","quick","crt","def","atk","hp","quick","crt","def","atk","hp","quick","crt","def"
    };

    public void SetSpriteData(int nRar, int nAtt)
    {
        mUiSprite.spriteName = mBaseName + sAttList[nAtt] + sRarList[nRar] ;
        mUiSprite.MakePixelPerfect();
    }
    public void SetSpriteData(int nIndex)
    {
        // The index packs nRar*15+nAtt; for example, 37 gives rarity index 2 ("3") and attribute
        // index 7 ("quick").
        int nRar = nIndex/15;
        int nAtt = nIndex%15;

        mUiSprite.spriteName =  mBaseName + sAttList[nAtt] + sRarList[nRar];
        mUiSprite.MakePixelPerfect();

    }
    public void SetVal(int nVal)
    {
        mScoreManager.SetScore(nVal);
    }
    public void SetActive(bool bSet)
    {
        gameObject.SetActive(bSet);
    }
}

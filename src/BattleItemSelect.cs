/*
 * Builds a battle item's sprite name from mBaseName, a rarity digit and an attribute suffix, then
 * resizes the sprite to its pixel size, and passes values on to a score display.
 */
using UnityEngine;

public class BattleItemSelect : MonoBehaviour {

    public string mBaseName = "";
	
    public ScoreManager mScoreManager;
    public UISprite mUiSprite;


    string[] sRarList = new string[] { "1", "2", "3"};
    string[] sAttList = new string[] { "_rd", "_bl", "_gr", "_ye", "_pu" };

    public void SetSpriteData(int nRar, int nAtt)
    {
        mUiSprite.spriteName = mBaseName + sRarList[nRar] + sAttList[nAtt];
        mUiSprite.MakePixelPerfect();
    }

    public void SetSpriteData(int nIndex)
    {
        // The index packs both choices as rarity*5+attribute, so 7 gives rarity "2" with "_gr";
        // only 0 to 14 stay inside both arrays.
        int nRar = nIndex / 5;
        int nAtt = nIndex % 5;

        Debug.Log("=================================");
        Debug.Log("ITEM");
        Debug.Log("R" + nRar);
        Debug.Log("T" + nAtt);
        Debug.Log("=================================");

        mUiSprite.spriteName = mBaseName + sRarList[nRar] + sAttList[nAtt];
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

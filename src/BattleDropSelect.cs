/*
 * Shows one battle drop: chooses a badge or item sprite by rarity index, sizes it to that sprite,
 * and shows a count only above one.
 */
using UnityEngine;
public class BattleDropSelect : MonoBehaviour {

    public ScoreManager mScoreManager;
    public UISprite mUiSprite;
    
    string sDropBadgeBaseName = "tx_c_badge_";
    string sDropItemBaseName = "tx_c_item_";
    /// <summary>
    /// Indexed by nRar in SetSpriteData; badges accept 0–3, items 0–4, and any other index throws.
    /// </summary>
    string[] sRarList = { "n", "r", "s", "l" };
    string[] sItemRarList = { "n", "r", "s", "ss", "hero_orb_drop"};

    public void SetSpriteData(bool bBadge, int nRar)
    {
        if(bBadge)
        {
            mUiSprite.spriteName = sDropBadgeBaseName + sRarList[nRar];
        }
        else
        {
            mUiSprite.spriteName = sDropItemBaseName + sItemRarList[nRar];
        }
            
        // Resizes the widget to the newly chosen sprite's native size.
        mUiSprite.MakePixelPerfect();

    }
    public void SetVal(int nVal)
    {
        mScoreManager.SetScore(nVal);

        // The score is still set, but a count of one or less stays hidden.
        if (nVal > 1)
            mScoreManager.gameObject.SetActive(true);
        else
            mScoreManager.gameObject.SetActive(false);
    }

    public void SetActive(bool bSet)
    {
        this.gameObject.SetActive(bSet);
    }
}

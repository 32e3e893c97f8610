/*
 * Draws one scratch sheet cell. SetItem picks the sheet frame and item sprite from an item id,
 * where -1 means already scratched. StartCloseAnim flips the sheet with two chained iTween
 * rotations that switch it to the scratched look halfway. The sprites are looked up by name in
 * Awake, which then shows the scratched frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScratchCardNode : MonoBehaviour
{
  public const string PrefabPath = "Prefabs/MyPage/Loto/ScratchCardNode";

  [SerializeField] private Transform m_ScalePivot=null;

  private long m_ItemId;

  /// <summary>
  /// Keyed by object name; "SheetImage" and "ItemImage" must both exist among the children.
  /// </summary>
  private Dictionary<string , UISprite>  m_Sprites = null;

  public void SetItem(UIAtlas atlas, int item_id, float scale, int min_depth=5)
  {
    SetItem( atlas, (long)item_id, scale, min_depth);
  }

  public void SetItem(UIAtlas atlas, long item_id, float scale, int min_depth)
  {
    m_ScalePivot.localScale = Vector3.one * scale;

    //アイテムのIDを保存
    this.m_ItemId = item_id;


    m_Sprites["SheetImage"].atlas       = atlas;
    m_Sprites["ItemImage"].atlas        = atlas;


    m_Sprites["SheetImage"].depth       = min_depth;
    // The item sprite sits one depth above the sheet so it draws on top.
    m_Sprites["ItemImage"].depth        = min_depth + 1;

    m_Sprites["SheetImage"].transform.localEulerAngles = Vector3.zero;

    //-1の場合はアイテム削り済み
    if( item_id == -1 )
    {
      m_Sprites["SheetImage"].spriteName     = "tx_g_scratch_frm1";
      m_Sprites["ItemImage"].enabled         = false;
      m_Sprites["ItemImage"].spriteName      = string.Empty;
    }
    else
    {
      m_Sprites["SheetImage"].spriteName     = "tx_g_scratch_frm0";

      m_Sprites["ItemImage"].enabled         = true;
      // The sprite number is the id plus one, so item 0 uses tx_g_scratch_item1.
      m_Sprites["ItemImage"].spriteName      = "tx_g_scratch_item" + (item_id+1).ToString();
    }
  }

  public void StartCloseAnim()
  {
    TweenAnimation("closeAnim1");
  }

  public bool IsEndAnim()
  {
    // Reports the animation as finished when the sheet has no iTween component or that component
    // is disabled.
    var iTween = m_Sprites["SheetImage"].GetComponent<iTween>();

    if( iTween == null || iTween.enabled == false ) { return true; }
    return false;
  }

  /// <summary>
  /// closeAnim1 turns the sheet to 90 degrees on y over one second, where it is edge-on. Its
  /// completion calls this method again with closeAnim2, which swaps to the scratched frame, jumps
  /// to -90 and turns back to 0, so the card seems to keep turning. closeAnim3 then sets the angles
  /// exactly to zero.
  /// </summary>
  private void TweenAnimation(string param)
  {
    switch(param)
    {
    case "closeAnim1":
      iTween.RotateTo(m_Sprites["SheetImage"].gameObject,
      iTween.Hash(
        "y", 90.0f,
        "time", 1.0f,
        "easetype", "easeInQuart",
        "oncompletetarget", gameObject,
        "oncomplete", "TweenAnimation",
        "oncompleteparams", "closeAnim2"));
      break;
    case "closeAnim2":
      m_Sprites["ItemImage"].enabled         = false;
      m_Sprites["ItemImage"].spriteName      = string.Empty;

      m_Sprites["SheetImage"].spriteName     = "tx_g_scratch_frm1";

      m_Sprites["SheetImage"].transform.localEulerAngles = new Vector3(0,-90,0);

      iTween.RotateTo(m_Sprites["SheetImage"].gameObject, 
      iTween.Hash(
        "y", 0.0f,
        "time", 1.0f,
        "easetype", "easeOutQuart",
        "oncompletetarget", gameObject,
        "oncomplete", "TweenAnimation",
        "oncompleteparams", "closeAnim3"));
      break;
    case "closeAnim3":
      m_Sprites["SheetImage"].transform.localEulerAngles    = Vector3.zero;
      break;

    }
  }

  private void Awake()
  {
    m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);

    // Starts every node in the scratched state with no atlas assigned.
    SetItem(null, -1, 1f, 5);
  }

}

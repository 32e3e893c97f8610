/*
 * Shows one card result row. On the first Set it creates its child icons from prefabs, then fills
 * the face icon, names and rarity stars, and shows icons and the parameter frame according to
 * g_state. Later Set calls reuse the instances already created, so the row can be refilled with
 * other data. Awake clears the new, awake and payout references before any Set runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LotoResultNode : MonoBehaviour
{
	[SerializeField] private FaceIcon m_Prefab = null;

  [SerializeField] private GameObject m_ParamFrame = null;

  [SerializeField] private Animator  m_PrefabNewIcon = null;
  private Animator                   m_NewIcon = null;

  [SerializeField] private Animator  m_PrefabAwakeIcon = null;
  private Animator                   m_AwakeIcon = null;

  [SerializeField] private SpriteRenderer  m_PrefabPayout = null;
  private SpriteRenderer                   m_Payout = null;

  /// <summary>
  /// Needs at least eight labels: 0 and 1 always get the names, and 2 to 7 get the awake
  /// parameters, written only when g_state is 1.
  /// </summary>
  [SerializeField] private List<UILabel>   m_Labels = new List<UILabel>();

  [SerializeField] private List<UISprite>  m_Stars = new List<UISprite>();

  private FaceIcon m_FaceIcon = null;

  //-----------------------------------------------------------
  //	パブリックメソッド
  //---
	public void Set( LitJson.CalreTo.UserDetailCardContainer gacha_data, Action face_click )
	{
    if ( gacha_data == null ) { return; }

    // Each icon is created only while its reference is null, so repeated Set calls reuse one
    // instance. The new, awake and payout icons all sit at local position (-371, 64).
    if ( m_NewIcon == null )
    {
      m_NewIcon = GameObject.Instantiate(m_PrefabNewIcon);
      m_NewIcon.transform.parent        = transform;
      m_NewIcon.transform.localScale    = Vector2.one;
      m_NewIcon.transform.localPosition = new Vector3(-371f,64f, 0f);
    }

    if ( m_AwakeIcon == null )
    {
      m_AwakeIcon = GameObject.Instantiate(m_PrefabAwakeIcon);
      m_AwakeIcon.transform.parent        = transform;
      m_AwakeIcon.transform.localScale    = Vector2.one;
      m_AwakeIcon.transform.localPosition = new Vector3(-371f,64f, 0f);
    }

    if ( m_Payout == null )
    {
      m_Payout = GameObject.Instantiate(m_PrefabPayout);
      m_Payout.transform.parent        = transform;
      m_Payout.transform.localScale    = Vector2.one;
      m_Payout.transform.localPosition = new Vector3(-371f,64f, 0f);
    }

    if ( m_FaceIcon == null )
    {
      m_FaceIcon = GameObject.Instantiate(m_Prefab);
      m_FaceIcon.transform.parent        = transform;
      m_FaceIcon.transform.localScale    = Vector2.one;
      m_FaceIcon.transform.localPosition = new Vector3(-329f ,-1f ,0f);
    }

    // Replaced on every call, so only the latest callback reacts to a face tap.
    m_FaceIcon.Click = face_click;

    m_FaceIcon.Set( gacha_data.card_id, gacha_data.elementType, gacha_data.army_type, 0, -1, false, 0 );

    m_Labels[0].text = gacha_data.name_f;
    m_Labels[1].text = gacha_data.card_name;

    // Shows rarity+1 stars from the front. For example, rarity 2 turns on stars 0 to 2 and hides
    // the rest; a rarity at or above the star count shows them all.
    for( int i=0; i<m_Stars.Count; i++ )
    {
      if    ( i < (gacha_data.rarity+1) ) { m_Stars[i].gameObject.SetActive(true);  }
      else{ m_Stars[i].gameObject.SetActive(false); }
    }

    // Only g_state 0 shows the new icon; 3 and every other value hide it.
    if    ( gacha_data.g_state == 0 ) { m_NewIcon.gameObject.SetActive(true);   }
    else if ( gacha_data.g_state == 3 ){ m_NewIcon.gameObject.SetActive(false);   }
    else                              { m_NewIcon.gameObject.SetActive(false);  }

    // g_state 1 shows the awake icon and fills the before/after parameter frame; every other value
    // hides both.
    if ( gacha_data.g_state == 1 )
    {
      m_AwakeIcon.gameObject.SetActive(true);

      m_ParamFrame.SetActive(true);

      // Example: awake 3 with max_level 60 gives previous awake 2, badge counts for awake levels 2
      // and 3 at this rarity, and a base value of 55.
      int prev_awake     =  gacha_data.awake - 1;
      int prev_badge_num =  MyPageData.GetEquipBadgeNum( gacha_data.rarity, prev_awake );
      int now_badge_num  =  MyPageData.GetEquipBadgeNum( gacha_data.rarity, gacha_data.awake );
      int base_badge_num =  gacha_data.max_level - 5;

      m_Labels[2].text = base_badge_num.ToString();
      m_Labels[3].text = gacha_data.max_level.ToString();
      m_Labels[4].text = prev_awake.ToString();
      m_Labels[5].text = gacha_data.awake.ToString();
      m_Labels[6].text = prev_badge_num.ToString();
      m_Labels[7].text = now_badge_num.ToString();
    }
    else
    {
      m_AwakeIcon.gameObject.SetActive(false);
      m_ParamFrame.SetActive(false);
    }

    // Only g_state 2 shows the payout sprite.
    if    ( gacha_data.g_state == 2 ) { m_Payout.gameObject.SetActive(true);   }
    else                              { m_Payout.gameObject.SetActive(false);  }
	}

  //-----------------------------------------------------------
  //	プライベートメソッド
  //---
  private void Awake()
  {
    // Cleared so the first Set after Awake instantiates these three icons.
    m_NewIcon = null;
    m_AwakeIcon = null;
    m_Payout = null;
  }

}

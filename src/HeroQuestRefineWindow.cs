/*
 * Pops up a window of action buttons: Open binds the given actions to the first buttons in order,
 * hides the rest and plays a grow-and-fade-in animation, and the close button destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class HeroQuestRefineWindow : MonoBehaviour {

  [SerializeField]
  private OnClickCallAction m_Close = null;

  [SerializeField]
  private GameObject m_ScalePivot = null;

  [SerializeField]
  private List<OnClickCallAction> m_RefineButton = new List<OnClickCallAction>();

  public void Open(System.Action[] refine_button) {

    if (refine_button == null) {
      return;
    }

    // More actions than buttons leaves the window unchanged; two actions on three buttons, for
    // example, show only the first two.
    if (refine_button.Length > m_RefineButton.Count) {
      return;
    }

    for (int i = 0; i < m_RefineButton.Count; i++) {
      m_RefineButton[i].gameObject.SetActive(false);
    }

    for (int i = 0; i < refine_button.Length; i++) {
      m_RefineButton[i].m_Action = refine_button[i];
      m_RefineButton[i].gameObject.SetActive(true);
    }


    // Starts at 0.2 scale and alpha 0.1, then eases to full size and full opacity over 0.3
    // seconds.
    m_ScalePivot.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    TweenAlpha.Begin(m_ScalePivot, 0.0f, 0.1f);

    Hashtable status = iTween.Hash(
      "scale", Vector3.one,
      "time", 0.3f,
      "easetype", iTween.EaseType.easeInOutBack);
    iTween.ScaleTo(m_ScalePivot, status);
    TweenAlpha.Begin(m_ScalePivot, 0.3f, 1.0f);


    m_Close.m_Action = () => {
      CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
      Close();
    };
  }


  public void Close() {

    gameObject.SetActive(false);
    Destroy(gameObject);
  }



}

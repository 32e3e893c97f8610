/*
 * Switches between a non-post button and a post button depending on whether the chat input holds
 * text. Awake shows only the non-post button. OnChange_Input repeats that reset on every call,
 * then switches to the post button when inputComment.value is not empty.
 */
using UnityEngine;
using CalreTo;
using LitJson;
using CalreTo.LordeNo;

/// <summary>
/// 投稿するかスタンプを開くかを切り替えるボタン
/// </summary>
public class ChatPostButton : MonoBehaviour
{
  [SerializeField] private GameObject objNonPostButton;
  [SerializeField] private GameObject objPostButton;

  // チャットの入力ウィンドウ
  [SerializeField] private UIInput inputComment;
	
  // 初期化処理
  private void Awake()
  {
    objNonPostButton.SetActive(true);
    objPostButton.SetActive(false);
  }

  /// <summary>
  /// チャットが入力される度にボタンを切り替える
  /// </summary>
  public void OnChange_Input()
  {
    // 表示候補を初期化
    objNonPostButton.SetActive(true);
    // Resetting first means that clearing the input back to empty returns to the non-post button.
    objPostButton.SetActive(false);

    // 入力値が存在していれば切り替わる
    if(inputComment.value.Length != 0)
    {
      objNonPostButton.SetActive(false);
      objPostButton.SetActive(true);
    }
  }
}

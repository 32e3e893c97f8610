/*
 * Holding this button down for 180 frames opens a yes/no popup, and yes loads the Title scene.
 * OnPress sets the pressed flag. Update counts frames while the flag is set and zeroes the count
 * once it is released.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class MenuTopReset : MonoBehaviour {

	private int m_Count;
	private bool m_Press;

	// Use this for initialization
	void Start ()
	{
		m_Count = 0;
		m_Press = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_Press == false )
		{
			m_Count = 0;
		}
		else
		{
			m_Count ++;
			// 180 frames is three seconds at 60 fps. The count restarts after the popup opens, so
			// keeping the press held opens another popup 180 frames later.
			if( m_Count >= 180 )
			{
				var yes = new System.Action(
					() => {
						SceneManager.LoadScene("Title");
					}
				);
				new PopupMessage.Builder()
					.setText("シーンセレクトに戻りますか？")
					.addButton(
						PopupButton.typeNo, (x) => x.close()
					)
					.addButton(
						PopupButton.typeYes, (x) => { x.close(); yes(); }
					).open();

				m_Count = 0;
			}
		}
	}

	void OnClick()
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
	}

	void OnPress( bool is_down )
	{
		m_Press = is_down;
	}
}

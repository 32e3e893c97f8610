/*
 * Plays a one-shot spin-in on a sprite: StartAnimation requests it, the next Update launches
 * iTween tweens, and the rotation's completion callback moves the state to END and then back to
 * IDLE.
 */
using UnityEngine;
using System.Collections;

public class CardAnimation : MonoBehaviour {

	private enum ANIME_PATTERN {
		IDLE,
		START,
		ROLLING,
		END
	};
	ANIME_PATTERN m_State;

	public UISprite m_Sprite;
	
	const float m_AnimationTime = 1.0f; 

	//-------------------------------------------------------------------------------
	// Update this instance.
	//-------------------------------------------------------------------------------
	void Update () {
		if(ANIME_PATTERN.START == m_State)
		{
			// Switching to ROLLING first keeps later frames from starting the tweens again while
			// they run.
			m_State = ANIME_PATTERN.ROLLING;
			// A z of 1800 degrees is five full turns in m_AnimationTime seconds, and iTween calls
			// RotateEnd by name when the rotation finishes.
			Hashtable hashRotate = iTween.Hash("z", 1800,
			                                   "time", m_AnimationTime,
			                                   "oncomplete", "RotateEnd",
			                                   "easetype", iTween.EaseType.linear);
			iTween.RotateTo(m_Sprite.gameObject, hashRotate);
			
			// ScaleFrom grows the sprite from zero back to its current scale over the same time.
			Hashtable hashScale = iTween.Hash("scale", Vector3.zero,
			                                  "time", m_AnimationTime,
			                                  "easetype", iTween.EaseType.linear);
			iTween.ScaleFrom(m_Sprite.gameObject, hashScale);
		}
		else if(ANIME_PATTERN.END == m_State)
		{
			m_State = ANIME_PATTERN.IDLE;
		}
	}
	//-------------------------------------------------------------------------------
	// Rotates the end.
	//-------------------------------------------------------------------------------
	void RotateEnd()
	{
		m_State = ANIME_PATTERN.END;
	}
	//-------------------------------------------------------------------------------
	// Starts the animation.
	//-------------------------------------------------------------------------------
	public void StartAnimation()
	{
		m_State = ANIME_PATTERN.START;
	}
}

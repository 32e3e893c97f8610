/*
 * Plays a one-shot cheer animation as a frontmost popup; Update closes it once the first layer's
 * current state reaches the end of its playback.
 */
using UnityEngine;

public class CheerEffectWindow : PopupBase {

	[SerializeField]	private Animator	m_CheerAnim;
	[SerializeField]	private OnClickCallAction	m_Click;

	public static void Open ()
	{
		load<CheerEffectWindow> ("Prefabs/Frontmost/CheerEffectWindow")._Open ();
	}

	private void _Open ()
	{
		PopupFence popupFence = PopupFence.create ()
			.setParent ( transform ).setAlpha(0f);

		gameObject.SetActive (true);

		m_CheerAnim.Play (0);
	}

	private void Awake()
	{
		// Stays hidden until _Open activates it.
		gameObject.SetActive (false);
	}

	private void Update()
	{
		if (m_CheerAnim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
		{
			close ();
		}
	}

}

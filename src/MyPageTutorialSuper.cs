/*
 * Base for my-page tutorials. Initilaize stores the finalize and cancel callbacks,
 * TutorialFinalize runs finalize if it is set, and Forward does nothing unless overridden.
 */
using UnityEngine;

public class MyPageTutorialSuper : MonoBehaviour
{
	protected System.Action m_Finalize;
	protected System.Action m_Cancel;

	public virtual void Initilaize(System.Action finalize,System.Action cancel)
	{
		m_Finalize = finalize;
		m_Cancel = cancel;
	}

	protected virtual void TutorialFinalize()
	{
		if(m_Finalize != null)
		{
			m_Finalize();
		}
	}

	// 前進
	public virtual void Forward()
	{

	}

}

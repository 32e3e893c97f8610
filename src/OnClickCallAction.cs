/*
 * On an OnClick message, if an action is set, logs its method's declaring type (or NULL for a
 * static method) and runs it.
 */
using UnityEngine;


public class OnClickCallAction : MonoBehaviour
{
	public System.Action m_Action;

	private void OnClick()
	{
		if( null != m_Action )
		{
			if( null != m_Action.Target )
			{
				Debug.Log( "OnClickCallAction - OnClick(" + m_Action.Method.DeclaringType.FullName + ")" );
			}
			else
			{
				Debug.Log( "OnClickCallAction - OnClick( NULL )" );
			}
			m_Action();
		}
	}
}

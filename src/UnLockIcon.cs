/*
 * Stores a callback on its serialized OnClickCallAction, so clicking this icon runs the action it
 * is given.
 */
using UnityEngine;

public class UnLockIcon : MonoBehaviour
{
	[SerializeField]
	private OnClickCallAction m_Click;

	void Start ()
	{
	}
	
	void Update ()
	{
	
	}

	//ダイアログクラスから呼ばれる
	public void click(System.Action act) {
		m_Click.m_Action = act;
	}
}

/*
 * Every frame, sets its own widget's depth to MyBaseDepth and each descendant widget's to
 * MyBaseDepth plus its nesting level, so a grandchild gets base plus 2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUIDepthCompletion : MonoBehaviour 
{
	[SerializeField]
	int MyBaseDepth = 0;


	void _Parent(Transform parent, int cnt)
	{
		cnt++;

		foreach( Transform child in parent )
		{
			Debug.Log(string.Format("[NGUIDepthCompletion]{0} : {1}", parent.name, child.name));
			UIWidget widget = child.GetComponent<UIWidget>();
			if( widget != null )
			{
				widget.depth = MyBaseDepth + cnt;
			}

			_Parent(child, cnt);
		}
	}

	void Update()
	{
		UIWidget my_widget = base.gameObject.GetComponent<UIWidget>();
		if( my_widget != null )
		{
			my_widget.depth = MyBaseDepth;
		}

		_Parent(transform, 0);
	}
}

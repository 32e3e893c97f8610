/*
 * Keeps a UIGrid filled with m_Value copies of one child, rebuilding the grid whenever m_Value
 * differs from the value used for the last build.
 */
using UnityEngine; 

public class GridPaveObject : MonoBehaviour {

	[SerializeField]
	private GameObject m_PaveObject;
	[SerializeField]
	private UIGrid m_Grid;
	public int m_Value;
	private int m_ValuePrev;
	public UIWidget.Pivot m_Pivot = UIWidget.Pivot.Center;

	// Use this for initialization
	void Start () {
		SetChild();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_ValuePrev != m_Value) {
			SetChild();
		}
	}
	
	public void SetChild() {

		while (m_Grid.transform.childCount > 1) {
			NGUITools.Destroy (m_Grid.GetChild(0).gameObject);
		}
		// The one remaining child becomes the template for every copy.
		m_PaveObject = m_Grid.GetChild(0).gameObject;

		int count = m_Grid.transform.childCount;
		// Count is 1 here, so an m_Value of 5 creates 4 copies for five items in total; 0 or 1
		// leaves only the template.
		int _value = m_Value - count;
		//作る
		for (int i = 0;i < _value;i++) {
			GameObject _object = Instantiate (m_PaveObject);
			_object.transform.parent = m_Grid.transform;
			_object.transform.localScale = Vector3.one;
		}
		m_Grid.pivot = m_Pivot;
		m_Grid.Reposition();
		m_ValuePrev = m_Value;
	}
}

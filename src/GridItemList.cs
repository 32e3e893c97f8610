/*
 * Keeps a sorted list of this object's children so that a UICenterOnChild can step to the previous
 * or next item. Init rebuilds the list, ordered by local position on the chosen axis, and Update
 * calls Init whenever the child count changes. The Prev and Next overloads without an object
 * argument find the centered object in the list and re-center on its neighbour, wrapping at the
 * ends when asked.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridItemList : MonoBehaviour {
  public UICenterOnChild m_CenterOnChild;

	public Mode m_Mode;
	public enum Mode
	{
		Horizontal,
		Vertical
	}

	private List<GameObject> m_Object = new List<GameObject>();
	
	public void Init(){
		m_Object.Clear();
		// With no children there is nothing to sort, so only the wrap content's order is
		// refreshed. Update does not call Init again each frame here, because the empty list
		// already matches zero children.
		if (transform.childCount == 0) {
			var wrap = m_CenterOnChild.gameObject.GetComponent<UIWrapContent>();
			if (wrap != null) {
				wrap.SortBasedOnScrollMovement();
			}
			return;
		}
		for (int i = 0, imax = transform.childCount; i < imax; ++i){
			m_Object.Add(transform.GetChild (i).gameObject);
		}
		if (m_Mode == Mode.Horizontal) {
			// Sorts by ascending x, so index 0 is the leftmost child.
			m_Object.Sort ((GameObject a, GameObject b) => {
				if( a.transform.localPosition.x > b.transform.localPosition.x ) return 1;
				if( a.transform.localPosition.x < b.transform.localPosition.x ) return -1;
				return 0;
			});
		} else {
			m_Object.Sort ((GameObject a, GameObject b) => {
				if( a.transform.localPosition.y > b.transform.localPosition.y ) return 1;
				if( a.transform.localPosition.y < b.transform.localPosition.y ) return -1;
				return 0;
			});
		}
		var wrap2 = m_CenterOnChild.gameObject.GetComponent<UIWrapContent>();
		if (wrap2 != null) {
			wrap2.WrapContent();
		}
	}
  
  public GameObject Prev( GameObject now, bool loop = false ){
    var index = m_Object.FindIndex( x => x == now );
    // An object that is not found gives index -1 and returns null. Index 0 wraps to the last item
    // only when loop is set.
    if( 0 < index ) 
      return m_Object[ index - 1 ];
    else if( index == 0 && loop ) 
      return m_Object[ m_Object.Count - 1 ];
    else 
      return null;
  }
  
  public void Prev( bool loop = false ){
    if( null == m_CenterOnChild ) 
      return;
    
    var obj = Prev( m_CenterOnChild.centeredObject, loop );
    if( null == obj ) 
      return;

    m_CenterOnChild.CenterOn( obj.transform );
  }
  
  public GameObject Next( GameObject now, bool loop = false ){
    var index = m_Object.FindIndex( x => x == now );
    if( -1 == index ) return null;
    
    // Example with three items: from index 2 the index becomes 3, which is past the end, so loop
    // returns item 0 and no loop returns null.
    ++index;
    if( index < m_Object.Count ) 
      return m_Object[ index ];
    else if( loop ) 
      return m_Object[ 0 ];
    else 
      return null;
  }
  
  public void Next( bool loop = false ){
    if( null == m_CenterOnChild ) 
      return;
    
    var obj = Next( m_CenterOnChild.centeredObject, loop );
    if( null == obj ) 
      return;

    m_CenterOnChild.CenterOn( obj.transform );
  }
  
  void Update(){
    if (m_Object.Count != transform.childCount) {
      Init();
    }
  }

  public int GetCenterObjectIndex()
  {
    return m_Object.FindIndex( x => x == this.m_CenterOnChild.centeredObject );
  }
  
  public void DeleteListObject(){
    if( null != m_Object ){
      for( int i = 0 ; i < m_Object.Count ; ++i ){
        GameObject.Destroy( m_Object[i] );
      }
    }
  }
  
  public void SortBasedOnScrollMovement(){
    var wrap = m_CenterOnChild.gameObject.GetComponent<UIWrapContent>();
    if( null != wrap ) 
      wrap.SortBasedOnScrollMovement();
  }
}

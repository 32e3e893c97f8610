/*
 * Manages the nodes of an NGUI scroll list, with optional wrap and center-on-child components. Add
 * parents each node and records it in MyNodeObjectList; Reset or ResetToImmediate destroys them
 * all. Renew only sets a flag, and the next Update starts the _Renew coroutine. That coroutine
 * lays the nodes out in a line from the base position, turns the wrap or center component back on
 * and restores the saved scroll bar value. Prev, Next, Jump and GetCenterIndex work by each node's
 * position in the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeListBase : MonoBehaviour
{
  [SerializeField]
  private UIScrollView MyUIScrollView;
  [SerializeField]
  private UIWrapContent MyUIWrapContent;
  [SerializeField]
  private UICenterOnChild MyUICenterOnChild;
  /// <summary>
  /// Set by Renew and cleared at the start of _Renew; while it is set, isSpringPanel reports true.
  /// </summary>
  private bool MyRenew;
  /// <summary>
  /// Node to center on in the next layout pass; cleared once used.
  /// </summary>
  private GameObject MyJumpObject;
  /// <summary>
  /// Scroll bar value written back at the end of _Renew. When both bars exist, the vertical bar's
  /// value is the one kept.
  /// </summary>
  public float MyBarPositionValue;
  /// <summary>
  /// Start position set through hasBasePosition. MyBasePosition is a working copy that _Renew moves
  /// forward for each node and both Reset methods restore.
  /// </summary>
  private Vector3 _BasePosition = Vector3.zero;
  private Vector3 MyBasePosition = Vector3.zero;
  /// <summary>
  /// Insertion order here decides layout order, Prev and Next steps, and index lookups.
  /// </summary>
  private List<GameObject> MyNodeObjectList = new List<GameObject>();

  public UIScrollView hasUIScrollView
  {
    get
    {
      return this.MyUIScrollView;
    }
  }

  public UIWrapContent hasUIWrapContent
  {
    get
    {
      return this.MyUIWrapContent;
    }
  }

  public bool isUIScrollView
  {
    get
    {
      return this.MyUIScrollView != null;
    }
  }

  public bool isUIWrapContent
  {
    get
    {
      return this.MyUIWrapContent != null;
    }
  }

  public bool isUICenterOnChild
  {
    get
    {
      return this.MyUICenterOnChild != null;
    }
  }

  /// <summary>
  /// Reports the list as moving while a renew is pending, or while the scroll view's SpringPanel is
  /// enabled. The spring is checked only when a center component exists, and MyUIScrollView must
  /// then be assigned.
  /// </summary>
  public bool isSpringPanel
  {
    get
    {
      if (this.MyRenew)
        return true;
      if (this.isUICenterOnChild)
      {
        SpringPanel component = this.MyUIScrollView.gameObject.GetComponent<SpringPanel>();
        if (component != null)
          return component.enabled;
      }
      return false;
    }
  }

  public Vector3 hasBasePosition
  {
    set
    {
      this._BasePosition = value;
    }
  }

  /// <summary>
  /// Object.Destroy is deferred, so destroyed nodes remain until the end of the frame. The wrap and
  /// center components stay off until _Renew re-enables them.
  /// </summary>
  public void Reset()
  {
    if (this.isUIScrollView)
      this.MyUIScrollView.enabled = true;
    if (this.isUIWrapContent)
      this.MyUIWrapContent.enabled = false;
    if (this.isUICenterOnChild)
      this.MyUICenterOnChild.enabled = false;
    foreach (GameObject myNodeObject in this.MyNodeObjectList)
      Object.Destroy(myNodeObject);
    this.MyNodeObjectList.Clear();
    // Also destroys children that were not added through Add.
    foreach (Transform transform in this.gameObject.transform)
      Object.Destroy(transform.gameObject);
    Global.GarbageCollection(true, true);
    this.MyBasePosition = this._BasePosition;
  }

  public void ResetToImmediate()
  {
    if (this.isUIScrollView)
      this.MyUIScrollView.enabled = true;
    if (this.isUIWrapContent)
      this.MyUIWrapContent.enabled = false;
    if (this.isUICenterOnChild)
      this.MyUICenterOnChild.enabled = false;
    foreach (GameObject myNodeObject in this.MyNodeObjectList)
      Object.DestroyImmediate(myNodeObject);
    this.MyNodeObjectList.Clear();
    Transform root = base.gameObject.transform;
    // Runs backwards because DestroyImmediate removes each child at once, which would shift the
    // indices of a forward loop.
    for (int index = root.childCount - 1; index >= 0; --index)
      Object.DestroyImmediate(root.GetChild(index).gameObject);
    Global.GarbageCollection(true, true);
    this.MyBasePosition = this._BasePosition;
  }

  public void Add(GameObject obj, Vector3 basePos)
  {
    this.Add(obj);
    // Runs after Add has reset the position to zero, so basePos wins.
    obj.transform.localPosition = basePos;
  }

  public void Add(GameObject obj)
  {
    // With a wrap component, or with no scroll view, nodes go under this transform; with only a
    // scroll view they go under the scroll view.
    if (this.isUIWrapContent)
      obj.transform.parent = base.transform;
    else if (this.isUIScrollView)
      obj.transform.parent = this.MyUIScrollView.transform;
    else
      obj.transform.parent = base.transform;
    obj.transform.localPosition = Vector3.zero;
    obj.transform.localScale = Vector3.one;
    this.MyNodeObjectList.Add(obj);
  }

  public void Remove(GameObject obj)
  {
    this.MyNodeObjectList.Remove(obj);
    // The object is destroyed even if it was not in the list.
    Object.Destroy(obj);
  }

  public void Prev(bool loop = false)
  {
    if (!this.isUICenterOnChild)
      return;
    // Returns early without a center component, when the centered node is not in the list, or at
    // the first node when loop is false.
    GameObject gameObject = this._Prev(this.MyUICenterOnChild.centeredObject, loop);
    if (gameObject == null)
      return;
    this.MyUICenterOnChild.CenterOn(gameObject.transform);
  }

  public void Next(bool loop = false)
  {
    if (!this.isUICenterOnChild)
      return;
    GameObject gameObject = this._Next(this.MyUICenterOnChild.centeredObject, loop);
    if (gameObject == null)
      return;
    this.MyUICenterOnChild.CenterOn(gameObject.transform);
  }

  public void Jump(int no)
  {
    // no must be a valid list index, or the indexer throws.
    this.Jump(this.MyNodeObjectList[no]);
  }

  public void Jump(GameObject to)
  {
    if (!this.isUICenterOnChild || to == null)
      return;
    this.MyUICenterOnChild.CenterOn(to.transform);
  }

  /// <summary>
  /// Returns the centered node's list index, or -1. This needs a center component.
  /// </summary>
  public int GetCenterIndex()
  {
    for (int index = 0; index < this.MyNodeObjectList.Count; ++index)
    {
      if (this.MyNodeObjectList[index] == this.MyUICenterOnChild.centeredObject)
        return index;
    }
    return -1;
  }

  /// <summary>
  /// Layout waits for the next Update, which starts _Renew.
  /// </summary>
  public void Renew(GameObject jumpObj = null)
  {
    if (this.isUIWrapContent)
      this.MyUIWrapContent.initSort = false;
    this.MyRenew = true;
    this.MyJumpObject = jumpObj;
  }

  public void SaveBarPosition()
  {
    if (!this.isUIScrollView)
      return;
    if (this.MyUIScrollView.horizontalScrollBar != null)
      this.MyBarPositionValue = this.MyUIScrollView.horizontalScrollBar.value;
    if (!(this.MyUIScrollView.verticalScrollBar != null))
      return;
    this.MyBarPositionValue = this.MyUIScrollView.verticalScrollBar.value;
  }

  /// <summary>
  /// Reads the value back after setting it, so the saved value is whatever the bar accepted.
  /// </summary>
  public void ResetBarPosition(float pos = 0.0f)
  {
    if (!this.isUIScrollView)
      return;
    if (this.MyUIScrollView.horizontalScrollBar != null)
    {
      this.MyUIScrollView.horizontalScrollBar.value = pos;
      this.MyBarPositionValue = this.MyUIScrollView.horizontalScrollBar.value;
    }
    if (!(this.MyUIScrollView.verticalScrollBar != null))
      return;
    this.MyUIScrollView.verticalScrollBar.value = pos;
    this.MyBarPositionValue = this.MyUIScrollView.verticalScrollBar.value;
  }

  public void ResetPosition()
  {
    if (this.isUIScrollView)
    {
      this.MyUIScrollView.panel.clipOffset = Vector2.zero;
      this.MyUIScrollView.transform.localPosition = Vector3.zero;
    }
    else
    {
      // Without its own scroll view, it uses one on the parent and does nothing if none is found.
      UIScrollView component = base.transform.parent.GetComponent<UIScrollView>();
      if (component == null)
        return;
      component.panel.clipOffset = Vector2.zero;
      component.transform.localPosition = Vector3.zero;
    }
  }

  public void SetPosition(Vector2 _clip, Vector3 _pos)
  {
    if (this.isUIScrollView)
    {
      this.MyUIScrollView.panel.clipOffset = _clip;
      this.MyUIScrollView.transform.localPosition = _pos;
    }
    else
    {
      UIScrollView component = base.transform.parent.GetComponent<UIScrollView>();
      if (component == null)
        return;
      component.panel.clipOffset = _clip;
      component.transform.localPosition = _pos;
    }
  }

  /// <summary>
  /// Searches by identity. With loop, the first node steps to the last. Returns null when now is
  /// missing or no step is possible.
  /// </summary>
  private GameObject _Prev(GameObject now, bool loop)
  {
    for (int index = 0; index < this.MyNodeObjectList.Count; ++index)
    {
      if (this.MyNodeObjectList[index] == now)
      {
        if (index != 0)
          return this.MyNodeObjectList[index - 1];
        if (loop)
          return this.MyNodeObjectList[this.MyNodeObjectList.Count - 1];
      }
    }
    return null;
  }

  /// <summary>
  /// Mirror of _Prev: only with loop does the last node step back to the first.
  /// </summary>
  private GameObject _Next(GameObject now, bool loop)
  {
    for (int index = 0; index < this.MyNodeObjectList.Count; ++index)
    {
      if (this.MyNodeObjectList[index] == now)
      {
        if (index != this.MyNodeObjectList.Count - 1)
          return this.MyNodeObjectList[index + 1];
        if (loop)
          return this.MyNodeObjectList[0];
      }
    }
    return null;
  }

  private IEnumerator _Renew()
  {
    this.MyRenew = false;
    if (this.isUIScrollView)
      this.MyUIScrollView.enabled = true;
    // An empty list is filled from the current children, so nodes parented by other means are laid
    // out too.
    if (this.MyNodeObjectList.Count == 0)
    {
      foreach (Transform transform in this.gameObject.transform)
        this.MyNodeObjectList.Add(transform.gameObject);
    }
    if (this.isUIScrollView)
    {
      // num carries over between nodes, so a node without a UIWidget reuses the previous step.
      float num = 0.0f;
      foreach (GameObject gameObject in this.MyNodeObjectList)
      {
        gameObject.transform.localPosition = this.MyBasePosition;
        // A positive itemSize on the wrap component sets the step. Otherwise the step is the
        // widget's width or height plus 8, times the node's scale. Example: horizontal, width 100
        // and scale 0.5 give (100+8)*0.5 = 54 units between nodes.
        if (this.MyUIWrapContent != null && this.MyUIWrapContent.itemSize > 0)
        {
          num = this.MyUIWrapContent.itemSize;
        }
        else
        {
          UIWidget component = gameObject.GetComponent<UIWidget>();
          if (component != null)
          {
            switch (this.MyUIScrollView.movement)
            {
              case UIScrollView.Movement.Horizontal:
                num = component.width + 8f;
                num *= gameObject.transform.localScale.x;
                break;
              case UIScrollView.Movement.Vertical:
                num = component.height + 8f;
                num *= gameObject.transform.localScale.y;
                break;
            }
          }
        }
        // Horizontal lists move x to the right and vertical lists move y down; any other movement
        // leaves the base position alone.
        switch (this.MyUIScrollView.movement)
        {
          case UIScrollView.Movement.Horizontal:
            this.MyBasePosition = new Vector3(this.MyBasePosition.x + num, this.MyBasePosition.y, this.MyBasePosition.z);
            continue;
          case UIScrollView.Movement.Vertical:
            this.MyBasePosition = new Vector3(this.MyBasePosition.x, this.MyBasePosition.y - num, this.MyBasePosition.z);
            continue;
          default:
            continue;
        }
      }
    }
    if (this.isUIWrapContent)
    {
      this.MyUIWrapContent.enabled = true;
      this.MyUIWrapContent.SortBasedOnScrollMovement();
      this.MyUIWrapContent.WrapContent();
    }
    else if (this.isUIScrollView)
    {
      // Marks the bounds stale and waits one frame so the new layout is measured before
      // ResetPosition.
      this.MyUIScrollView.calculatedBounds = false;
      yield return null;
      if (!this.isUICenterOnChild)
        this.MyUIScrollView.ResetPosition();
    }
    if (this.isUICenterOnChild)
    {
      this.MyUICenterOnChild.enabled = true;
      this.MyUICenterOnChild.Recenter();
      if (this.MyJumpObject != null)
      {
        // Centering on the jump node after Recenter overrides the default centering.
        this.MyUICenterOnChild.CenterOn(this.MyJumpObject.transform);
        this.MyJumpObject = null;
      }
    }
    if (this.isUIScrollView)
    {
      this.MyUIScrollView.enabled = true;
      if (this.MyUIScrollView.horizontalScrollBar != null)
        this.MyUIScrollView.horizontalScrollBar.value = this.MyBarPositionValue;
      if (this.MyUIScrollView.verticalScrollBar != null)
        this.MyUIScrollView.verticalScrollBar.value = this.MyBarPositionValue;
      // After a frame, a fully transparent bar counts as nothing to scroll: scrolling is turned
      // off and the saved value drops to 0.
      yield return null;
      if (this.MyUIScrollView.horizontalScrollBar != null && (double) this.MyUIScrollView.horizontalScrollBar.alpha == 0.0)
      {
        this.MyUIScrollView.enabled = false;
        this.MyBarPositionValue = 0.0f;
      }
      if (this.MyUIScrollView.verticalScrollBar != null && (double) this.MyUIScrollView.verticalScrollBar.alpha == 0.0)
      {
        this.MyUIScrollView.enabled = false;
        this.MyBarPositionValue = 0.0f;
      }
    }
  }

  private void Update()
  {
    if (!this.MyRenew)
      return;
        // _Renew clears the flag before its first yield, so each request starts only one
        // coroutine.
        base.StartCoroutine(this._Renew());
  }
}

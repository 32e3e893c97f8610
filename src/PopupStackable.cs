using UnityEngine;
using System.Collections.Generic;

#region Classes
/// <summary>
/// ポップアップスタックカウンタFImplement Controller
/// </summary>
public abstract class PopupStackable : PopupBase {
  /// <summary>
  /// ポップアップスタックカウンタFImplement Controller
  /// </summary>
  private class Controller : MonoBehaviour {

    #region Variables
    /// <summary>
    /// Created on demand and held only weakly. Unity reports a destroyed controller as null, so the
    /// next access builds a new one.
    /// </summary>
    public static Controller instance {
      get {
        Controller temp = m_Instance.Target as Controller;
        if (temp == null) {
          GameObject gameObj = new GameObject("PopupStackable.Controller");
          temp = gameObj.AddComponent<Controller>();
          m_Instance.Target = temp;
        }
        return temp;
      }
    }
    [System.NonSerialized]
    static System.WeakReference   m_Instance = new System.WeakReference(null);
    [System.NonSerialized]
    List<System.WeakReference>    m_WeakStack = new List<System.WeakReference>();
    /// <summary>
    /// Returns a fresh list ordered oldest first, so the last entry is the front popup. Collected
    /// or destroyed popups are skipped. Callers edit the copy and assign it back through the
    /// setter.
    /// </summary>
    public List<PopupStackable> stack {
      get {
        List<PopupStackable>    result = new List<PopupStackable>();
        foreach (var node in m_WeakStack) {
          PopupStackable  temp = node.Target as PopupStackable;
          if (temp != null) {
            result.Add(temp);
          }
        }
        return result;
      }
      set {
        m_WeakStack.Clear();
        foreach (var node in value) {
          m_WeakStack.Add(new System.WeakReference(node));
        }
      }
    }
    #endregion // Variables
    #region Functions
    /// <summary>
    /// Delayed close処理Which is waiting for
    /// </summary>
    public void processDelayClose() {
      // Walks down from the front while popups are waiting on delayClose. With [A, B*, C*]
      // (starred = waiting) index ends at 1, and B and everything at or above its depth close. If
      // the front popup is not waiting, nothing closes.
      var   currentStack = stack;
      int   index = currentStack.Count;
      while (0 < index) {
        if (!currentStack[--index].m_delayClose) {
          ++index; break;
        }
      }
      if (index < currentStack.Count) {
        closeStack(currentStack[index]);
      }
    }
    #endregion // Functions
    #region MonoBehaviour functions
    void Update() {
      // Pending closes wait until the wait icon stops moving.
      if (WaitIcon.IsMoving()) { return; }
      processDelayClose();
    }
    #endregion // MonoBehaviour functions

  }
  #endregion // Classes

  #region Variables
  /// <summary>
  /// Set only by delayClose. While set, processDelayClose may close this popup once every popup
  /// above it is also waiting.
  /// </summary>
  bool        m_delayClose = false;
  [System.NonSerialized]
  static System.WeakReference m_Fence = new System.WeakReference(null);
  #endregion // Variables
  #region Properties
  /// <summary>
  /// Panel depth of this popup, or 0 without a UIPanel.
  /// </summary>
  public int stackIndex {
    get {
      UIPanel     panel = GetComponent<UIPanel>();
      if (panel == null) { return 0; }
      return panel.depth;
    }
  }
  #endregion // Properties
  #region Functions
  /// <summary>
  /// Largest panel depth of node and its descendants
  /// </summary>
  /// <param name='node'>
  /// Node.
  /// </param>
  /// <param name='depthMax'>
  /// Current largest depth.
  /// </param>
  static int scanPanelDepthMax(Transform node, int depthMax) {
    UIPanel     panel = node.GetComponent<UIPanel>();
    if (panel != null && depthMax < panel.depth) {
      depthMax = panel.depth;
    }
    foreach (Transform child in node) {
      depthMax = scanPanelDepthMax(child, depthMax);
    }
    return depthMax;
  }
  /// <summary>
  /// Smallest panel depth of the descendants of node
  /// </summary>
  /// <param name='node'>
  /// Node.
  /// </param>
  /// <param name='depthMin'>
  /// Current smallest depth.
  /// </param>
  static int scanPanelDepthMin(Transform node, int depthMin) {
    // Unlike scanPanelDepthMax, node's own panel is not counted. Returns depthMin unchanged when
    // no descendant has a panel.
    foreach (Transform child in node) {
      UIPanel     panel = child.GetComponent<UIPanel>();
      if (panel != null && panel.depth < depthMin) {
        depthMin = panel.depth;
      }
      depthMin = scanPanelDepthMin(child, depthMin);
    }
    return depthMin;
  }
  /// <summary>
  /// Shift panel depth of the descendants of node
  /// </summary>
  /// <param name='node'>
  /// Node.
  /// </param>
  /// <param name='depthOffset'>
  /// Depth offset.
  /// </param>
  static void addPanelDepth(Transform node, int depthOffset) {
    // node's own panel is left as it is; only descendants are shifted.
    foreach (Transform child in node) {
      UIPanel     panel = child.GetComponent<UIPanel>();
      if (panel != null) {
        panel.depth += depthOffset;
      }
      addPanelDepth(child, depthOffset);
    }
  }
  /// <summary>
  /// Is the panel depth largest?
  /// </summary>
  public bool isMostStackIndex() {
    var         currentStack = Controller.instance.stack;
    int         mostIndex = 0;
    foreach (var node in currentStack) {
      mostIndex = Mathf.Max(node.stackIndex, mostIndex);
    }
    // Ties count as front. With an empty stack, any depth of 0 or more is front.
    return stackIndex >= mostIndex;
  }
  /// <summary>
  /// Panel depth close display 以下処理
  /// </summary>
  /// <param name="index">
  /// A index.
  /// </param>
  public static void closeStack(int index = 0) {
    // Iterates a copy, so close() removing entries from the controller stack does not disturb the
    // loop. Popups without a UIPanel always close.
    var         currentStack = Controller.instance.stack;
    // Close stack processing
    foreach (var node in currentStack) {
      UIPanel     panel = node.GetComponent<UIPanel>();
      if (panel == null || index <= panel.depth) {
        node.close();
      }
    }
  }
  /// <summary>
  /// If processing has been closed node 以下Close stack処理
  /// </summary>
  /// <param name='node'>
  /// Node.
  /// </param>
  public static void  closeStack(PopupStackable node) {
    closeStack(node.stackIndex);
  }
  /// <summary>
  /// Delay the close.
  /// </summary>
  /// <remarks>
  /// If processing has been closed node 以下Close stack処理はPending.
  /// </remarks>
  public void delayClose() {
    m_delayClose = true;
  }
  #endregion // Functions
  #region PopupBase functions
  protected override void init() {
    base.init();
    //* Panel depth recalculation処理
    var         currentStack = Controller.instance.stack;
    int         maxDepth = 0;
    // Panel depth calculated
    foreach (var node in currentStack) {
      maxDepth = scanPanelDepthMax(node.transform, maxDepth);
    }
    UIPanel     panel = gameObject.GetComponent<UIPanel>();
    if (panel == null) { panel = gameObject.AddComponent<UIPanel>(); }
    // This popup is not in the stack yet, so it lands one above every existing panel. The first
    // popup gets depth 1.
    panel.depth = ++maxDepth;
    // Panel depth adjustment
    addPanelDepth(transform, ++maxDepth - scanPanelDepthMin(transform, int.MaxValue));
    PopupFence  fence = m_Fence.Target as PopupFence;
    if (fence == null) {
      fence = PopupFence.create().setAlpha(0.5f);
      m_Fence.Target = fence;
    }
    //* regist to focus list
    fence.setParent(transform);
    currentStack.Add(this);
    Controller.instance.stack = currentStack;
  }
  /// <summary>
  /// Close.
  /// </summary>
  public override void close() {
    if (!isClosed) {
      List<PopupStackable>  currentStack = Controller.instance.stack;
      // Focus
      if (1 < currentStack.Count && currentStack[currentStack.Count - 1] == this) {
        // Close the front one, Change focus.
        PopupFence  fence = m_Fence.Target as PopupFence;
        if (fence != null) {
          fence.setParent(currentStack[currentStack.Count - 2].transform);
        }
      }
      else
      if (0 < currentStack.Count && currentStack[currentStack.Count - 1] != this) {
        // If we closed the middle of the stack, Change fence position to above.
        PopupFence  fence = m_Fence.Target as PopupFence;
        if (fence != null) {
          fence.setParent(currentStack[currentStack.Count - 1].transform);
        }
      }
      else {
        // Delete fence
        m_Fence.Target = null;
      }
      //* remove from focus list
      currentStack.Remove(this);
      // The stack is written back before base.close and the delayed closes, so neither still sees
      // this popup.
      Controller.instance.stack = currentStack;
      base.close();
      // Removing this popup may leave a run of waiting popups at the front; those close now
      // instead of on the next Update.
      Controller.instance.processDelayClose();
    }
  }
  /// <summary>
  /// Appear.
  /// </summary>
  /// <param name='finished'>
  /// Finished.
  /// </param>
  public override void appear(System.Action finished = null) {
    base.appear(finished);
    List<PopupStackable>          currentStack = Controller.instance.stack;
    // If popup was first one, fence also fade sequence
    if (currentStack.Count == 1) {
      // Only the first popup fades the fence in from alpha 0; later popups find it already shown.
      PopupFence    fence = m_Fence.Target as PopupFence;
      if (fence != null) { fence.setAlpha(0f).appear(null); }
    };
  }
  #endregion // PopupBase functions
}

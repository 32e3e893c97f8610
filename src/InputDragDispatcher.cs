/*
 * Sits in front of a UIInput inside a scrollable area and decides, per touch, whether the gesture
 * edits the text or scrolls the view. A press starts undecided: holding longer than m_DragDuration
 * hands it to the input, dragging farther than m_DragDistance first makes it a scroll, and a
 * release before either counts as a tap on the input. Events are relayed with SendMessage, and
 * after key input or text changes the view shifts to keep the caret visible.
 */
using UnityEngine;

public class InputDragDispatcher : MonoBehaviour
{
  [SerializeField]
  private UIInput m_Input = null;

  [SerializeField]
  private UIDragScrollView m_DragScrollView = null;

  [SerializeField]
  private float m_DragDuration = 0.0f;

  [SerializeField]
  private float m_DragDistance = 0.0f;

  [System.NonSerialized]
  private bool		m_Selected = false;

  [System.NonSerialized]
  private bool		m_Pressed = false;

  [System.NonSerialized]
  private bool		m_StateDecision = false;

  [System.NonSerialized]
  private bool		m_InputActive = false;

  [System.NonSerialized]
  private Vector2	m_DragAcc = new Vector2(0.0f, 0.0f);

  [System.NonSerialized]
  private float		m_PressTime = 0.0f;

  private void OnSelect(bool selected)
  {
    m_Selected = selected;
    if (!selected && m_Input != null) {
      m_Input.SendMessage("OnSelect", false);
    }
  }

  private void OnPress(bool pressed)
  {
    m_Pressed = pressed;
    if (pressed) {
      m_StateDecision = false;
      m_InputActive = false;
      m_PressTime = Time.realtimeSinceStartup;
      m_DragAcc = new Vector2(0.0f, 0.0f);
    } else {
      // A decided gesture forwards the release only if the input took it; a scroll sends the input
      // nothing.
      if (m_StateDecision) {
	if (m_InputActive && m_Input != null) {
	  m_Input.SendMessage("OnPress", false);
	}
      } else {
        // Quick tap: replay press, select if needed and release on the input so it gains focus.
        if (m_Input != null) {
          m_Input.SendMessage( "OnPress", true );
          if (!m_Input.isSelected) {
            m_Input.SendMessage( "OnSelect", true );
          }
          
          m_Input.SendMessage( "OnPress", false );
        }
      }
    }

    if (m_DragScrollView != null) {
      m_DragScrollView.SendMessage("OnPress", pressed);
    }
  }

  private void OnDrag(Vector2 delta)
  {
    if (m_Pressed) {
      if (m_StateDecision) {
        if (m_InputActive && m_Input != null) {
	  m_Input.SendMessage("OnDrag", delta);
	}
      } else {
        m_DragAcc += delta;
	// Uses total displacement: deltas (6,0) then (6,0) give magnitude 12, which beats a distance
	// of 10 and fixes the gesture as a scroll with m_InputActive left false.
	if (m_DragDistance < m_DragAcc.magnitude)
	  {
	    m_StateDecision = true;
	  }
      }
    }
    
    // The scroll view keeps getting drags while the gesture is undecided, so scrolling starts at
    // once.
    if (!m_StateDecision || !m_InputActive) {
      if (m_DragScrollView != null) {
        m_DragScrollView.SendMessage("OnDrag", delta);
      }
    }
  }
    
  private void Update()
  {
    if (m_Pressed && !m_StateDecision) {
      // Real time since startup, so the hold threshold ignores Time.timeScale.
      float duration = Time.realtimeSinceStartup - m_PressTime;
      if (m_DragDuration < duration) {
	m_StateDecision = true;
	m_InputActive = true;
	if (m_Input != null) {
	  m_Input.SendMessage("OnPress", true);
	  if (!m_Input.isSelected) {
	    m_Input.SendMessage("OnSelect", true);
	  }
	}
      }
    }
  }

  private void OnScroll(float delta)
  {
    if (m_DragScrollView != null) {
      m_DragScrollView.SendMessage("OnScroll", delta);
    }
  }

  private void OnKey(KeyCode key)
  {
    UpdateScroll();
  }

  public void onChange()
  {
    UpdateScroll();
  }
    
  private void UpdateScroll()
  {
    // Finds the caret by its child name; the bounds of its vertices are compared with the clip
    // region.
    UITexture caretTexture = null;
    UITexture[] list = m_Input.GetComponentsInChildren<UITexture>();
    foreach (UITexture texture in list)
    {
      if (texture.name == "Input Caret")
      {
        caretTexture = texture;
        break;
      }
    }
    if (caretTexture == null)
    {
      Debug.Log("Input Caret not found");
      return;
    }
    float xMax = float.MinValue;
    float xMin = float.MaxValue;
    float yMin = float.MaxValue;
    float yMax = float.MinValue;

    foreach (Vector3 v in caretTexture.geometry.verts)
    {
      if (xMax < v.x)
      {
        xMax = v.x;
      }
      if (v.x < xMin)
      {
        xMin = v.x;
      }
      if (yMax < v.y)
      {
        yMax = v.y;
      }
      if (v.y < yMin)
      {
        yMin = v.y;
      }
    }

    // Still float.MinValue means the loop saw no vertices.
    if (xMax == float.MinValue)
    {
      Debug.Log("Input Caret does not have verts");
      return;
    }

    if (m_DragScrollView == null)
    {
      Debug.Log("m_DragScrollView is null");
      return;
    }
    UIScrollView scrollView = m_DragScrollView.scrollView;
    if (scrollView == null)
    {
      Debug.Log("m_DragScrollView.scrollView is null");
      return;
    }
    UIPanel uiPanel = scrollView.GetComponent<UIPanel>();
    if (uiPanel == null)
    {
      Debug.Log("m_DragScrollView.scrollView does not have UIPanel Component");
      return;
    }

    // Bounds are offset plus width on x and offset minus height on y; with offset 0 and width 200
    // a caret whose xMax is 230 is moved by -30.
    float xPanelMax = uiPanel.clipOffset.x;
    float xPanelMin = xPanelMax + uiPanel.finalClipRegion.z;
    float yPanelMax = uiPanel.clipOffset.y;
    float yPanelMin = yPanelMax - uiPanel.finalClipRegion.w;

    if (xMax <= xPanelMax || xPanelMin <= xMax)
    {
      // 見えないので動かす
      if (xPanelMin <= xMax) {
        scrollView.MoveRelative(new Vector3(xPanelMin - xMax, 0.0f));
      }
      else {
	if (xMin < xPanelMax) {
	  scrollView.MoveRelative(new Vector3(xPanelMax - xMin, 0.0f));
	}
      }
    }
    
    if (yMin <= yPanelMax || yPanelMin <= yMin)
    {
      // 見えないので動かす
      if (yMin < yPanelMin) {
	// Moves by the amount the caret bottom falls below the lower bound: offset 0, height 100 and
	// yMin -120 move it by +20.
	scrollView.MoveRelative(new Vector3(0.0f, yPanelMin - yMin));
      }
      else {
	if (yPanelMax <= yMax) {
	  scrollView.MoveRelative(new Vector3(0.0f, yPanelMax - yMax));
	}
      }
    }
    scrollView.UpdateScrollbars( true );
  }
}

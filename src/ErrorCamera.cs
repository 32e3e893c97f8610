/*
 * Keeps one live ErrorCamera reachable through a static weak reference and exposes the transform
 * that error popups hang under.
 */
using System;
using UnityEngine;

public class ErrorCamera : MonoBehaviour
{
  [SerializeField]
  private Transform m_PopupRoot = null;

  [NonSerialized]
  static private WeakReference m_Instance = new WeakReference(null);

  static public ErrorCamera instance
  {
    get
    {
      return m_Instance.Target as ErrorCamera;
    }
  }

  public Transform popupRoot
  {
    get
    {
      return m_PopupRoot;
    }
  }

  private void Awake()
  {
    // A later instance destroys its own GameObject so the first stays registered.
    if (instance != null) {
      UnityEngine.Object.Destroy(this.gameObject);
      return;
    }
    m_Instance.Target = this;
  }
}

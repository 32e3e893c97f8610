/*
 * Moves this object under the common UI root and back; Move must run before ComeBack.
 */
using UnityEngine;

public class LoaderManager : MonoBehaviour
{
  private Transform MyParent;

  public void Move()
  {
    this.MyParent = base.transform.parent;
    base.transform.parent = CommonUIRoot.Instance.transform;
  }

  public void ComeBack()
  {
    base.transform.parent = this.MyParent;
  }
}

/*
 * Gives each menu manager type T one static instance. GetInstance creates it from a Resources
 * prefab only when none exists and a path is given. Awake registers the first object to wake and
 * destroys later duplicates. OnDestroy clears the slot only when the destroyed object is the
 * registered one.
 */
using System;
using UnityEngine;

public abstract class MenuBaseManagerSingleton<T> : MenuManagerBase where T : MenuManagerBase
{
  private static T _instance;

  public static T hasInstance
  {
    get
    {
      return MenuBaseManagerSingleton<T>._instance;
    }
  }

  public static T GetInstance(string path = "")
  {
    // An empty path never creates anything; it only returns the current instance, which may be
    // null.
    if (MenuBaseManagerSingleton<T>._instance == null && !string.IsNullOrEmpty(path))
    {
      GameObject gameObject = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(path));
      if (gameObject == null)
        return default(T);
      T component = gameObject.GetComponent<T>();
      if (component == null)
        return default(T);
      MenuBaseManagerSingleton<T>._instance = component;
    }
    return MenuBaseManagerSingleton<T>._instance;
  }

  protected virtual void Awake()
  {
    if (MenuBaseManagerSingleton<T>._instance != null)
    {
      // The registered object keeps itself; only a different object is destroyed.
      if (!(MenuBaseManagerSingleton<T>._instance != this))
        return;
      UnityEngine.Object.Destroy(this.gameObject);
    }
    else
    {
      MenuBaseManagerSingleton<T>._instance = this.gameObject.GetComponent<T>();
      base.Awake();
    }
  }

  protected virtual void _OnDestroy()
  {
  }

  private void OnDestroy()
  {
            Debug.Log("Singleton OnDestory: " + this.gameObject.name);
    this._OnDestroy();
    // Clearing only on a match keeps a destroyed duplicate from removing the real instance.
    if (MenuBaseManagerSingleton<T>._instance == this)
      MenuBaseManagerSingleton<T>._instance = default(T);
  }
}

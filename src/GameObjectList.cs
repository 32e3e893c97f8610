using UnityEngine;

/// <summary>
/// Objects of an asset bundle's root, in the order the loaders read them (ListData[0], [1], ...).
/// </summary>
public class GameObjectList : MonoBehaviour {

    public GameObject[] ListData;

}

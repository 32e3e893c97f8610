using UnityEngine;

public class LoadMaps_Script : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Adds a fresh TileMap even if the object already has one.
        this.gameObject.AddComponent<TileMap>();
    }
}

/*
 * Unity component that only holds an array of sprites.
 */
using UnityEngine;

public class SpriteList : MonoBehaviour {

    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public Sprite[] ListData;


}

using UnityEngine;


/// <summary>
/// Runs in edit mode but does nothing per frame yet.
/// </summary>
[ExecuteInEditMode]
public class ApplicationVersion : MonoBehaviour 
{
	[SerializeField]
	UILabel labelVersion;

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * A Unity component whose Start and Update hooks do nothing.
 */
using UnityEngine;
using CalreTo.LordeNo;

public class TowerSelectPartyMenu : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

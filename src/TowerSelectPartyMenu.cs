using UnityEngine;
using CalreTo.LordeNo;
using CalreTo.Charabook;
using CalreTo.Quest;

/// <summary>
/// Party selection menu for tower mode; Start and Update are empty.
/// </summary>
public class TowerSelectPartyMenu : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

using UnityEngine;

public class MenuManager : MonoBehaviour {

	private BattleManager_Script battleManager_Script;
	// Use this for initialization
	void Start () {
		battleManager_Script = GameObject.FindWithTag("BattleManager").GetComponent<BattleManager_Script>();;
	}

	// Update is called once per frame
	void Update () {
		// Only the object named LayerRangeMenu scales. It is resized every frame, so it follows
		// screen size changes.
		if(gameObject.name == "LayerRangeMenu"){
			transform.localScale = new Vector3(Screen.width * battleManager_Script.scaleCal(), Screen.height * battleManager_Script.scaleCal()	, 1.0f);
		}
	}
}

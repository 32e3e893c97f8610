/*
 * Debug button that swaps the previewed unit and skill effect under PanelObj. On release it
 * destroys the panel's children, instantiates the prefabs for UnitID and SkillID, hands them to
 * DebugSkillPlay and sets Reset. Update then waits 10 frames and retries
 * SkillAnimeCamera.ResetUnit each frame until it finds the new clone.
 */
using UnityEngine;

public class DebugSkillView : MonoBehaviour {
	public DebugSkillPlay Play;
	public GameObject PanelObj;
	public SkillAnimeCamera Camera;
	public int UnitID;
	public int SkillID;

	private bool Reset;
	private int Count;
	// Update is called once per frame
	void Update () {
		if( Reset ){
			Count++;
			if( Count >= 10){
				if( Camera.ResetUnit( UnitID ) ){
					Reset = false;
					Debug.Log("Set");
					Count = 0;
				}
			}
		}
	}

	void OnPress(bool pressed){
		if( !pressed ){
			for( int i=0; i<PanelObj.transform.childCount; i++){
				Destroy(PanelObj.transform.GetChild(i).gameObject);
			}
			// The paths take the IDs zero-padded to four digits, so UnitID 12 loads Unit0012.
			GameObject u = Resources.Load( "OnRom/BattleData/LocalUnit/Unit" + UnitID.ToString("0000") ) as GameObject;
			GameObject s = Resources.Load( "OnRom/BattleData/SkillEffect/efc_skill" + SkillID.ToString("0000") ) as GameObject;
			u = Instantiate( u );
			u.transform.parent = PanelObj.transform;
			u.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			u.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
			u.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			u.SetActive(true);
			s = Instantiate( s );
			s.transform.parent = PanelObj.transform;
			s.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			s.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
			s.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			s.SetActive(false);

			Play.Anim = u.GetComponent<UnitBaseAnim>();
			Play.SkillObj = s;
			Reset = true;
		}
	}
}

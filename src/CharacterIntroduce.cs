/*
 * Shows a swipeable list of character pages, one per entry in a JSON file of characters. Update
 * first requests the file, waits in LOADING, then builds the pages once and keeps the page
 * indicator in step with the centered node. In the Maintenance scene the file is downloaded
 * directly with WWW; elsewhere it is requested through dataContainer.Con. Both paths set MyState
 * to SET even on failure, and Set hides the error objects when no data arrived. Arrow buttons and
 * the timer both page through NodeListBase.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// JSON shape of the file; only the first element of the top-level list is used.
/// </summary>
public class FirstDownloadContainer
{
	public _Character[] Character;
	public class _Character
	{
		public int ID;
		public string Name;
	}
}

public class CharacterIntroduce : MonoBehaviour
{
	enum STATE
	{
		INIT = 0,
		LOADING,
		SET,
		WAIT,
	}
	// Prefab
	[SerializeField] CharacterIntroduceUnitPage MyUnitPageNode;
	[SerializeField] NodeListBase MyNodeListBase;
	[SerializeField] PageManager MyPageManager;
	[SerializeField] TimeFunctionCall MyTimeFunctionCall;
	[SerializeField] GameObject[] MyErrorHideObjects;
	// Member
	FirstDownloadContainer MyFirstDownloadContainer;
	STATE MyState;
	
	/// <summary>
	/// Restarting the timer here means the automatic page turn waits a full interval after each
	/// manual turn.
	/// </summary>
	public void Next() {
		MyNodeListBase.Next( true );
		MyTimeFunctionCall.Init( true );
	}
	
	public void Prev() {
		MyNodeListBase.Prev( true );
		MyTimeFunctionCall.Init( true );
	}

	// コール
	public void PressCall_Click( string code ) {
		switch( code ) {
		case "LeftArrowButton": {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Prev();
			break;
		}
		case "RightArrowButton": {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Next();
			break;
		}
		}
	}
	
	/// <summary>
	/// Gives up only after 10 seconds with no change in progress. For example, if progress stalls
	/// at 0.4 from 3.0 s to 13.0 s, the loop exits at 13.0 s without the data.
	/// </summary>
	IEnumerator _Maintenance() {
		string url = dataContainer.layoutUrl + "Tutorial/FirstDownload.txt";
		Debug.Log( url );
		using( WWW www = new WWW( url ) ) {
			float exitTime = Time.realtimeSinceStartup + 10;
			float progress = 0;
			do {
				if( progress != www.progress ) {
					progress = www.progress;
					exitTime = Time.realtimeSinceStartup + 10;
					Debug.Log( string.Format( "MENTENANCE : {0}%", progress ) );
				}
				yield return null;
			}while( ! www.isDone && Time.realtimeSinceStartup < exitTime );		
			// On timeout or error the container stays null, and the SET state then hides the error
			// objects.
			if( www.isDone && string.IsNullOrEmpty( www.error ) ) {
				MyFirstDownloadContainer = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<FirstDownloadContainer>>( www.text ).First();
			}
			MyState = STATE.SET;
		}
	}

	void GetLayoutXml() {
		// In the Maintenance scene the file is fetched straight from layoutUrl instead of through
		// the server request.
		if(SceneManager.GetActiveScene().name == "Maintenance") {
			StartCoroutine( "_Maintenance" );
		}
		else {
			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml(
				"Tutorial/FirstDownload.txt",
				delegate (CalreTo.LordeNo.GetLayoutXmlResponse res) 
				{
					dataContainer.Cm.finish();
					if ( res.Rescode == 0 ) {
						// First() throws if the parsed list is empty.
						MyFirstDownloadContainer = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<FirstDownloadContainer>>( res.XmlData ).First();
					}
					MyState = STATE.SET;
				},
				PopupError.GetHandler( () => GetLayoutXml() )
				)
			);
		}
	}
	/// <summary>
	/// Reset clears the old nodes first, so calling Set again does not duplicate pages.
	/// </summary>
	void Set() {
		MyNodeListBase.Reset();
		if( MyFirstDownloadContainer != null ) {
			foreach( var characters in MyFirstDownloadContainer.Character ) {
				CharacterIntroduceUnitPage unitPage = Instantiate<CharacterIntroduceUnitPage>(MyUnitPageNode);
				unitPage.gameObject.SetActive(true);
				unitPage.Set(characters.ID, characters.Name);
				MyNodeListBase.Add (unitPage.gameObject);
				// Each page starts one item width to the right before Renew lays out the list.
				unitPage.transform.localPosition = new Vector3(MyNodeListBase.hasUIWrapContent.itemSize, 0, 0);
			}
			MyNodeListBase.Renew ();
			// The page indicator gets one entry per character, matching the number of nodes added.
			MyPageManager.Create( MyFirstDownloadContainer.Character.Length );
			MyTimeFunctionCall.Init( true );
		}
		else {
			foreach( GameObject gameObject in MyErrorHideObjects ) {
				gameObject.SetActive( false );
			}
		}
	}

	void Awake() {
		// The template node is hidden; Set shows only the copies made from it.
		MyUnitPageNode.gameObject.SetActive( false );
	}

	void Start() {
		MyState = STATE.INIT;
	}
	
	void Update() {
		// Cm is pumped only when it exists, so this scene also runs when no connection was
		// created.
		if( dataContainer.Cm != null ) {
			dataContainer.Cm.update();
		}
		switch( MyState ) {
		case STATE.INIT: {
			GetLayoutXml();
			MyState = STATE.LOADING;
			break;
		}
		case STATE.LOADING: {
			break;
		}
		case STATE.SET: {
			Set();
			MyState = STATE.WAIT;
			break;
		}
		case STATE.WAIT: {
			// Every frame the page indicator follows the node nearest the center.
			MyPageManager.NowPage( MyNodeListBase.GetCenterIndex() );
			break;
		}
		}
	}
}

/*
 * Runs the friend-point draw menu, which offers a friend draw and a chance draw, each as a single
 * or a tenfold pull. Initialize looks up the group for the start draw id and fetches both draw
 * lists. It then chains three loads: layout XML, then atlas bundles, then the background.
 * IsInitializeEnd turns true only when the last of these finishes. Begin applies the sprites
 * recorded in m_SpriteAssets and shows the friend points. The button handlers open a confirmation
 * popup, and Gacha then sends the request, stores the results in dataContainer and moves to the
 * draw animation menu.
 */
using UnityEngine;
using System;
using LitJson;
using LitJson.CalreTo;
using Ionic.Zip;
using System.Collections.Generic;
using CalreTo;
using CalreTo.LordeNo;
using System.Xml;

public class LotoMenuFriend : MenuBaseSingleton<LotoMenuFriend>{
	/// <summary>
	/// Calling with -1 leaves any previously stored start id unchanged.
	/// </summary>
	public static new LotoMenuFriend GetInstance() { return GetInstance(-1); }
	/// <summary>
	/// A value other than -1 is kept for the next Initialize; for example, GetInstance(5) sets
	/// m_StartGachaId to 5, and a later GetInstance() keeps 5.
	/// </summary>
	public static LotoMenuFriend GetInstance( int gacha_id ) {
		LotoMenuFriend instance = MenuBaseSingleton<LotoMenuFriend>.GetInstance( "Prefabs/MyPage/Loto/FriendLotoMenu");
		if( gacha_id != -1){
			instance.m_StartGachaId = gacha_id;
		}
		return instance;
	}
	
	private int m_StartGachaId = -1; //ガチャメニューで表示するガチャID
	/// <summary>
	/// Stays -1 when no LotoData matches the start id, and Begin then activates the button named
	/// "Normal-1".
	/// </summary>
	private int m_Group = -1; //ガチャのグループ
	
	/// <summary>
	/// Sprite assignments built by DefaultAtlasSetting or DecompressXmlVer_0_1; null until the
	/// first LoadXml callback, and read by LoadAtlasListUp and SetAtlas.
	/// </summary>
	private List<SpriteAsset>	            m_SpriteAssets;
	/// <summary>
	/// Holds only the atlases loaded here, keyed by bundle path; atlases that LotoMenu already
	/// holds are never added.
	/// </summary>
	private Dictionary<string , UIAtlas>    m_Atlas;
	private Dictionary<string, OnClickCallAction> m_Clicks;
	/// <summary>
	/// Looked up by the same names that SpriteAsset.m_ObjectName holds.
	/// </summary>
	private Dictionary<string, UISprite>	m_Sprites;
	
	[SerializeField] UILabel	m_FP;
	[SerializeField] UILabel	m_Info;
	[SerializeField] UITexture  m_BG;
	
	//ウィンドウに持ちこしたい情報
	private GachaListContainer m_LowGachaList;
	/// <summary>
	/// The CHANCE-type list, while m_LowGachaList holds the FRIEND-type list; the click handlers
	/// pick between them.
	/// </summary>
	private GachaListContainer m_HighGachaList;
	
	protected override void Awake(){
		base.Awake();
		
		// The indexers below require the prefab to contain all four buttons.
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		
		// The handlers read the fields at click time, so they use the lists set by the latest
		// Initialize.
		m_Clicks["LowSummon10"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenGachaWindow( m_LowGachaList, 10);
		};
		
		m_Clicks["LowSummon1"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenGachaWindow( m_LowGachaList, 1);
		};
		
		m_Clicks["HighSummon10"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenGachaWindow( m_HighGachaList, 10 );
		};
		
		m_Clicks["HighSummon1"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenGachaWindow( m_HighGachaList, 1);
		};
		
		// The menu stays hidden until Begin.
		gameObject.SetActive(false);
	}
	
	//-------------------------------------------------
	//init
	//-------------------------------------------------
	public override void Initialize(){
		
		// Cleared so that lists from an earlier run cannot pass the null check below.
		m_LowGachaList = null;
		m_HighGachaList = null;
		
		LotoMenuDataContainers.LotoData data = dataContainer.LotoDatas.Find(x => x.id == m_StartGachaId);
		
		m_Group = -1;
		
		if( data != null ){
			m_Group = data.groupId;
		}
		
		// The out argument sets the field even when is_once is false, which is only logged; a null
		// list is handled below.
		bool is_once = LotoMenu.TryOnceLotoData( (int)GachaListContainer.GachaType.FRIEND, m_Group, out m_LowGachaList );
		if(!is_once){ //友情10ガチャ
			Debug.Log( "not once FriendLoto10" );
		}
		
		is_once = LotoMenu.TryOnceLotoData( (int)GachaListContainer.GachaType.CHANCE, m_Group, out m_HighGachaList);//チャンス10ガチャ
		if(!is_once){
			Debug.Log( "not once ChanceLoto10" );
		}
		
		// Reset before the load chain so that IsInitializeEnd reports false until the background
		// arrives, and keeps reporting false on the early-return path.
		m_IsBGLoaded = false;
		
		// Without both draw lists the load chain is skipped, and an error leads to the title.
		if( m_LowGachaList == null || m_HighGachaList == null ){
			PopupError.Open();
			return;
		}
		
		// Each step starts in the previous step's callback, because listing atlases needs the
		// m_SpriteAssets that the XML step sets.
		LoadXml( () => { //XMLロード
			LoadAtlasListUp ( () => { //アトラスのロード
				BGLoad( () => { //BG読み込み
					m_IsBGLoaded = true;
				});
			});
		});
	}
	
	//-------------------------------------------------
	private void LoadAtlasListUp( Action complete ){
		// Removes duplicates: the four default assets share one bundle path, so listup gets one
		// entry, or none if LotoMenu already holds that atlas.
		List<string> listup = new List<string>();
		for ( int ti = 0; ti < m_SpriteAssets.Count; ti++ ) {
			string atlas_name = m_SpriteAssets[ ti ].m_AtlasName;
			if ( listup.Contains( atlas_name ) ) continue;
			if ( LotoMenu.GetInstance().GetLotoAtlas( atlas_name ) != null ) continue; //LotoMenuで持たせているアトラスは読み込まない
			listup.Add( atlas_name );
		}
		
		//共通アトラス用のアトラスをセットしていく
		m_Atlas = new Dictionary<string, UIAtlas>();
		LoadAtlas( listup, complete );
	}
	
	//-------------------------------------------------
	private void LoadAtlas( List<string> atlas_names, Action complete ) {
		// Ends the recursion, and an empty list completes at once.
		if ( atlas_names == null || atlas_names.Count == 0 ) {
			if ( complete != null ) complete();
			return;
		}
		
		// No matching Stop here; BGLoad's callback, which runs later in the chain, calls
		// WaitIcon.Stop.
		WaitIcon.Go( 0 );
		string path = atlas_names[ 0 ];
		// Bundles load one at a time, because the next load starts only inside this callback.
		AssetBundleLoadAuto.GetInstance( null ).LoadStartDefaultRetry( path, ( asset ) => { 
			GameObject lotoFrame = ( GameObject )asset; 
			UIAtlas lotoAtlas    = lotoFrame.GetComponent<UIAtlas>();
			// Bundles without a UIAtlas component are skipped, and a repeated path keeps its first
			// atlas.
			if( lotoAtlas != null && !m_Atlas.ContainsKey( path ) ) m_Atlas.Add( path, lotoAtlas );
			// Consumes the caller's list in place until it is empty.
			atlas_names.RemoveAt( 0 );
			LoadAtlas( atlas_names, complete );
		}, false, true );
	}
	
	//-------------------------------------------------
	private void BGLoad( Action complete){
		WaitIcon.Go(0);
		// The background always comes from the friend draw list.
		string path = m_LowGachaList.bg_path;
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry( path, ( asset ) => {
			WaitIcon.Stop();
			GameObject lotoBG = ( GameObject )asset;
			UITexture tex = lotoBG.GetComponent<UITexture>();
			if( tex != null ){
				// Only the texture is copied onto this menu's own UITexture; without one, the
				// background stays as it was but the chain still completes.
				m_BG.mainTexture = tex.mainTexture;
				m_BG.SetDirty();
			}
			if ( complete != null ) complete();
		}, false, true );
	}
	
	
	private bool m_IsBGLoaded;
	public override bool IsInitializeEnd(){
		return m_IsBGLoaded;
	}
	
	public override void Begin(){
		gameObject.SetActive(true);
		
		LotoMenu instance = LotoMenu.GetInstance();
		
		// For example, group 3 activates the button named "Normal3".
		instance.GetTopParts().SetActiveButton("Normal" + m_Group); //ガチャボタンアクティブ化
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		
		//ステータスバーの設定
		MenuStatusBar.GetInstance().SetPointBarShop( () => { MyPageTransControl.Instance.Trans("ShopMenu", null); } );
		
		SetAtlas();
		
		// LotoMenu's stored value, which Gacha refreshes after each draw.
		m_FP.text = instance.m_FriendPoint.ToString();
		m_Info.text = m_LowGachaList.info;
		
		bool t_IsTutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
		if( !t_IsTutorial ){
			//ガチャチュートリアル
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}
	}
	
	private void SetAtlas() {
		for ( int ti = 0; ti < m_SpriteAssets.Count; ti++ ) {
			SpriteAsset asset = m_SpriteAssets[ ti ];
			
			//探す
			UISprite sprite;
			// Assets naming objects that the prefab lacks are skipped.
			if( !m_Sprites.TryGetValue( asset.m_ObjectName, out sprite ) ) continue;
			
			//探す
			UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas( asset.m_AtlasName );
			// LotoMenu's atlases take precedence, then atlases loaded into m_Atlas; if neither has
			// the name, the sprite is left untouched.
			if( atlas == null && !m_Atlas.TryGetValue( asset.m_AtlasName, out atlas ) ) continue;
			
			
			//当てはめる
			sprite.atlas = atlas;
			// An empty sprite name keeps the current sprite, but the atlas is still replaced and
			// the size is reset.
			if ( !string.IsNullOrEmpty( asset.m_SpriteName ) ) sprite.spriteName = asset.m_SpriteName;
			sprite.MakePixelPerfect();
		}
	}
	
	public override void End(){
		// Hides the shared top parts that Begin activated.
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public override bool Prev(){
		// Returning false refuses the back navigation.
		if( LotoMenu.GetInstance().IsOpenAlretMessageWindow() ) return false; //マーケットメッセージウィンドウが開かれている間はおやすみ
		
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		MyPageTransControl.Instance.Back();
		return true;
	}
	
	//確認ウィンドウの出現
	private void OpenGachaWindow(GachaListContainer gacha_list, int amount){
		// The cost is the unit value times the amount; for example, a value of 200 with 10 pulls
		// shows 2000FP.
		int juel = gacha_list.value * amount;
		string name = gacha_list.name;
		
		new PopupMessage.Builder()
		.setTitle("召喚確認")
		.setText( "[ff0000]" + name + "[000000]をしますか？\n[ff0000]" + juel + "FP[000000]必要" )
		.addButton ( PopupButton.typeNo , null )
		.addButton ( PopupButton.typeYes , ( PopupMessage t ) => {
			t.close();
			Gacha( gacha_list, amount); //ガチャ実行
		})
		.open();
	}
	
	//ガチャ実行
	private void Gacha( GachaListContainer container, int amount){
		Action retry = null;
		
		retry = ()=>{
			WaitIcon.Go(0.8f);
			// Runs when the server answers.
			Action<RunGachaResponse> runGachaResponse = (runGachaRes) => {
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// Stored for the animation menu.
				dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
				
				// The server's new juel and money go into GachaNewJuel and GachaNewMoney, while
				// UserBase is put back to its pre-draw values.
				int old_juel = dataContainer.UserBase.juel;
				int old_money = dataContainer.UserBase.money;
				
				dataContainer.SetUserBase( runGachaRes.UserBase[0] );
				
				dataContainer.GachaNewJuel  = dataContainer.UserBase.juel;
				dataContainer.GachaNewMoney = dataContainer.UserBase.money;
				
				dataContainer.UserBase.juel = old_juel;
				dataContainer.UserBase.money = old_money;
				dataContainer.IsReloadUserCardList = true;
				
				//友情ポイント
				LotoMenu.GetInstance().m_FriendPoint = runGachaRes.FriendPoint;
				m_FP.text = runGachaRes.FriendPoint.ToString();
				
				dataContainer.AdjustGachaAwake();
				
				AssetBundleLoader ldr = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
				AssetBundleLoader ldrBundle = GameObject.Instantiate<AssetBundleLoader>(ldr);
				// One image URL per result card, preloaded before the transition.
				string[] _m = new string[dataContainer.GachaResultList.Length];
				for (int t_num = 0;t_num < dataContainer.GachaResultList.Length; t_num++) 
				{
					_m[t_num] = Global.GetMImageUrl(dataContainer.GachaResultList[t_num].cardno, 0);
				}
				
				ldrBundle.LoadAssetBundles(_m, 0, true);
				
				Action _return = () => {
					MyPageTransControl.Instance.Back();
				};
				
				// Reopens the confirmation with the same list and amount, so repeating a draw goes
				// through the cost check again.
				Action _retry = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					OpenGachaWindow( container, amount );
				};
				
				Action _change = () => {
					FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
					FadeManager.Instance.Wait(false);
					
					// FRIEND maps to Noraml and CHANCE to Chance; any other type stays Noraml.
					LotoMenuResultList.ResultType loto10 = LotoMenuResultList.ResultType.Noraml;
					if(container.gacha_type == (int)GachaListContainer.GachaType.FRIEND) loto10 = LotoMenuResultList.ResultType.Noraml;
					else if(container.gacha_type == (int)GachaListContainer.GachaType.CHANCE) loto10 = LotoMenuResultList.ResultType.Chance;
					
					MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO( _return, loto10, LotoAnimMenu.LOTO_STONE.Normal, dataContainer.GetRarest(dataContainer.GachaResultList), _retry ) );
				};
				
				// The transition is handed to LotoMenu.GetMyPage as its callback instead of
				// running here.
				LotoMenu.GetInstance().GetMyPage(_change);
			};
			
			MyPageConnectAPI.RunGacha.Request(container.gacha_id, amount, 0, runGachaResponse);
		};
		
		retry();
	}
	
	private void LoadXml( Action complete ){
		// Declared before assignment so that the error handler below can receive getXml itself and
		// resend the request.
		Action getXml = null;
		
		getXml = ()=>{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml(
					"Loto/LotoMenuFriend.xml",
					( getLayoutXmlRes ) => {
						// A result code of 0 parses the XML, and any other code falls back to the
						// defaults; complete runs in both cases.
						if(getLayoutXmlRes.Rescode == 0){
							DecompressXmlVer_0_1(getLayoutXmlRes.XmlData);
						} else {
							DefaultAtlasSetting();
						}
						if ( complete != null ) complete();
					},
					PopupError.GetHandler( getXml),
					()=>{},
					WaitIcon.Progress
				)
			);
		};
		
		getXml();
	}
	
	//-------------------------------------------------
	//レイアウトデフォルト
	//-------------------------------------------------
	private void DefaultAtlasSetting () {
		// The fallback layout: four buttons, all in one bundle, each with its own sprite.
		m_SpriteAssets = new List<SpriteAsset>();
		m_SpriteAssets.Add(new SpriteAsset( "LowSummon1" , "LotoImage/Loto_Bundle_Common" , "tx_g_gacya_btn_01" ) );
		m_SpriteAssets.Add(new SpriteAsset( "LowSummon10" , "LotoImage/Loto_Bundle_Common" , "tx_g_gacya_btn_02" ) );
		m_SpriteAssets.Add(new SpriteAsset( "HighSummon1" , "LotoImage/Loto_Bundle_Common" , "tx_g_gacya_btn_chance01" ) );
		m_SpriteAssets.Add(new SpriteAsset( "HighSummon10" , "LotoImage/Loto_Bundle_Common" , "tx_g_gacya_btn_chance02" ) );
	}

	//-------------------------------------------------
	//レイアウトファイルの読み込み
	//-------------------------------------------------
	private void DecompressXmlVer_0_1 ( string xml_text ) {
		XmlDocument doc = new XmlDocument();
		// With no resolver, no external resources referenced by the document are fetched.
		doc.XmlResolver = null;
		doc.LoadXml ( xml_text );

		XmlElement layoutElement = doc.DocumentElement;
		XmlNodeList layoutList = layoutElement.GetElementsByTagName ( "Layout" );
		XmlNode targetNode = null;
		
		// A Layout whose gacha_id matches either list wins over a -1 Layout in any order. Among
		// matches the last one wins, and among -1 Layouts the first one wins.
		foreach ( XmlNode node in layoutList ) {
			// Layouts with no children or no gacha_id are skipped.
			if ( node.HasChildNodes == false ) continue;
			XmlNode idAttr = node.Attributes[ "gacha_id" ];
			if ( idAttr == null ) continue;
			
			int id = int.Parse( idAttr.Value );
			if ( id == -1 ) { //全て
				if ( targetNode == null ) targetNode = node;
			} else { //ガチャIDチェック
				if( m_LowGachaList.gacha_id == id || m_HighGachaList.gacha_id == id ){
					targetNode = node;
				}
			}
		}
		
		// With no matching Layout, the previous assets stay, or the defaults are used if there are
		// none.
		if ( targetNode == null ) {
			if ( m_SpriteAssets == null ) DefaultAtlasSetting();
			return;
		}
		
		//編集データ
		m_SpriteAssets = new List<SpriteAsset>();
		XmlNodeList nodeList = targetNode.SelectNodes( "Sprite" );
		foreach ( XmlNode node in nodeList ) {
			string go_name = node.Attributes[ "game_object" ].Value;
			// Entries for objects that the prefab lacks are dropped.
			if( !m_Sprites.ContainsKey( go_name ) ) continue;
			
			string atlas_name = node.Attributes[ "atlas" ].Value;
			if( atlas_name == null ) continue;
			if( atlas_name == string.Empty ){
				// An empty atlas name takes the name of LotoMenu's first atlas, which SetAtlas
				// then finds through GetLotoAtlas.
				atlas_name = LotoMenu.GetInstance().GetLotoAtlas(0).name;
			}
			
			string sprite_name = node.Attributes[ "sprite_name" ].Value;
			if( sprite_name == null ) continue;
			
			m_SpriteAssets.Add( new SpriteAsset( go_name, atlas_name, sprite_name ) );
		}
	}
	
	/// <summary>
	/// One sprite assignment: the target object, the atlas name or bundle path, and the sprite
	/// name, which may be empty to keep the current sprite.
	/// </summary>
	private class SpriteAsset{
		public string m_ObjectName;
		public string m_AtlasName;
		public string m_SpriteName;
		public SpriteAsset() : this(string.Empty,string.Empty,string.Empty) {}
		public SpriteAsset( string obj , string atlas , string sprite ) {
			m_ObjectName = obj;
			m_AtlasName = atlas;
			m_SpriteName = sprite;
		}
	}
}

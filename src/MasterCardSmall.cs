/*
 * Displays a small card. GetInstance loads the prefab and attaches it under a parent, and Set
 * fills the image, evolution marks, element frame, army icon and rarity stars from a card
 * container and stores the click action. The properties and SetClickEvent adjust depth, sorting
 * order, the possession and configured markers, and where clicks are sent. PressCall_Click runs
 * the stored action. Set hides the possession and configured markers, so isPossess and
 * hasConfigured must be set after it.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;

public class MasterCardSmall : MonoBehaviour
{
	/// <summary>
	/// Resources path of the prefab that GetInstance loads and clones.
	/// </summary>
	public const string MyPrefabPath = "Prefabs/MyPage/Common/MasterCardSmall";

	[SerializeField]
	private UIPanel			MyBackPanel;
	[SerializeField]
	private UIPanel			MyFrontPanel;
	[SerializeField]
	private LoaderManager			MyLoaderManager;
	[SerializeField]
	private AssetBundleLoadUITexture			MyUnitLoader;
	[SerializeField]
	private OnEventSendMessage		MyOnEventSendMessage;
	[SerializeField]
	private GameObject[]			MyEvoFrames;
	[SerializeField]
	private GameObject[]			MyEvo1Icons;
	[SerializeField]
	private GameObject[]			MyEvo2Icons;
	[SerializeField]
	private GameObject[]			MyEvo3Icons;
	[SerializeField]
	private GameObject[]			MyEvo4Icons;
	[SerializeField]
	private UISprite				MyElementFrame;
	[SerializeField]
	private UISprite				MyArmyIcon;
	[SerializeField]
	private Transform				MyStarTransform;
	[SerializeField]
	private GameObject[]			MyStarIcons;
	[SerializeField]
	private GameObject				MyPossessObject;
	[SerializeField]
	private GameObject				MyConfiguredObject;
	[SerializeField]
	private UILabel					MyConfiguredLabel;

	private MasterCardContainer		MyMasterCardContainer;
	private Action					MyAction;

	/// <summary>
	/// 生成
	/// </summary>
	static public MasterCardSmall GetInstance(Transform parent)
	{
		// The clone is reparented, then its local position is reset to zero and its local scale to
		// one, so it sits at the parent's origin at the parent's scale.
		var ins = Instantiate(Resources.Load<MasterCardSmall>(MyPrefabPath));
		ins.transform.parent = parent;
		ins.transform.localPosition = Vector3.zero;
		ins.transform.localScale = Vector3.one;
		return ins;
	}

	public int hasDepth { set {
		// Write-only; hands the widget depth for this card's hierarchy to
		// Global.UIWidgetDepth_Start.
		Global.UIWidgetDepth_Start(transform, value);
	}}

	//見た目用
	public int hasSortingOrder { set {
		// The back and front panels get the same sorting order.
		MyBackPanel.sortingOrder = value;
		MyFrontPanel.sortingOrder = value;
	}}

	/// <summary>
	/// 所持中？
	/// </summary>
	public bool isPossess { set {
		MyPossessObject.SetActive(value);
	}}

	/// <summary>
	/// セット中のラベル
	/// </summary>
	public string hasConfigured { set {
		// A null or empty string hides the configured marker; any other text shows it with that
		// text.
		MyConfiguredLabel.text = value;
		MyConfiguredObject.SetActive(!string.IsNullOrEmpty(value));
	}}

	public void Set(MasterCardContainer container, Action act = null)
	{
		MyMasterCardContainer = container;
		MyAction = act;

		// Loads the card image from the URL that Global builds from card_id.
		MyUnitLoader.Load(Global.GetSImageUrl(MyMasterCardContainer.card_id));

		// The click component is active only when an action was passed, so a card set up without
		// an action does not respond to clicks.
		MyOnEventSendMessage.hasActive = MyAction != null;

		// Every frame and every evolution icon is turned off first, so only the marks chosen below
		// remain from a previous Set.
		for(int i = 0; i < MyEvoFrames.Length; i++){
			MyEvoFrames[i].SetActive(false);
		}
		for(int i = 0; i < MyEvo1Icons.Length; i++){
			MyEvo1Icons[i].SetActive(false);
		}
		for(int i = 0; i < MyEvo2Icons.Length; i++){
			MyEvo2Icons[i].SetActive(false);
		}
		for(int i = 0; i < MyEvo3Icons.Length; i++){
			MyEvo3Icons[i].SetActive(false);
		}
		for(int i = 0; i < MyEvo4Icons.Length; i++){
			MyEvo4Icons[i].SetActive(false);
		}

		// evo_max selects which frame is shown, and evo_lv selects how many icons of that frame
		// are lit, counting from index 0. Values not listed here leave every frame and icon
		// hidden.
		switch(MyMasterCardContainer.evo_max){
			case 0:
			MyEvoFrames[0].SetActive(true);
			switch(MyMasterCardContainer.evo_lv){
				case 0:	//★1
				MyEvo1Icons[0].SetActive(true);
				break;

				// At evo_lv 1 the first frame is shown with no icon lit.
				case 1:	//★1→★2
				break;
			}
			break;

			case 1:	//☆
			MyEvoFrames[1].SetActive(true);
			switch(MyMasterCardContainer.evo_lv){
				case 0:	//☆0
				MyEvo2Icons[0].SetActive(true);
				break;

				case 1:	//☆1
				MyEvo2Icons[0].SetActive(true);
				MyEvo2Icons[1].SetActive(true);
				break;
			}
			break;

			case 2:	//◇
			MyEvoFrames[2].SetActive(true);
			switch(MyMasterCardContainer.evo_lv){
				case 0:	//◇0
				MyEvo3Icons[0].SetActive(true);
				break;

				case 1:	//◇1
				MyEvo3Icons[0].SetActive(true);
				MyEvo3Icons[1].SetActive(true);
				break;

				case 2:	//◇2
				MyEvo3Icons[0].SetActive(true);
				MyEvo3Icons[1].SetActive(true);
				MyEvo3Icons[2].SetActive(true);
				break;
			}
			break;

			case 3:	//◆
			MyEvoFrames[3].SetActive(true);
			switch(MyMasterCardContainer.evo_lv){
				case 0:	//◆0
				MyEvo4Icons[0].SetActive(true);
				break;

				case 1:	//◆1
				MyEvo4Icons[0].SetActive(true);
				MyEvo4Icons[1].SetActive(true);
				break;

				case 2:	//◆2
				MyEvo4Icons[0].SetActive(true);
				MyEvo4Icons[1].SetActive(true);
				MyEvo4Icons[2].SetActive(true);
				break;

				case 3:	//◆3
				MyEvo4Icons[0].SetActive(true);
				MyEvo4Icons[1].SetActive(true);
				MyEvo4Icons[2].SetActive(true);
				MyEvo4Icons[3].SetActive(true);
				break;
			}
			break;

			// evo_max 4 shares the other frames. An evo_lv of 3 or more uses the ☆ frame with the
			// level shifted down by 3, so evo_lv 4 lights two ☆ icons. A lower evo_lv uses the ◆
			// frame, so evo_lv 2 lights three ◆ icons.
			case 4:	//適当
			if(MyMasterCardContainer.evo_lv >= 3){	//☆に省略
				MyEvoFrames[1].SetActive(true);
				switch(MyMasterCardContainer.evo_lv){
					case 3:	//☆0
					MyEvo2Icons[0].SetActive(true);
					break;

					case 4:	//☆1
					MyEvo2Icons[0].SetActive(true);
					MyEvo2Icons[1].SetActive(true);
					break;
				}
			}else{	//◆に省略
				MyEvoFrames[3].SetActive(true);
				switch(MyMasterCardContainer.evo_lv){
					case 0:	//◆0
					MyEvo4Icons[0].SetActive(true);
					break;

					case 1:	//◆1
					MyEvo4Icons[0].SetActive(true);
					MyEvo4Icons[1].SetActive(true);
					break;

					case 2:	//◆2
					MyEvo4Icons[0].SetActive(true);
					MyEvo4Icons[1].SetActive(true);
					MyEvo4Icons[2].SetActive(true);
					break;
				}
			}
			break;
		}

		MyElementFrame.spriteName = MyPageData.GetElementIconName(MyMasterCardContainer.elementType);
		MyArmyIcon.spriteName = MyPageData.GetArmyIconName(MyMasterCardContainer.army_type);

		for(int i = 0; i < MyStarIcons.Length; i++){
			MyStarIcons[i].SetActive(false);
		}

		// Stars are cumulative: every icon from index 0 up to rarity is lit. For example, rarity 3
		// lights icons 0 to 3. Rarity 0 still lights one star, and a negative rarity lights none.
		if( 0 <= MyMasterCardContainer.rarity){
			//★0
			MyStarIcons[0].SetActive(true);
		}
		if(1 <= MyMasterCardContainer.rarity){
			//★1
			MyStarIcons[1].SetActive(true);
		}
		if(2 <= MyMasterCardContainer.rarity){
			//★2
			MyStarIcons[2].SetActive(true);
		}
		if(3 <= MyMasterCardContainer.rarity){
			//★3
			MyStarIcons[3].SetActive(true);
		}
		if(4 <= MyMasterCardContainer.rarity){
			//★4
			MyStarIcons[4].SetActive(true);
		}
		if(5 <= MyMasterCardContainer.rarity){
			//★5
			MyStarIcons[5].SetActive(true);
		}
		if(6 <= MyMasterCardContainer.rarity){
			//★6
			MyStarIcons[6].SetActive(true);
		}

		// Shifts the star row right by 12.5 for each step below 6. Rarity 3 gives x = 37.5 and
		// rarity 6 gives x = 0.
		MyStarTransform.localPosition = new Vector3(12.5f * (6 - MyMasterCardContainer.rarity), 0, 0);

		// Resets both markers so a reused card does not keep the state from its previous
		// container.
		MyPossessObject.SetActive(false);
		MyConfiguredObject.SetActive(false);
	}

	/// <summary>
	/// イベントを設定
	/// </summary>
	public void SetClickEvent(string name, GameObject receiver)
	{
		// The GameObject name doubles as the event name, which GetClickEventName reads back.
		MyOnEventSendMessage.gameObject.name = name;
		MyOnEventSendMessage.hasReceiver = receiver;
	}

	/// <summary>
	/// イベント名を取得
	/// </summary>
	public string GetClickEventName()
	{
		return MyOnEventSendMessage.gameObject.name;
	}

	/// <summary>
	/// Only the "Button" code reacts: it plays the tap sound, then runs the action stored by Set.
	/// Any other code does nothing.
	/// </summary>
	public void PressCall_Click( string code )
	{
		switch(code){
			case "Button":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyAction();
			break;
		}
	}
}

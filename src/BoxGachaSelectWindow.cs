/*
 * Popup that shows up to five box gacha prize units for the LotoBoxPrefab passed to Set, which
 * must run first because the view and reset steps read that prefab. UpdateView destroys the
 * previous slot objects and rebuilds five slots from the prefab's hasSelectList. It marks units
 * reported by IsAlreadyUnit and IsLimtyUnit, and greys and disables the reset button when
 * GetPrizeNum is zero. The reset button asks for confirmation before calling ResetGachaList, and
 * ListUpdate lets other code rebuild the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public class BoxGachaSelectWindow : PopupBase
{
	[SerializeField] private GameObject unitPrefabParent;
	[SerializeField] private GameObject unitPrefab;
	[SerializeField] private UISprite resetButtonSprite;

	[SerializeField] private SelectGachaUnitInfoWindow MySelectGachaUnitInfoWindow;

	private LotoBoxPrefab MyLotoSelectPrefab;

	private List<MasterCardContainer> boxPrizeUnitList;

	/// <summary>
	/// X offsets of the five slots, 127 units apart and centred on zero, so the index passed to
	/// CreateUnitCard must be 0 to 4.
	/// </summary>
	private readonly int[] unitObjPosition =  {-254, -127, 0, 127, 254};

	private List<GameObject> unitList = new List<GameObject>();

	public void PressCall_Click(string code)
	{

		switch(code)
		{
		case "CloseButton":
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			gameObject.SetActive(false);
			break;

		case "ResetButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// When GetPrizeNum is zero the tap only plays the sound and no confirmation opens.
			if(MyLotoSelectPrefab.GetPrizeNum() == 0){
				return;
			}
			new PopupMessage.Builder()
				.setText("★6排出ユニットを初期化しますが\r\nよろしいですか？")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (PopupMessage x) => {
					// Only the Yes button resets; No gets a null callback.
					ResetList();
					x.close();
			})
				.setErrorPop(true)
				.open();

			break;
		}
	}

	public void Set(LotoBoxPrefab lotoSelect)
	{
		MyLotoSelectPrefab = lotoSelect;
		MySelectGachaUnitInfoWindow.hasDepth = 50;
		base.appear();

		boxPrizeUnitList = MyLotoSelectPrefab.hasSelectList;

		UpdateView();
	}

	private void UpdateView()
	{
		// Old slot objects are destroyed first so repeated updates do not stack five more cards
		// each time.
		for(int i = 0; i < unitList.Count; i++)
		{
			Destroy(unitList[i]);
		}
		unitList.Clear();

		UpdateUnitList();

		if(MyLotoSelectPrefab.GetPrizeNum() == 0){
			resetButtonSprite.color = new Color(0.3f, 0.3f, 0.3f);
			resetButtonSprite.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
		}else{
			resetButtonSprite.color = new Color(1f, 1f, 1f);
			resetButtonSprite.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void UpdateUnitList()
	{
		boxPrizeUnitList = MyLotoSelectPrefab.hasSelectList;

		// Five slots are always built; if the list holds three units, slots 3 and 4 get a null
		// container and their card is hidden.
		for(int i = 0; i < 5; i++)
		{
			if(boxPrizeUnitList.Count <= i)
			{//カードを生成しない
				CreateUnitCard(null, i);
				   
			}else
			{//カードを生成する
				CreateUnitCard(boxPrizeUnitList[i], i);
			}
		}

	}

	private void CreateUnitCard(MasterCardContainer container, int index)
	{
		GameObject obj = Instantiate(unitPrefab, Vector3.zero, Quaternion.identity, unitPrefabParent.transform);
		obj.transform.localPosition = new Vector3(unitObjPosition[index], 0, 0);

		obj.SetActive(true);

		unitList.Add(obj);

		MasterCardSmall masterCardSmall = MasterCardSmall.GetInstance(obj.transform);
		masterCardSmall.transform.localScale = new Vector3(0.9f, 0.9f, 1f);

		BoxGacha.BoxGachaWindowUnit BoxGachaWindowUnit = obj.GetComponent<BoxGacha.BoxGachaWindowUnit>();

		if(container != null)
		{
			masterCardSmall.Set(container);
			BoxGachaWindowUnit.SetActive(true);
		}else
		{
			masterCardSmall.gameObject.SetActive(false);
		}

		if(MyLotoSelectPrefab.IsAlreadyUnit(index)){//排出済み
			masterCardSmall.hasConfigured = " ";
			BoxGachaWindowUnit.SetUnitNumText("0/1");
			BoxGachaWindowUnit.SetLimitIconColor(new Color(0.3f,0.3f,0.3f));
		}else{
			masterCardSmall.hasConfigured = string.Empty;
			BoxGachaWindowUnit.SetUnitNumText("1/1");

		}

		if(MyLotoSelectPrefab.IsLimtyUnit(index)){
			BoxGachaWindowUnit.SetLimitIconVisible(true);
		}else{
			BoxGachaWindowUnit.SetLimitIconVisible(false);
		}

		masterCardSmall.hasDepth = 50;
		masterCardSmall.hasSortingOrder = 2;



	}

	private void ResetList()
	{
		MyLotoSelectPrefab.ResetGachaList();
	}




	public void Awake()
	{
		init();
		MySelectGachaUnitInfoWindow.gameObject.SetActive(false);
	}

	public void ListUpdate()
	{
		UpdateView();
	}


	
}

/*
 * Static helpers that send a gacha draw request and then move to the draw animation page. Set and
 * SetEx each compute the expected jewel and money before sending. Their success callback stores
 * result cards, new balances, bonus items and summon points in dataContainer, starts loading card
 * images, and calls the optional addAct with the response. It then writes the precomputed balances
 * back over UserBase and calls trancFunc. When LotoMenu's GetMyPage invokes its callback, the
 * screen fades to white and opens LotoAnimMenu with trancFunc's result. The two differ in response
 * type, request arguments and when trancFunc runs.
 */
using UnityEngine;

using System;
using System.Linq;

using LitJson.CalreTo;
using CalreTo.LordeNo;


public class CommonRunGacha : MonoBehaviour
{
	public CommonRunGacha()
	{
	}


	public static void Set( GachaListContainer container, int amount, Func<object> trancFunc, Action<RunGachaResponse> addAct = null )
	{

		// Expected jewel after paying, computed before the request: with 300 jewels and a cost of
		// 50 this stores 250, which later overwrites the server's UserBase value.
		int prev_juel = dataContainer.UserBase.juel - container.value;
		int prev_money = dataContainer.UserBase.money;

		Action run_gacha_response = () =>
		{
			object hasLotmenuOBJ = trancFunc ();
			
			//------ ダメ文字コードTIPを防ぐ為に戻しておく
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			Action callBack = () =>
			{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				MyPageTransControl.Instance.Trans("LotoAnimMenu", hasLotmenuOBJ);
			};
			// The fade and transition happen only once GetMyPage invokes callBack.
			LotoMenu.GetInstance().GetMyPage(callBack);

		};


		Action<RunGachaResponse> mysuccess = (RunGachaResponse res) =>
		{
			dataContainer.GachaResultList = res.GachaCardList.ToArray ();
			dataContainer.GachaNewJuel = res.UserBase.First ().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			dataContainer.GachaBonusItem = res.PresentList.ToArray ();

			dataContainer.SetUserBase(res.UserBase.First ());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake ();

			AssetBundleLoader prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			AssetBundleLoader assetBundleLoader = GameObject.Instantiate<AssetBundleLoader> (prefab);

			// One image URL per result card, in result order, handed to a single loader instance.
			string[] mimage_list = new string[dataContainer.GachaResultList.Length];
			for(int i = 0; i < dataContainer.GachaResultList.Length; i++){
				mimage_list[i] = Global.GetMImageUrl (dataContainer.GachaResultList [i].cardno);
			}
			assetBundleLoader.LoadAssetBundles(mimage_list,0);

            dataContainer.GetSummonPoint = res.AddGachaPoint;

			MenuStatusBar.GetInstance ().SetPointBarEnableUpdate (false);

			if(addAct != null){
				addAct (res);
			}

			// addAct runs before the balances are overwritten and the transition starts.
			run_gacha_response ();


		};

		LoadingIcon.Instance.ON();
		// The third argument is 1 when container.value is zero and 0 otherwise.
		MyPageConnectAPI.RunGacha.Request (container.gacha_id, amount , (container.value == 0) ? 1 : 0 , mysuccess);
	}


	public static void SetEx( GachaListContainer container, int amount, Func<object> trancFunc, Action<RunGachaExResponse> addAct = null )
	{


		int prev_juel = dataContainer.UserBase.juel - container.value;
		int prev_money = dataContainer.UserBase.money;

		Action run_gacha_response = () =>
		{

			//------ ダメ文字コードTIPを防ぐ為に戻しておく
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			// Unlike Set, trancFunc runs after the balances are written back, so it sees the
			// precomputed values.
			object hasLotmenuOBJ = trancFunc ();

			Action callBack = () =>
			{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				MyPageTransControl.Instance.Trans("LotoAnimMenu", hasLotmenuOBJ);
			};
			LotoMenu.GetInstance().GetMyPage(callBack);

		};


		Action<RunGachaExResponse> mysuccess = (RunGachaExResponse res) =>
		{
			dataContainer.GachaNewJuel = res.UserBase.First ().juel;
			dataContainer.GachaNewMoney = res.UserBase.First().money;
			dataContainer.GachaResultList = res.GachaCardList.ToArray ();
			dataContainer.GachaBonusItem = res.PresentList.ToArray ();

			dataContainer.SetUserBase(res.UserBase.First ());
			dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake ();

			AssetBundleLoader prefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
			AssetBundleLoader assetBundleLoader = GameObject.Instantiate<AssetBundleLoader> (prefab);

			string[] mimage_list = new string[dataContainer.GachaResultList.Length];
			for(int i = 0; i < dataContainer.GachaResultList.Length; i++){
				mimage_list[i] = Global.GetMImageUrl (dataContainer.GachaResultList [i].cardno);
			}
			assetBundleLoader.LoadAssetBundles(mimage_list,0);

            dataContainer.GetSummonPoint = res.AddGachaPoint;

			MenuStatusBar.GetInstance ().SetPointBarEnableUpdate (false);

			if(addAct != null){
				addAct (res);
			}

			run_gacha_response ();


		};

		LoadingIcon.Instance.ON();
		MyPageConnectAPI.RunGacha.Request (container.gacha_id, amount , mysuccess);
	}

}

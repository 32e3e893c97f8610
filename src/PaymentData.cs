using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This data asset lists the purchasable shop items. Each Data entry holds one PaymentID and its
/// display settings.
/// </summary>
public class PaymentData : ScriptableObject {

	[Serializable]
	public class Data {
		public string		PaymentID;			//課金 ID
		public string		PrefabName;		//プレハブ名
		public string		BundleName;		//バンドル名
		public string		SpriteName;		//スプライト名
		public string		UnitName;			// データ反映先
		public bool			InnerData;		// データ反映先
		public bool			LimitedItem;	// 限定商品
		public bool			LimitedCount;	// 限定商品
		public bool			Title;			// タイトル
		public bool			Summary;		// 概要
		public bool			Price;			// 値段
		public bool			Value;			// 内容
	};

	public List<Data> m_PaymentDataList = new List<Data>();
}

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// 対人戦画面のDP管理用クラス
/// </summary>
public class DuelDPButton: MonoBehaviour {
	public const string Prefadpath	= "Prefabs/MyPage/Duel/DuelDPButton";

	Dictionary<string, OnClickCallAction>	m_Clicks;
	Dictionary<string, UISprite>			m_Sprites;
	Dictionary<string, UILabel>				m_Labels;

	DuelTopSelfContainer					m_NowParam;
	DuelDPInfo								m_DPManager;
	UIAtlas									m_Atlas;

	/// <summary>
	/// DuelDPButtonのパラメータ
	/// </summary>
	/// <value>The duel info param</value>
	public DuelTopSelfContainer Param
	{
		get{ return m_DPManager.Param; }
		private set{ }
	}

	/// <summary>
	/// インスタンス化
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="parent">Parent.</param>
	public static DuelDPButton GetInstance(Transform parent = null)
	{
		var asset = Resources.Load<DuelDPButton>(Prefadpath);
		var obj = Instantiate<DuelDPButton>(asset);
		if( parent != null ) {
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}

		return obj;
	}

	void Awake()
	{
		m_Clicks	= MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		m_Sprites	= MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_Labels	= MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_DPManager = gameObject.AddComponent<DuelDPInfo>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info_param">Info parameter.</param>
	/// <param name="last_get_time">Last get time.</param>
	public void Set(DuelTopSelfContainer info_param, UIAtlas atlas, float last_get_time)
	{
		m_DPManager.SetParam(info_param, last_get_time);
		SetClick(DuelDPRestWindow);
		m_Atlas = atlas;
		SetAtlas(atlas);
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	public void UpdateView(bool update_check = true)
	{
		var b = m_DPManager.UpdateDuelInfo(out m_NowParam,update_check) ;
		if ( !b && !update_check ) {
			return ;
		}

		UpdateDP();
		UpdateFreeRest();
	}

	/// <summary>
	/// 自由に表示位置を変更できる
	/// </summary>
	/// <param name="pos">Position.</param>
	public void DPFreeRestPosScale(Vector3 pos, Vector3 scale, int depth = -1) {
		m_Sprites["DPFreeRest"].transform.localPosition = pos;
		m_Sprites["DPFreeRest"].transform.localScale = scale ;
		if (depth > 0) {
			m_Sprites["DPFreeRest"].depth = depth ;
		}
	}

	/// <summary>
	/// 無料での回復出来るまでの時刻の表示位置を変更する
	/// </summary>
	/// <param name="pos">Position.</param>
	public void NextFreeFramePosScale( Vector3 pos )
	{
		m_Sprites["NextFreeFrame"].transform.localPosition = pos;
	}

	/// <summary>
	/// 表示位置を変更する
	/// </summary>
	/// <param name="pos">Position.</param>
	public void InfoFramePos( Vector3 pos )
	{
		m_Sprites["DPInfoFrame"].transform.localPosition = pos;
	}

	/// <summary>
	/// 表示の更新
	/// </summary>
	private void UpdateDP()
	{
		if( m_NowParam.dp != m_NowParam.max_dp ) {
			m_Sprites["DPInfoFrame"].enabled = true;
			m_Labels["DPLabel"].enabled = true;
			var time = m_DPManager.GetDPRestTime();
			m_Labels["DPLabel"].text = "あと" + GetLimitStr(time) + "でDP1個回復";
		}else{
			m_Sprites["DPInfoFrame"].enabled = false;
			m_Labels["DPLabel"].enabled = false;
		}

		float delay = 0.0f;
		for( int i=0; i<5; ++i ) {
			var key = "DPIcon" + i;
			UISprite sprite = null;
			if( !m_Sprites.TryGetValue(key,out sprite) ) {
				continue;
			}

			if (i < m_NowParam.dp) {
				if(sprite.spriteName != "tx_d_dp_on") {
					//アニメーションしてる最中でなければ
					var anim = sprite.GetComponent<iTween>();
					if(anim == null || anim.enabled == false) {
						//アイコン表示
						PunchAnim(sprite.gameObject, delay);
						delay += 0.2f;
					}
				}
			}else{
				sprite.spriteName = "tx_d_dp_off";
			}
		}

		if( m_DPUpdateAction != null ) {
			if( m_NowParam.dp > dataContainer.DuelTopSelf.dp ) {
				dataContainer.DuelTopSelf.dp = m_NowParam.dp;
			}
			m_DPUpdateAction();
		}
	}
	private void DPIconActive(string obj_name)
	{
		UISprite sprite = null;
		if (!m_Sprites.TryGetValue(obj_name,out sprite)) {
			return;
		}
		sprite.spriteName = "tx_d_dp_on";
	}

	/// <summary>
	/// アニメーション処理
	/// </summary>
	/// <param name="obj">Object.</param>
	private void PunchAnim(GameObject obj, float delay)
	{
		var param = new Hashtable();
		param.Add("amount", Vector3.one * 1.2f);
		param.Add("time", 0.4f);
		param.Add("delay", delay);
		param.Add("onstart", "DPIconActive");
		param.Add("onstarttarget", gameObject );
		param.Add("onstartparams", obj.name );

		iTween.PunchScale(obj, param);
	}

	/// <summary>
	/// 無料で回復するまでの時間の更新
	/// </summary>
	private void UpdateFreeRest()
	{
		if( m_NowParam.num_free_rest > 0 ) {
			m_Sprites["DPFreeRest"].enabled = true;
			m_Sprites["NextFreeFrame"].enabled = false;
			m_Labels["NextFreeRestTime"].enabled = false;
		}else{
			m_Sprites["DPFreeRest"].enabled = false;
			m_Sprites["NextFreeFrame"].enabled = true;
			m_Labels["NextFreeRestTime"].enabled = true;

			UpdateNextFreeRestTime();
		}
	}

	/// <summary>
	/// 次の無料回復時刻の文字列の更新
	/// </summary>
	private void UpdateNextFreeRestTime()
	{
		var time = m_DPManager.GetFreeRestTime();
		m_Labels["NextFreeRestTime"].text =
			"次の無料回復まで" + GetLimitStr(time);
	}

	/// <summary>
	/// 時間から表示文字列に変換する
	/// </summary>
	/// <returns>The limit string.</returns>
	/// <param name="second">Second.</param>
	private string GetLimitStr(long second)
	{
		var time = new System.TimeSpan( 0, 0, (int)second );

		string ret = string.Empty;
		if( time.Days > 0 ) {
			ret += time.Days.ToString() + "日";
			ret += time.Hours.ToString() + "時間";
		}else if( time.Hours > 0 ) {
			ret += time.Hours.ToString() + "時間";
			ret += time.Minutes.ToString() + "分";
		}else if( time.Minutes > 0 ) {
			ret += time.Minutes.ToString() + "分";
		}else{
			ret += time.Seconds.ToString() + "秒";
		}

		return ret;
	}

	void Update()
	{
		UpdateView();
	}

	/// <summary>
	/// 使用するアトラスの設定
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	public void SetAtlas(UIAtlas atlas)
	{
		if( atlas == null ) return;
		foreach( var s in m_Sprites.Values ) {
			if( s.atlas != null ) continue;

			s.atlas = atlas;
		}
	}

	private void SetClick(Action click)
	{
		if( click == null ) return;

		OnClickCallAction clk = null;
		if( m_Clicks.TryGetValue(gameObject.name , out clk) ) {
			clk.m_Action = click;
		}
	}

	public Action m_DPUpdateAction;

	public void DuelDPRestWindow()
	{
		Action<string> check_mes = delegate (string mes){
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText(mes)
				.addButton(PopupButton.typeOk)
				.open();
		};

		//回復数
		var prev_dp = Param.dp;
		Action<PopupMessage> rest = null;
		rest = delegate(PopupMessage popup) {
			WaitIcon.Go(.8f);

			dataContainer.Cm.setTask(
				dataContainer.Con.DuelRestDp(
					delegate(DuelRestDpResponse ResRestDp)
					{
						if( popup != null )
							popup.close();
		
						WaitIcon.Stop();
						
						if( ResRestDp.Rescode == 0 ) {
							//幕間用パラメータの更新
							dataContainer.DuelTopSelf.num_free_rest = ResRestDp.NumFreeRest;
							dataContainer.DuelTopSelf.free_rest_reset_time = ResRestDp.FreeRestResetTime;
							dataContainer.DuelTopSelf.dp = ResRestDp.Dp;
							dataContainer.DuelTopSelf.max_dp = ResRestDp.DpMax;
							dataContainer.DuelTopSelf.dp_recovery_time = 0;
							dataContainer.DuelTopSelf.max_dp_recovery_time = 0;
							dataContainer.DPLastGetTime = Time.realtimeSinceStartup;
	
							//Juel情報更新
							dataContainer.UserBase.juel = ResRestDp.Juel;
							new PopupMessage.Builder()
								.setTitle("確認")
								.setText("回復(" + prev_dp.ToString() + "⇒" + dataContainer.DuelTopSelf.dp.ToString()  + ")しました。")
								.addButton( PopupButton.typeOk,
									delegate(PopupMessage x) {
										x.close();
										Set(dataContainer.DuelTopSelf
											, null
											, dataContainer.DPLastGetTime
											);

										// DPの更新
										UpdateView(false);
								})
								.open();
						}else{
							check_mes("エラーが発生したため、\nキャンセルされました。");
						}
		
						return;
					},
					PopupError.GetHandler(()=>{rest(popup);}),
					()=>{},
					WaitIcon.Progress)
				);
			return;
		};

		//SE
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		//DP満タンの場合
		if( Param.dp == Param.max_dp ) {
			check_mes("DPが全快のため回復できません。");
			return;
		}

		//無料残回数があるなら
		else if( Param.num_free_rest > 0 ) {
			var num = Param.max_dp - Param.dp;
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("無料で回復できます。\nDPを回復(" + num.ToString() + "ポイント)しますか？")
				.addButton( PopupButton.typeNo )
				.addButton( PopupButton.typeYes, rest)
				.open();
			return;
		}
		//DP回復薬を持っているなら
		else if( dataContainer.DuelTopSelf.dp_rest_item_num > 0 ) {
			var num = Param.max_dp - Param.dp;
			var text = "[000000]DP回復薬を1個を消費して\nDPを回復(" + num.ToString() + "ポイント)しますか？";
			DpRecoveryWindow.Open( text, m_Atlas, rest );
			return;
		}
		//ジュエル持ってたら
		else if( dataContainer.UserBase.juel > 0 ) {
			var num = Param.max_dp - Param.dp;
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("ジュエル1個を消費して\nDPを回復(" + num.ToString() + "ポイント)しますか？")
				.addButton( PopupButton.typeNo )
				.addButton( PopupButton.typeYes, rest)
				.open();
			return;
		}

		// ジュエルが足りない
		else {
			Action<PopupMessage> goShop = delegate(PopupMessage x) {
				x.close();

				//ジュエル購入画面へ
				MyPageTransControl.Instance.Trans("ShopMenu");
			};

			//ショップに飛ばすか聞く
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("回復に必要なジュエルが不足しています。\nジュエルを購入しますか？")
				.addButton( PopupButton.typeNo )
				.addButton( PopupButton.typeYes, goShop)
				.open();
		}
	}

}

namespace CalreTo.LordeNo
{
	using System; 
	using System.Collections;
	using System.Collections.Generic;
	using LitJson; 

	/// <summary>
	/// モデル「DuelRestDpResponseModel」にマッピングしたJSONデータクラス
	/// </summary>
	/// <remarks>AUTOGENERATED BY BENTOSCRIPT CODE GENERATOR. DO NOT EDIT.</remarks>
	public class DuelRestDpResponse {
		/// <summary>
		/// 紐付いているモデル: DuelRestDpResponseModel
		/// </summary>
		public int Rescode {
			get;
			set;
		}
		public int Dp {
			get;
			set;
		}
		public int DpMax {
			get;
			set;
		}
		public int NumFreeRest {
			get;
			set;
		}
		public long FreeRestResetTime {
			get;
			set;
		}
		public int Juel {
			get;
			set;
		}
	
		/// <summary>
		/// JSON形式の文字列に変換します。
		/// </summary>
		/// <returns>JSON形式に変換した文字列</returns>
		public override string ToString(){
			string[] __params = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"dp\":" + JsonExtensions.ToJson(Dp),
				"\"dp_max\":" + JsonExtensions.ToJson(DpMax),
				"\"num_free_rest\":" + JsonExtensions.ToJson(NumFreeRest),
				"\"free_rest_reset_time\":" + JsonExtensions.ToJson(FreeRestResetTime.ToString()),
				"\"juel\":" + JsonExtensions.ToJson(Juel)
			};
			return "{" + string.Join(",", __params) + "}";
		}
		
		/// <summary>
		/// 指定されたJSON文字列からオブジェクトにパースします。
		/// </summary>
		/// <returns>生成したオブジェクト</returns>
		/// <param name="json">JSON文字列</param>
		public static DuelRestDpResponse Parse(string json){
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		/// <summary>
		/// 指定されたJSON文字列からオブジェクトにパースします。
		/// </summary>
		/// <returns>生成したオブジェクト</returns>
		/// <param name="jsonData">JSONデータ</param>
		public static DuelRestDpResponse Parse(JsonData jsonData){
			return JsonExtensions.Create(jsonData, (DuelRestDpResponse)null);
		}
	}
}

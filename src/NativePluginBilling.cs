/*
 * Wraps Android in-app billing through AndroidInAppPurchaseManager behind one component that Awake
 * keeps alive across scene loads. Connect, purchase and consume requests to the store client go
 * through a static queue: each starts only when it reaches the head, and the store callbacks call
 * nextOperation to drop it and start the next. After a connection succeeds, products are
 * retrieved, purchases still held in the inventory are replayed to the server through
 * _PaymentAndroid, and only then is billing marked ready. A bought product is checked by the
 * server, and a result of 0 or 5 queues a consume whose callback clears the purchasing flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using D = Debug;

public class NativePluginBilling : MonoBehaviour {
	private const string RESOURCES_PATH = "Prefabs/NativePluginBilling";
	
	/// <summary>
	/// Reports whether the singleton exists; when it does not, it instantiates the prefab at
	/// RESOURCES_PATH, whose Awake registers the instance, and still returns false for this call.
	/// </summary>
	public static bool isInstance
	{
		get {
			if (MyInstance == null) {
				GameObject.Instantiate(Resources.Load(RESOURCES_PATH));
				return	false;
			}
			return true;
		}
	}
	
	public static bool isInited
	{
		get{
			return	MyInited;
		}
	}
	

	/// <summary>
	/// FIFO of pending store operations; the head is the one currently running, so it stays queued
	/// until its callback calls nextOperation.
	/// </summary>
	static Queue<Action>	_operationQueue = new Queue<Action>();
	
	/// <summary>
	/// Runs the action at once only when the queue was empty before it, e.g. queuing a consume
	/// while a purchase is at the head gives Count 2, so the consume waits for the next
	/// nextOperation.
	/// </summary>
	static void	addOperation(Action action)
	{
		_operationQueue.Enqueue(action);
		if( _operationQueue.Count == 1 ) {
			action();
		}
	}
	
	/// <summary>
	/// Drops the finished head and runs the new head without dequeuing it; on an empty queue this
	/// does nothing.
	/// </summary>
	static void	nextOperation()
	{
		if( 0 < _operationQueue.Count ) {
			_operationQueue.Dequeue();
			if( 0 < _operationQueue.Count ) {
				var	action = _operationQueue.Peek();
				action();
			}
		}
	}

	/// <summary>
	/// 課金アイテム情報を取得する
	/// </summary>
	public static void GetPaymentItemList( Action act = null )
	{
		// Clearing the list first lets callers poll it for null until the reply arrives; an empty
		// or missing reply leaves it null.
		dataContainer.PaymentItemList = null;
		Action get_payment_item_list = null;
		// The lambda is assigned to a variable declared beforehand so the error handler can retry
		// this same request.
		get_payment_item_list = (()=>{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetPaymentItemList(dataContainer.Devicetype, resGetPaymentItemList => {
				WaitIcon.Stop();
				if(	resGetPaymentItemList.PaymentItemList == null
				   || resGetPaymentItemList.PaymentItemList.Count == 0 ) {
					// 0件は出現しないとはおもうが（書かない事が確定してるのかも）
				} else {
					dataContainer.PaymentItemList = resGetPaymentItemList.PaymentItemList.ToArray();
				}
				// act runs after every successful reply, even when the list stayed null.
				if( act != null ) {
					act();
				}
			}, PopupError.GetHandler(get_payment_item_list), () => {
			}, WaitIcon.Progress
			                                 ));
		});
		get_payment_item_list();
	}
	
	public	static void	purchase( string SKU )
	{
		// Refuses while billing is not ready or another purchase is in flight; otherwise
		// MyPurchasing stays set until a store failure, a server rejection or the consume callback
		// clears it.
		if( ! MyInited ) {
			new PopupMessage.Builder().setText("ショップ準備中\nアプリ再起動をお願いいたします。")
					.addButton(PopupButton.typeOk, x=>{
				x.close();
			}).open();
			return;
		}
		
		if( MyPurchasing ) {
			new PopupMessage.Builder().setText("アイテム陳列中\nアプリ再起動をお願いいたします。")
					.addButton(PopupButton.typeOk, x=>{
				x.close();
			}).open();
			return;
		}
		
		WaitIcon.Go(0.8f);
		
		MyPurchasing = true;
		AndroidInAppPurchaseManager_queued_Purchase(SKU);
	}
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves.
	/// </summary>
	private	static NativePluginBilling	MyInstance = null;
	/// <summary>
	/// Becomes true only after product retrieval succeeds.
	/// </summary>
	private	static bool			MyInited = false;
	/// <summary>
	/// Blocks a second purchase while one is still in progress.
	/// </summary>
	private static bool MyPurchasing = false;
	/// <summary>
	/// Unsubscribes itself so setup is handled once; on success the connect operation stays at the
	/// queue head until product retrieval reports, on failure the queue advances and MyInited stays
	/// false.
	/// </summary>
	static void OnBillingConnected(BillingResult result) {
		Debug.Log ( "NativePluginBilling - OnBillingConnected : " + result.Response + " / " + result.Message );
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		} else {
			new PopupMessage.Builder().setText("ショップの準備に失敗しました。\nPlayストアにログインし、\nアプリの再起動を行なってください。")
					.addButton(PopupButton.typeOk, x=>{
				x.close();
			}).open();
			
			nextOperation();
		}
	}	
	/// <summary>
	/// On success every purchase still owned in the inventory is sent to the server again, and the
	/// item list is requested too when it is not loaded; the queue advances whether retrieval
	/// succeeded or not.
	/// </summary>
	static void OnRetriveProductsFinised(BillingResult result) {
		Debug.Log ( "NativePluginBilling - OnRetriveProductsFinised : " + result.Response + " / " + result.Message );
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		if(result.IsSuccess) {
			//課金初期化完了.
			foreach(GooglePurchaseTemplate Product in AndroidInAppPurchaseManager.Client.Inventory.Purchases) {
				if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(Product.SKU)) {
					if (dataContainer.PaymentItemList == null) {
						//通信：課金アイテムリスト取得
						GetPaymentItemList(null);
					}
					_PaymentAndroid(Product);
				}
			}
			MyInited = true;
		}
		nextOperation();
	}
	/// <summary>
	/// On success the wait icon and purchasing flag are left for the server result to settle; on
	/// failure both are reset. The purchase leaves the queue either way.
	/// </summary>
	static void OnProductPurchased(BillingResult result) {
		Debug.Log ( "NativePluginBilling - OnProductPurchased : " + result.Response + " / " + result.Message );
		if(result.IsSuccess) {
			_PaymentAndroid(result.Purchase);
		} else {
			WaitIcon.Stop();
			MyPurchasing = false;
		}
		nextOperation();
	}
	
	/// <summary>
	/// Sends SKU, order id and raw receipt JSON to the server and branches on Rescode: 0 reports
	/// the payment, queues a consume, shows the jewel change and reloads the item list when the
	/// popup closes; 5 only queues a consume; 3 and any other code show a message and clear the
	/// purchasing state.
	/// </summary>
	static void _PaymentAndroid(GooglePurchaseTemplate purchase){
		
		Debug.Log ( "purchase.SKU = "+ purchase.SKU);
		Debug.Log ( "purchase.orderId = "+ purchase.OrderId);
		Debug.Log ( "purchase.originalJson = "+ purchase.OriginalJson);
		
		dataContainer.Cm.setTask(dataContainer.Con.PaymentAndroid(
			purchase.SKU,
			purchase.OrderId,
			purchase.OriginalJson,
			new Action<CalreTo.LordeNo.PaymentAndroidResponse>(
				PaymentAndroidRes => {
					Debug.Log("PaymentAndroid Complete.\n");
					Debug.Log("Rescode : "+PaymentAndroidRes.Rescode);
					Debug.Log("Juel    : "+PaymentAndroidRes.Juel);
					dataContainer.Cm.finish();
					switch (PaymentAndroidRes.Rescode) {
					case 0:
						//--------------------------------------------------------
						// 成功。
						//--------------------------------------------------------
						//課金完了時にconsumeしないと、次回からアプリ再起動してもここには来ない！				
						int	buy_price = 0;
						// The last entry whose product_id equals the SKU sets the price; with no
						// match it stays 0.
						for( int i=0; i<dataContainer.PaymentItemList.Length; ++i ) {
							if( dataContainer.PaymentItemList[i].product_id == purchase.SKU ) {
								buy_price = dataContainer.PaymentItemList[i].unit_price;
							}
						}
						Partytrack.sendPayment( purchase.SKU, 1, "JPY", buy_price );
						D.Log( "PartyTrack SendPayment:"+buy_price.ToString() );
						// Queued behind any running operation, so the consume starts only after
						// earlier ones have reported back.
						AndroidInAppPurchaseManager_queued_Consume(purchase.SKU);
						System.Action reload_payment_list = (()=>{
							GetPaymentItemList(()=>{
								ShopMenu.ResetAllNode();
							});
						});
						var purchase_message = string.Empty;
						// Uses the cached count before it is overwritten below, e.g. 10 cached and
						// 60 returned shows 10→60; an unchanged count shows the plain purchased
						// text.
						if( dataContainer.UserBase.juel != PaymentAndroidRes.Juel ) {
							purchase_message = "購入結果";
							purchase_message += "\nジュエル数" + dataContainer.UserBase.juel.ToString() + "→" + PaymentAndroidRes.Juel.ToString();
							if( PaymentAndroidRes.IsItem == 1 ) {
								purchase_message += "\nアイテムはプレゼントボックスに贈りました。";
							}
						} else {
							purchase_message = "購入しました。";
						}
						new PopupMessage.Builder().setText(purchase_message)
								.addButton(PopupButton.typeOk, x=>{
							x.close();
							reload_payment_list();
						}).open();
						// ShopMenu's Run state sees this change and refreshes its recovery button.
						dataContainer.UserBase.juel = PaymentAndroidRes.Juel;
						break;
					case 5:
						//「期間内でもコンシューム忘れ」という状態が考えられるためコンシューム試行するよう実装
						AndroidInAppPurchaseManager_queued_Consume(purchase.SKU);
						break;
					case 3:
						//--------------------------------------------------------
						// 不正なレシート
						//--------------------------------------------------------
						new PopupMessage.Builder().setText("不正なレシートと判断しました。")
								.addButton(PopupButton.typeOk, x=>{
							x.close();
						}).open();
						MyPurchasing = false;
						WaitIcon.Stop();
						break;
					default:
						//--------------------------------------------------------
						// 失敗
						//--------------------------------------------------------
						new PopupMessage.Builder().setText("購入処理に失敗しました。")
								.addButton(PopupButton.typeOk, x=>{
							x.close();
						}).open();
						MyPurchasing = false;
						WaitIcon.Stop();
						break;
					}
				}
			), PopupError.GetHandler(), ()=>{
				//--------------------------------------------------------
				// サーバーから応答がこない。
				//--------------------------------------------------------
			}, WaitIcon.Progress)
			);
	}
	/// <summary>
	/// Whatever the outcome, this ends the purchase cycle: the wait icon stops, MyPurchasing clears
	/// and the queue advances.
	/// </summary>
	static void OnProductConsumed(BillingResult result) {
		Debug.Log ( "NativePluginBilling - OnProductConsumed : " + result.Response + " / " + result.Message );
		if(result.IsSuccess) {
			//--------------------------------------------------------
			// consumeが成功した時
			//--------------------------------------------------------
		} else {
			//--------------------------------------------------------
			// 通常はここに来ない！
			//--------------------------------------------------------
			new PopupMessage.Builder().setText("Product Cousume Failed")
					.addButton(PopupButton.typeOk, x=>{
				x.close();
			}).open();
		}
		WaitIcon.Stop();
		MyPurchasing = false;
		nextOperation();
	}
	
	/// <summary>
	/// Keeps only the first instance, subscribes the three handlers and queues the store
	/// connection; the setup handler removes itself after firing, while the purchase and consume
	/// handlers stay subscribed.
	/// </summary>
	void Awake() {
		Debug.Log( "NativePluginBilling" );
		if (MyInstance != null) {
			Destroy (gameObject);
			return;
		}
		MyInited = false;
		DontDestroyOnLoad (gameObject);
		
		MyInstance = this;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		
		AndroidInAppPurchaseManager_queued_LoadStore();
	}
	
	/// <summary>
	/// Each queued wrapper defers its client call into the operation queue.
	/// </summary>
	static void	AndroidInAppPurchaseManager_queued_LoadStore()
	{
		addOperation( ()=>{
			AndroidInAppPurchaseManager.Client.Connect();
		});
	}
	static void	AndroidInAppPurchaseManager_queued_Purchase( string SKU )
	{
		addOperation( ()=>{
			AndroidInAppPurchaseManager.Client.Purchase(SKU);
		});
	}
	static void	AndroidInAppPurchaseManager_queued_Consume( string SKU )
	{
		addOperation( ()=>{
			AndroidInAppPurchaseManager.Client.Consume(SKU);
		});
	}
}

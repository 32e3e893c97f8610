/*
 * Completes the duel deck endpoints and adds duel shop, event shop, quest skip item and tower
 * calls. Each is a coroutine that hands a JSON argument object to PostTextFromWww, passes its
 * steps up to the caller, then decodes and parses the reply on a worker thread. Two reply formats
 * occur: deck and quest skip endpoints inflate the Base64-decoded bytes with ZlibStream, while
 * shop endpoints run them through RC4Util.Cipher with shared_key before reading UTF-8. After
 * decoding, a transport error goes to the error handler on the main thread with the TIMEOUT code;
 * otherwise ParseResponse gets the text and the response type's Parse method. Short overloads pass
 * null error, cancel and progress, and a null handler falls back to ErrorHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using Ionic.Zip;
using Ionic.Zlib;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Sends userCardId and pos as user_card_id and pos; the reply takes the zlib path.
		/// </summary>
		public IEnumerator DuelUpdateDeckAttack( 
			long userCardId,
			int pos
,			Action<DuelUpdateDeckAttackResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			// The int literal 0 converts to float for the progress callback. This line and
			// everything below run only once the coroutine is enumerated.
			if( reportProgress != null ) reportProgress(0);
			{
				// The inner braces only scope the request locals; the lambdas below capture path
				// and args for the error message.
				var path = "/DuelUpdateDeckAttack";
				dataContainer.addDebugLog("/DuelUpdateDeckAttack");

				var args = new JsonData();
				args["user_card_id"] = userCardId;
				args["pos"] = pos;
				
				string text = null;
				ApiWwwError errorWWW = null;
				// cryptflag is set to 1 before every request in this file.
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				// The lambdas' x parameters live only in the collection expression, so they do not
				// clash with the loop variable x. They write the reply or error into text and
				// errorWWW while each yielded step is passed up.
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					// plain first holds the Base64-decoded bytes and is then reused as the read
					// buffer for the inflate step.
					var plain = default (byte[]);
					
					if( text != null ){
						plain = System.Convert.FromBase64String(text);

						var stream = new MemoryStream(plain);
						var targetStream = new MemoryStream();
						// The third argument, true, leaves targetStream open when the using block
						// disposes dec. Flush runs before ToArray, so the inflated bytes are
						// already in targetStream when text is built.
						using (var dec = new ZlibStream(targetStream, CompressionMode.Decompress, true)) {
							plain = new byte[512000];
							// Read copies at most plain.Length, which is 512000, bytes of the
							// decoded payload. numberOfBytes is that count, for example 2048 for a
							// 2048-byte payload, and only those bytes are written to dec.
							var numberOfBytes = stream.Read(plain, 0, plain.Length);
							dec.Write(plain, 0, numberOfBytes);
							dec.Flush();
							text = Encoding.UTF8.GetString(targetStream.ToArray());
						}
					}
					
					plain = default (byte[]);


					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					// Because error is a captured parameter, replacing null here also changes what
					// the main-thread lambda calls.
					if( error == null ) error = ErrorHandler;
					
					// A set errorWWW wins over any decoded text.
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							// Every transport failure is reported as TIMEOUT. Debug builds append
							// the URL, the JSON args and the raw error after a newline.
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						// These entries are written from the worker thread after the post, with no
						// ordering against the main-thread handler.
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						// ParseResponse's type argument is inferred from
						// DuelUpdateDeckAttackResponse.Parse.
						ParseResponse("DuelUpdateDeckAttack", text, DuelUpdateDeckAttackResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//支援デッキの更新
		public IEnumerator DuelUpdateSupportDeck(int pos, IEnumerable<string> userCardIds, Action<DuelUpdateSupportDeckResponse> success) {
			// Passes null for the error handler, cancel hook and progress reporter.
			return DuelUpdateSupportDeck(pos, userCardIds, success, null, null, null);
		}
		/// <summary>
		/// Sends pos and a list of user card ids as pos and user_card_ids; the reply takes the zlib
		/// path.
		/// </summary>
		public IEnumerator DuelUpdateSupportDeck( 
			int pos, IEnumerable<string> userCardIds
,			Action<DuelUpdateSupportDeckResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/DuelUpdateSupportDeck";
				dataContainer.addDebugLog("/DuelUpdateSupportDeck");

				var args = new JsonData();
				args["pos"] = pos;
				// userCardIds is turned into JSON when the coroutine first runs, so the
				// collection's contents at that moment are sent.
				args["user_card_ids"] = userCardIds.ToJsonData();
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					var plain = default (byte[]);
					
					if( text != null ){
						plain = System.Convert.FromBase64String(text);

						var stream = new MemoryStream(plain);
						var targetStream = new MemoryStream();
						using (var dec = new ZlibStream(targetStream, CompressionMode.Decompress, true)) {
							plain = new byte[512000];
							var numberOfBytes = stream.Read(plain, 0, plain.Length);
							dec.Write(plain, 0, numberOfBytes);
							dec.Flush();
							text = Encoding.UTF8.GetString(targetStream.ToArray());
						}
					}
					
					plain = default (byte[]);


					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("DuelUpdateSupportDeck", text, DuelUpdateSupportDeckResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//防衛戦Shopリストの取得
		public IEnumerator GetDuelShopItemList(Action<GetDuelShopItemListResponse> success) {
			// Overload with null error, cancel and progress.
			return GetDuelShopItemList(success, null, null, null);
		}
		/// <summary>
		/// Requests the duel shop item list with no arguments; the reply is decoded with
		/// RC4Util.Cipher instead of zlib.
		/// </summary>
		public IEnumerator GetDuelShopItemList( 
			Action<GetDuelShopItemListResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/GetDuelShopItemList";
				dataContainer.addDebugLog("/GetDuelShopItemList");

				var args = new JsonData();
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					// When verbose logging is on, the raw Base64 reply is logged before decoding.
					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("encText    : " + text);
					if( text != null ){
						// RC4Util.Cipher rewrites the decoded bytes in place using shared_key,
						// which is read now on the worker thread. The result is read as UTF-8 with
						// no inflate step.
						var plain = System.Convert.FromBase64String(text);
						RC4Util.Cipher(ref plain, shared_key);
						text = System.Text.Encoding.UTF8.GetString(plain);
					}
					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("GetDuelShopItemList", text, GetDuelShopItemListResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//defense Shopアイテム購入
		public IEnumerator BuyDuelShopItem(int shopId, int amount, Action<BuyDuelShopItemResponse> success) {
			// Forwards shopId and amount with null error, cancel and progress.
			return BuyDuelShopItem(shopId, amount, success, null, null, null);
		}
		/// <summary>
		/// Sends shopId and amount as shop_id and amount, and decodes the reply on the RC4 path.
		/// cancel and progress default to null, so a four-argument call with an error handler
		/// resolves here.
		/// </summary>
		public IEnumerator BuyDuelShopItem( 
			int shopId
			, int amount
,			Action<BuyDuelShopItemResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested = null
			, Action<float> reportProgress = null
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/BuyDuelShopItem";
				dataContainer.addDebugLog("/BuyDuelShopItem");

				var args = new JsonData();
				// Example: shopId 10 and amount 2 give {"shop_id":10,"amount":2}.
				args["shop_id"] = shopId;
				args["amount"] = amount;
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("encText    : " + text);
					if( text != null ){
						var plain = System.Convert.FromBase64String(text);
						RC4Util.Cipher(ref plain, shared_key);
						text = System.Text.Encoding.UTF8.GetString(plain);
					}
					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("BuyDuelShopItem", text, BuyDuelShopItemResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//防衛戦Shopリストの取得
		public IEnumerator GetDuelEventShopList(Action<GetDuelEventShopListResponse> success) {
			// Overload with null error, cancel and progress.
			return GetDuelEventShopList(success, null, null, null);
		}
		/// <summary>
		/// Requests the duel event shop list with an empty argument object; decoding uses
		/// RC4Util.Cipher and shared_key, like GetDuelShopItemList.
		/// </summary>
		public IEnumerator GetDuelEventShopList( 
			Action<GetDuelEventShopListResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/GetDuelEventShopList";
				dataContainer.addDebugLog("/GetDuelEventShopList");

				var args = new JsonData();
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("encText    : " + text);
					if( text != null ){
						var plain = System.Convert.FromBase64String(text);
						RC4Util.Cipher(ref plain, shared_key);
						text = System.Text.Encoding.UTF8.GetString(plain);
					}
					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("GetDuelEventShopList", text, GetDuelEventShopListResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//defense Shopアイテム購入
		public IEnumerator BuyDuelEventShopItem(int shopId, int amount, Action<BuyDuelEventShopItemResponse> success) {
			return BuyDuelEventShopItem(shopId, amount, success, null, null, null);
		}
		/// <summary>
		/// Sends shop_id and amount like BuyDuelShopItem, but to /BuyDuelEventShopItem. Here cancel
		/// and progress are required parameters.
		/// </summary>
		public IEnumerator BuyDuelEventShopItem( 
			int shopId
			, int amount
,			Action<BuyDuelEventShopItemResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/BuyDuelEventShopItem";
				dataContainer.addDebugLog("/BuyDuelEventShopItem");

				var args = new JsonData();
				args["shop_id"] = shopId;
				args["amount"] = amount;
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("encText    : " + text);
					// A null text skips the cipher step and goes straight to the error check.
					if( text != null ){
						var plain = System.Convert.FromBase64String(text);
						RC4Util.Cipher(ref plain, shared_key);
						text = System.Text.Encoding.UTF8.GetString(plain);
					}
					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("BuyDuelEventShopItem", text, BuyDuelEventShopItemResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//クエストスキップアイテムの取得
		public IEnumerator GetQuestSkipItem(int questId, Action<GetQuestSkipItemResponse> success) {
			// Forwards questId with null error, cancel and progress.
			return GetQuestSkipItem(questId, success, null, null, null);
		}
		/// <summary>
		/// Sends questId as quest_id. Unlike the shop calls around it, the reply uses the zlib
		/// path.
		/// </summary>
		public IEnumerator GetQuestSkipItem( 
			int questId
,			Action<GetQuestSkipItemResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/GetQuestSkipItem";
				dataContainer.addDebugLog("/GetQuestSkipItem");

				var args = new JsonData();
				args["quest_id"] = questId;
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					var plain = default (byte[]);
					
					if( text != null ){
						plain = System.Convert.FromBase64String(text);

						var stream = new MemoryStream(plain);
						var targetStream = new MemoryStream();
						// Same inflate steps as DuelUpdateDeckAttack: leaveOpen keeps targetStream
						// readable, and text is taken after Flush inside the using block.
						using (var dec = new ZlibStream(targetStream, CompressionMode.Decompress, true)) {
							plain = new byte[512000];
							var numberOfBytes = stream.Read(plain, 0, plain.Length);
							dec.Write(plain, 0, numberOfBytes);
							dec.Flush();
							text = Encoding.UTF8.GetString(targetStream.ToArray());
						}
					}
					
					plain = default (byte[]);


					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("GetQuestSkipItem", text, GetQuestSkipItemResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//スキップアイテムの使用
		public IEnumerator UseQuestSkipItem(int questId, int useNum, Action<UseQuestSkipItemResponse> success) {
			// Forwards questId and useNum with null error, cancel and progress.
			return UseQuestSkipItem(questId, useNum, success, null, null, null);
		}
		/// <summary>
		/// Sends quest_id and use_num; the reply is inflated with zlib.
		/// </summary>
		public IEnumerator UseQuestSkipItem( 
			int questId
			, int useNum
,			Action<UseQuestSkipItemResponse> success
			, RpcoderErrorHandler error
			, Action throwIfCancelRequested
			, Action<float> reportProgress
			) {

			if( reportProgress != null ) reportProgress(0);
			{
				var path = "/UseQuestSkipItem";
				dataContainer.addDebugLog("/UseQuestSkipItem");

				var args = new JsonData();
				// Example: questId 7 with useNum 3 gives {"quest_id":7,"use_num":3}.
				args["quest_id"] = questId;
				args["use_num"] = useNum;
				
				string text = null;
				ApiWwwError errorWWW = null;
				int cryptflag = 0;
				
				//cryptflagを変更
				cryptflag = 1;
				
				foreach (var x in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,(x) => text = x, (x) => errorWWW = x)) {
					yield return x;
				}
				
				
				if( reportProgress != null ) reportProgress(1);

				ThreadUtil.runOnWorkerThread( () => {

					var plain = default (byte[]);
					
					if( text != null ){
						plain = System.Convert.FromBase64String(text);

						var stream = new MemoryStream(plain);
						var targetStream = new MemoryStream();
						using (var dec = new ZlibStream(targetStream, CompressionMode.Decompress, true)) {
							plain = new byte[512000];
							var numberOfBytes = stream.Read(plain, 0, plain.Length);
							dec.Write(plain, 0, numberOfBytes);
							dec.Flush();
							text = Encoding.UTF8.GetString(targetStream.ToArray());
						}
					}
					
					plain = default (byte[]);


					if( dataContainer.EnableVerboseDebugLog ) Debug.Log("text      : " + text);
					
					if( error == null ) error = ErrorHandler;
					
					if( errorWWW != null ){
						
						ThreadUtil.runOnMainThread( () => {
							Debug.Log("errorText : " + errorWWW.error);
							error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() +"\n"+ errorWWW.error: string.Empty), null, errorWWW);
						});
						dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
						dataContainer.addDebugLog("UID=" + dataContainer.UserID);
						dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
						dataContainer.saveDebugLog();
					} else {
						
						ParseResponse("UseQuestSkipItem", text, UseQuestSkipItemResponse.Parse, (x) => success(x), error);
					}
				});
			}
		}
		//タワー情報の取得
		public IEnumerator GetTowerTop(Action<GetTowerTopResponse> success) {
			// Passes null for the error handler, cancel hook and progress reporter.
			return GetTowerTop(success, null, null, null);
		}
	}
}

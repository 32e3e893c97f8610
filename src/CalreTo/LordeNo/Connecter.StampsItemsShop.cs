/*
 * Sends chat-balloon, stamp, item and shop requests to the game server as Unity coroutines and
 * hands each reply to a typed response parser. Every full overload follows the same steps. It
 * reports progress 0, builds a JsonData body from its arguments and yields each step of
 * PostTextFromWww; two callbacks capture either the reply body (encText) or an ApiWwwError. It
 * then reports progress 1 and moves decoding to a worker thread. There the reply is Base64-decoded
 * and then either run through RC4Util.Cipher with shared_key or zlib-inflated, and passed to
 * ParseResponse. On a transport error, the error handler is called on the main thread instead and
 * the debug log is saved. Each short overload passes null for the error handler, the cancellation
 * check and the progress callback.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using Ionic.Zlib;


namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser 
	{
		/// <summary>
		/// Nothing in this iterator runs, not even the first progress report, until the caller
		/// starts enumerating it (for example with StartCoroutine); the request is sent only while
		/// the caller keeps driving it.
		/// </summary>
		public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Progress is 0 before the request and is set to 1 after the transfer loop, whether
			// the transfer succeeded or failed; the worker-thread parsing that follows adds no
			// further progress steps.
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/GetChatBalloon";
			dataContainer.addDebugLog("/GetChatBalloon");

			// With clan = true and room = false the posted body is {"clan":true,"room":false}.
			JsonData args = new JsonData ();
			args ["clan"] = clan;
			args["room"] = room;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			// Yielding every step of PostTextFromWww makes this coroutine wait for the transfer;
			// the lambdas write the reply into encText or the failure into errorWWW, and only
			// errorWWW decides the branch taken below.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			// Decoding and parsing leave the main thread here; the lambda captures encText,
			// errorWWW, error, args and path, so all of them must be final by the time the loop
			// above ends.
			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				// text stays null when no body arrived; if errorWWW is also null, that null text
				// is what ParseResponse receives.
				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					// RC4Util.Cipher takes the array by ref and transforms it with shared_key
					// before the bytes are read as UTF-8.
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				// The fallback is assigned inside the worker lambda to the captured parameter, so
				// the main-thread error callback below and ParseResponse both see ErrorHandler
				// when the caller passed null.
				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					// Only the error callback is marshalled to the main thread; the debug-log
					// lines that follow run on this worker thread.
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						// Every transport failure is reported with the code TIMEOUT. In a debug
						// build the message becomes DefaultErrorMessage, a newline, BaseUrl +
						// "/GetChatBalloon", a space, the JSON body, a newline and the raw error;
						// in other builds it is DefaultErrorMessage alone.
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					// The failure, the user ID and the encoded public key are appended to the
					// debug log, which saveDebugLog then persists.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			// ParseResponse gets the endpoint name for its own reporting, the decoded text, the
			// response type's Parse, a lambda that forwards to success, and the resolved error
			// handler.
			ParseResponse<GetChatBalloonResponse>("GetChatBalloon", text, GetChatBalloonResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// With error left null, the full overload resolves it to ErrorHandler on the worker
		/// thread.
		/// </summary>
		public IEnumerator GetStampList(Action<GetStampListResponse> success)
		{
			return GetStampList(success,null,null,null);
		}
		/// <summary>
		/// Posts an empty JSON body; the reply still goes through the Base64 and RC4Util.Cipher
		/// decode below.
		/// </summary>
		public IEnumerator GetStampList(Action<GetStampListResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/GetStampList";
			dataContainer.addDebugLog("/GetStampList");

			JsonData args = new JsonData ();
			string encText = null;
			ApiWwwError errorWWW = null;
			// Of the methods in this file, this is the only one that passes cryptflag 0 to
			// PostTextFromWww; all the others set it to 1.
			int cryptflag = 0;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<GetStampListResponse>("GetStampList", text, GetStampListResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards to the full overload with no error handler, cancellation check or progress
		/// callback.
		/// </summary>
		public IEnumerator UpdateNewStamp(int stampId, Action<UpdateNewStampResponse> success)
		{
			return UpdateNewStamp(stampId,success,null,null,null);
		}
		/// <summary>
		/// Sends only the stamp id; stampId = 12 gives the body {"stamp_id":12}.
		/// </summary>
		public IEnumerator UpdateNewStamp(int stampId, Action<UpdateNewStampResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/UpdateNewStamp";
			dataContainer.addDebugLog("/UpdateNewStamp");

			JsonData args = new JsonData ();
			args ["stamp_id"] = stampId;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<UpdateNewStampResponse>("UpdateNewStamp", text, UpdateNewStampResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards to the full overload with null error, cancellation and progress arguments.
		/// </summary>
		public IEnumerator RegistFavoriteStamp(int stampId, bool isFavorite, Action<RegistFavoriteStampResponse> success)
		{
			return RegistFavoriteStamp(stampId,isFavorite,success,null,null,null);
		}
		/// <summary>
		/// Sends the stamp id and the favorite flag; stampId = 7, isFavorite = false gives
		/// {"stamp_id":7,"is_favorite":false}.
		/// </summary>
		public IEnumerator RegistFavoriteStamp(int stampId, bool isFavorite, Action<RegistFavoriteStampResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/RegistFavoriteStamp";
			dataContainer.addDebugLog("/RegistFavoriteStamp");

			JsonData args = new JsonData ();
			args ["stamp_id"] = stampId;
			args["is_favorite"] = isFavorite;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<RegistFavoriteStampResponse>("RegistFavoriteStamp", text, RegistFavoriteStampResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Short form that relies on ErrorHandler for any failure.
		/// </summary>
		public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success)
		{
			return GetUserItemList(success,null,null,null);
		}
		/// <summary>
		/// Posts an empty body with cryptflag 1; the reply is decoded with RC4Util.Cipher.
		/// </summary>
		public IEnumerator GetUserItemList(Action<GetUserItemListResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/GetUserItemList";
			dataContainer.addDebugLog("/GetUserItemList");

			JsonData args = new JsonData ();
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<GetUserItemListResponse>("GetUserItemList", text, GetUserItemListResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards the item, card and amount to the full overload with null callbacks.
		/// </summary>
		public IEnumerator UseAwakeItem(string itemId, string userCardId, int amount, Action<UseAwakeItemResponse> success)
		{
			return UseAwakeItem(itemId,userCardId,amount,success,null,null,null);
		}
		/// <summary>
		/// Unlike the RC4 methods above, this one inflates its reply with zlib; itemId "a",
		/// userCardId "b", amount 3 are posted as {"item_id":"a","user_card_id":"b","amount":3}.
		/// </summary>
		public IEnumerator UseAwakeItem(string itemId, string userCardId, int amount, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/UseAwakeItem";
			dataContainer.addDebugLog("/UseAwakeItem");

			JsonData args = new JsonData ();
			args ["item_id"] = itemId;
			args["user_card_id"] = userCardId;
			args ["amount"] = amount;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				// data is declared outside the branch so it can be cleared afterwards; the verbose
				// log on this path prints only the decoded text, not encText.
				byte[] data = null;
				string text = null;
				if (encText != null)
				{
					data = Convert.FromBase64String(encText);
					// input wraps the Base64-decoded bytes; output collects the inflated bytes
					// that the ZlibStream writes into it.
					MemoryStream input = new MemoryStream(data);
					MemoryStream output = new MemoryStream();
					// In Decompress mode, compressed bytes written to the ZlibStream come out
					// inflated into output; the final true keeps output open once the ZlibStream
					// is done with it.
					ZlibStream zlib = new ZlibStream(output, CompressionMode.Decompress, true);
					// data is replaced by a 512000-byte buffer, and a single Read copies up to
					// that many decoded bytes into it; a 3000-byte payload gives length = 3000,
					// and all 3000 bytes are written on.
					data = new byte[512000];
					int length = input.Read(data, 0, data.Length);
					zlib.Write(data, 0, length);
					// Flush pushes the inflated bytes into output before ToArray reads them as
					// UTF-8.
					zlib.Flush();
					text = Encoding.UTF8.GetString(output.ToArray());
				}
				data = null;
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<UseAwakeItemResponse>("UseAwakeItem", text, UseAwakeItemResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Same forwarding pattern as UseAwakeItem, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator UseSeedItem(string itemId, string userCardId, int amount, Action<UseSeedItemResponse> success)
		{
			return UseSeedItem(itemId,userCardId,amount,success,null,null,null);
		}
		/// <summary>
		/// Posts item_id, user_card_id and amount like UseAwakeItem, and its reply is inflated the
		/// same way with the 512000-byte buffer and a single Read.
		/// </summary>
		public IEnumerator UseSeedItem(string itemId, string userCardId, int amount, Action<UseSeedItemResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/UseSeedItem";
			dataContainer.addDebugLog("/UseSeedItem");

			JsonData args = new JsonData ();
			args ["item_id"] = itemId;
			args["user_card_id"] = userCardId;
			args ["amount"] = amount;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				byte[] data = null;
				string text = null;
				if (encText != null)
				{
					data = Convert.FromBase64String(encText);
					MemoryStream input = new MemoryStream(data);
					MemoryStream output = new MemoryStream();
					ZlibStream zlib = new ZlibStream(output, CompressionMode.Decompress, true);
					data = new byte[512000];
					int length = input.Read(data, 0, data.Length);
					zlib.Write(data, 0, length);
					zlib.Flush();
					text = Encoding.UTF8.GetString(output.ToArray());
				}
				data = null;
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<UseSeedItemResponse>("UseSeedItem", text, UseSeedItemResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards to the full overload; failures then go to ErrorHandler.
		/// </summary>
		public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success)
		{
			return GetShopItemList(success,null,null,null);
		}
		/// <summary>
		/// Posts an empty body with cryptflag 1; the reply is decoded with RC4Util.Cipher.
		/// </summary>
		public IEnumerator GetShopItemList(Action<GetShopItemListResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/GetShopItemList";
			dataContainer.addDebugLog("/GetShopItemList");

			JsonData args = new JsonData ();
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<GetShopItemListResponse>("GetShopItemList", text, GetShopItemListResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards the shop id and amount with null error, cancellation and progress arguments.
		/// </summary>
		public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success)
		{
			return BuyShopItem(shopId,amount,success,null,null,null);
		}
		/// <summary>
		/// shopId = 3, amount = 2 posts {"shop_id":3,"amount":2}; the reply is decoded with
		/// RC4Util.Cipher.
		/// </summary>
		public IEnumerator BuyShopItem(int shopId, int amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error = null, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0.0f);

			string path = "/BuyShopItem";
			dataContainer.addDebugLog("/BuyShopItem");

			JsonData args = new JsonData ();
			args ["shop_id"] = shopId;
			args["amount"] = amount;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress,cryptflag , x => encText = x, x => errorWWW = x)) {
				yield return x;
			}

			if (reportProgress != null) reportProgress (1.0f);

			ThreadUtil.runOnWorkerThread(() =>
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + encText);
				}

				string text = null;
				if (encText != null)
				{
					byte[] data = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null) error = ErrorHandler;

				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
			ParseResponse<BuyShopItemResponse>("BuyShopItem", text, BuyShopItemResponse.Parse, x => success(x), error);
   			}
			});
		}
		/// <summary>
		/// Forwards to the overload that takes error, cancellation and progress arguments, passing
		/// null for each.
		/// </summary>
		public IEnumerator GetUserBadgeList(Action<GetUserBadgeListResponse> success)
		{
			return GetUserBadgeList(success,null,null,null);
		}
		}
}

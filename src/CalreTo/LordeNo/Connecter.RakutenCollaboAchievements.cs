/*
 * Wraps a set of server endpoints as Unity coroutines on the partial Connecter class, all built on
 * one sequence. Each full overload reports progress 0, builds a JsonData of arguments, and yields
 * every step of PostTextFromWww so the caller's coroutine waits frame by frame. It then reports 1
 * and moves to a worker thread to turn the reply into JSON text. Some endpoints decode base64 and
 * RC4 with shared_key; the others decode base64 and zlib-inflate. The worker then either reports a
 * transport error or hands the text to ParseResponse. Short overloads pass null for error,
 * cancellation and progress. Shared state is dataContainer, shared_key and BaseUrl.
 */
namespace CalreTo.LordeNo
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	using LitJson;
	using LitJson.CalreTo;
	using UnityEngine;

	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		// GetPaymentItemListRakuten
		/// <summary>
		/// 楽天決済の決済アイテム情報を取得 
		/// </summary>
		public IEnumerator GetPaymentItemListRakuten(
			int deviceType,
			Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetPaymentItemListRakuten";
			dataContainer.addDebugLog(path);
			// PostTextFromWww copies every commonParameterList entry into this same JsonData. As a
			// result, args.ToJson() in the debug error message below also shows the common
			// parameters.
			JsonData args = new JsonData();
			args["device_type"] = deviceType;

			// PostTextFromWww's callbacks assign exactly one of text and errorWWW, and the other
			// stays null. The worker block relies on that to choose between parsing and error
			// reporting.
			string text = null;
			ApiWwwError errorWWW = null;
			// A non-zero cryptflag makes PostTextFromWww RC4-encrypt the request body with
			// shared_key plus a fresh per-request token. The flag is also sent as a header.
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				// Each yielded step returns control to Unity for one frame until the WWW finishes
				// or times out. If throwIfCancelRequested throws, the exception leaves this
				// iterator, nothing after the loop runs, and neither success nor error is called.
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			// Decoding and parsing run off the main thread. Every user callback is then queued
			// back with runOnMainThread, so success and error execute on the main thread.
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
					// Only whether shared_key is empty is logged, never its value.
					Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(empty)" : "(set)"));
				}
				if (text != null)
				{
					// The reply is base64. RC4 with shared_key alone, without the token that keyed
					// the request, deciphers the bytes in place, and they are then read as UTF-8
					// JSON.
					var encCipher = Convert.FromBase64String(text);
					RC4Util.Cipher(ref encCipher, shared_key);
					text = Encoding.UTF8.GetString(encCipher);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				// A null handler is replaced by the class-wide ErrorHandler, so callers of the
				// short overloads, which pass null, still get failures reported.
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						// Every transport failure is reported with the TIMEOUT code, plain HTTP
						// errors included. Debug builds append the URL, the request JSON and the
						// WWW error text to DefaultErrorMessage; release builds show
						// DefaultErrorMessage alone.
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					// The error, user ID and encoded public key are appended to the debug log,
					// which is then saved. This runs on the worker thread while the callback above
					// waits in the main-thread queue.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetPaymentItemListRakuten", text,
					(x) => GetPaymentItemListRakutenResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// 楽天決済のAndroid支払い処理 
		/// </summary>
		public IEnumerator PaymentAndroidRakuten(
			string itemType,
			string orderId,
			string packageName,
			string sku,
			string purchaseTime,
			int purchaseState,
			string developerPayload,
			string token,
			string originalJson,
			string signature,
			Action<PaymentAndroidRakutenResponse> success)
		{ return PaymentAndroidRakuten(itemType, orderId, packageName, sku, purchaseTime, purchaseState, developerPayload, token, originalJson, signature, success, null, null, null); }
		/// <summary>
		/// Sends the purchase record fields unchanged, each under a snake_case key. purchaseState
		/// goes as a JSON number and the other fields as strings. The reply takes the RC4 path,
		/// like GetPaymentItemListRakuten.
		/// </summary>
		public IEnumerator PaymentAndroidRakuten(
			string itemType,
			string orderId,
			string packageName,
			string sku,
			string purchaseTime,
			int purchaseState,
			string developerPayload,
			string token,
			string originalJson,
			string signature,
			Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			// path is both the suffix appended to BaseUrl and the entry written to the debug log,
			// so the log lists the endpoints in call order.
			string path = "/PaymentAndroidRakuten";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["item_type"] = itemType;
			args["order_id"] = orderId;
			args["package_name"] = packageName;
			args["sku"] = sku;
			args["purchase_time"] = purchaseTime;
			args["purchase_state"] = purchaseState;
			args["developer_payload"] = developerPayload;
			args["token"] = token;
			args["original_json"] = originalJson;
			args["signature"] = signature;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(empty)" : "(set)"));
				}
				// text is null here only when the transport failed, and then the errorWWW branch
				// below handles the call.
				if (text != null)
				{
					var encCipher = Convert.FromBase64String(text);
					RC4Util.Cipher(ref encCipher, shared_key);
					text = Encoding.UTF8.GetString(encCipher);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("PaymentAndroidRakuten", text,
					(x) => PaymentAndroidRakutenResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetSpCardList
		public IEnumerator GetSpCardList(
			int spGeneralId,
			Action<GetSpCardListResponse> success)
		{ return GetSpCardList(spGeneralId, success, null, null, null); }
		/// <summary>
		/// This reply is decoded as base64 and then zlib-inflated, with no RC4 step. For that
		/// reason the encText and shared_key verbose logs are absent.
		/// </summary>
		public IEnumerator GetSpCardList(
			int spGeneralId,
			Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetSpCardList";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["sp_general_id"] = spGeneralId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				byte[] content = null;
				// A null text means the transport failed. Decompression is then skipped and the
				// errorWWW branch reports the failure.
				if (text != null)
				{
					content = Convert.FromBase64String(text);
					MemoryStream ms = new MemoryStream(content);
					MemoryStream outStream = new MemoryStream();
					// ZlibStream in Decompress mode inflates the bytes written into it and writes
					// the result to outStream. The true argument keeps outStream from being closed
					// together with the zlib stream.
					var zipdump = new Ionic.Zlib.ZlibStream(outStream, Ionic.Zlib.CompressionMode.Decompress, true);

					// The decoded payload is copied with one Read call into a 512000-byte buffer.
					// fread, the count actually read, bounds what is written to the inflater.
					content = new byte[512000];
					int fread = ms.Read(content, 0, content.Length);
					zipdump.Write(content, 0, fread);
					// Flush pushes the inflated output already produced into outStream before
					// ToArray copies it.
					zipdump.Flush();

					var data = outStream.ToArray();
					text = Encoding.UTF8.GetString(data);
				}

				// Clearing content drops the buffer reference before logging and parsing continue
				// in the same delegate.
				content = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetSpCardList", text,
					(x) => GetSpCardListResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetSpSupporterList
		public IEnumerator GetSpSupporterList(
			int spGeneralId,
			Action<GetSpSupporterListResponse> success)
		{ return GetSpSupporterList(spGeneralId, success, null, null, null); }
		/// <summary>
		/// Takes the same sp_general_id argument as GetSpCardList, but its reply takes the RC4
		/// path, not zlib.
		/// </summary>
		public IEnumerator GetSpSupporterList(
			int spGeneralId,
			Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetSpSupporterList";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["sp_general_id"] = spGeneralId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(empty)" : "(set)"));
				}
				if (text != null)
				{
					var encCipher = Convert.FromBase64String(text);
					RC4Util.Cipher(ref encCipher, shared_key);
					text = Encoding.UTF8.GetString(encCipher);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetSpSupporterList", text,
					(x) => GetSpSupporterListResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetEventRoundOneTop
		public IEnumerator GetEventRoundOneTop(
			int questEventId,
			Action<GetEventRoundOneTopResponse> success)
		{ return GetEventRoundOneTop(questEventId, success, null, null, null); }
		/// <summary>
		/// Uses the zlib path like GetSpCardList. quest_event_id is the only argument sent besides
		/// the common parameters.
		/// </summary>
		public IEnumerator GetEventRoundOneTop(
			int questEventId,
			Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetEventRoundOneTop";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["quest_event_id"] = questEventId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				byte[] content = null;
				if (text != null)
				{
					content = Convert.FromBase64String(text);
					MemoryStream ms = new MemoryStream(content);
					MemoryStream outStream = new MemoryStream();
					// As in GetSpCardList, the inflated bytes collect in outStream, which stays
					// open for ToArray.
					var zipdump = new Ionic.Zlib.ZlibStream(outStream, Ionic.Zlib.CompressionMode.Decompress, true);

					content = new byte[512000];
					int fread = ms.Read(content, 0, content.Length);
					zipdump.Write(content, 0, fread);
					zipdump.Flush();

					var data = outStream.ToArray();
					text = Encoding.UTF8.GetString(data);
				}

				content = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetEventRoundOneTop", text,
					(x) => GetEventRoundOneTopResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetAndroidAchievedList
		public IEnumerator GetAndroidAchievedList(
			Action<GetAndroidAchievedListResponse> success)
		{ return GetAndroidAchievedList(success, null, null, null); }
		/// <summary>
		/// No arguments are added, so the request body holds only what PostTextFromWww merges in
		/// from commonParameterList. Cancellation and progress default to null, so a call with just
		/// success and error also compiles. The reply takes the RC4 path.
		/// </summary>
		public IEnumerator GetAndroidAchievedList(
			Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetAndroidAchievedList";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(empty)" : "(set)"));
				}
				if (text != null)
				{
					var encCipher = Convert.FromBase64String(text);
					RC4Util.Cipher(ref encCipher, shared_key);
					text = Encoding.UTF8.GetString(encCipher);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetAndroidAchievedList", text,
					(x) => GetAndroidAchievedListResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetIosAchievedList
		public IEnumerator GetIosAchievedList(
			Action<GetIosAchievedListResponse> success)
		{ return GetIosAchievedList(success, null, null, null); }
		/// <summary>
		/// Same request as GetAndroidAchievedList except for the path. PostTextFromWww still sends
		/// client_type "android" in the headers.
		/// </summary>
		public IEnumerator GetIosAchievedList(
			Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetIosAchievedList";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(empty)" : "(set)"));
				}
				if (text != null)
				{
					var encCipher = Convert.FromBase64String(text);
					RC4Util.Cipher(ref encCipher, shared_key);
					text = Encoding.UTF8.GetString(encCipher);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetIosAchievedList", text,
					(x) => GetIosAchievedListResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		// GetEventCollaboTop
		public IEnumerator GetEventCollaboTop(
			int questEventId,
			Action<GetEventCollaboTopResponse> success)
		{ return GetEventCollaboTop(questEventId, success, null, null, null); }
		/// <summary>
		/// Zlib path with a quest_event_id argument. As in GetAndroidAchievedList, the cancellation
		/// and progress parameters are optional.
		/// </summary>
		public IEnumerator GetEventCollaboTop(
			int questEventId,
			Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0);
			}

			string path = "/GetEventCollaboTop";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["quest_event_id"] = questEventId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 1;

			// 2いろんな調整を行いながら、結果を受け取る
			foreach (var step in PostTextFromWww(
					BaseUrl + path, args,
					throwIfCancelRequested, reportProgress,
					cryptflag,
					x => text = x,
					x => errorWWW = x))
			{
				yield return step;
			}

			if (reportProgress != null)
			{
				reportProgress(1.0f);
			}

			// Inflation, logging and parsing run off the main thread here too; only the callbacks
			// return to it.
			ThreadUtil.runOnWorkerThread(delegate
			{
				byte[] content = null;
				if (text != null)
				{
					content = Convert.FromBase64String(text);
					MemoryStream ms = new MemoryStream(content);
					MemoryStream outStream = new MemoryStream();
					var zipdump = new Ionic.Zlib.ZlibStream(outStream, Ionic.Zlib.CompressionMode.Decompress, true);

					content = new byte[512000];
					int fread = ms.Read(content, 0, content.Length);
					zipdump.Write(content, 0, fread);
					zipdump.Flush();

					var data = outStream.ToArray();
					text = Encoding.UTF8.GetString(data);
				}

				content = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() =>
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT,
						DefaultErrorMessage + (Debug.isDebugBuild ?
						"\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// レスポンスを解析する
					ParseResponse("GetEventCollaboTop", text,
					(x) => GetEventCollaboTopResponse.Parse(x),
					(x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// デバイストークンのチェック。
		/// </summary>
		public IEnumerator CheckDeviceToken(
			string deviceId,
			Action<CheckDeviceTokenResponse> success)
		{ return CheckDeviceToken(deviceId, success, null, null, null); }
	}
}

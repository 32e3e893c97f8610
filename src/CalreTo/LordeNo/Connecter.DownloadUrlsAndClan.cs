/*
 * Client calls that fetch download URL lists and read or change clan data. Each call is a
 * coroutine that posts a JSON body to BaseUrl plus its path. A full overload reports progress 0,
 * yields every step of PostTextFromWww while its callbacks store the reply text or an ApiWwwError,
 * and then reports 1. Decoding, parsing and the callbacks run in a lambda given to
 * ThreadUtil.runOnWorkerThread. On a transport error the lambda sends a TIMEOUT error to the main
 * thread, saves the debug log and returns; otherwise it hands the UTF-8 text to ParseResponse with
 * the response type's Parse. Short overloads pass null for error, cancellation and progress.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// The download list and clan requests of ConnecterInterface. Each reply is base64 of RC4 with
	/// shared_key, as for the other clan requests.
	/// </summary>
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Only a full overload exists for this request. error must be passed positionally but may
		/// be null, and cancellation and progress default to null. The three numbers go into the
		/// body unchanged.
		/// </summary>
		public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetDownloadUrlList";
			dataContainer.addDebugLog("/GetDownloadUrlList");
			var args = new JsonData();
			// Keys use snake_case. For example, clientVer 10, resourceVer 3 and devicetype 1 give
			// client_ver 10, resource_ver 3 and devicetype 1 in the body.
			args["client_ver"] = clientVer;
			args["resource_ver"] = resourceVer;
			args["devicetype"] = devicetype;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			// cryptflag is always 1 when it is passed on; the 0 initializer is overwritten before
			// any use.
			cryptflag = 1;
			// Each step of the network enumeration is yielded back unchanged, so a caller driving
			// this enumerator waits on the same steps. text or errorWWW is set by the time the
			// loop finishes.
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			// Progress 1 is reported when the network part is done, before the worker-thread
			// lambda decodes or parses anything.
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			// The lambda is queued and the coroutine then finishes, so completion is signalled
			// only through success or error, never through the enumerator.
			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					// The reply is logged while it is still base64, before deciphering, and only
					// when verbose logging is on.
					Debug.Log("encText    : " + text);
				}
				// A null text skips decoding. Invalid base64 makes Convert.FromBase64String throw
				// FormatException inside the lambda, before ParseResponse is reached.
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					// RC4Util.Cipher gets the array by ref, and the string is built from whatever
					// array it leaves. It uses the shared_key value as it stands when the lambda
					// runs.
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// A null error is replaced here, before either branch, so the main-thread call and
				// ParseResponse both get ErrorHandler, because the lambdas share the captured
				// parameter.
				if (error == null) {
					error = this.ErrorHandler;
				}
				// errorWWW is checked only after decoding, so any reply text is decoded first and
				// then ignored in the error branch.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// Every transport failure is given Connecter.TIMEOUT. A debug build
						// appends the URL, the JSON body and errorWWW.error on new lines, for
						// example BaseUrl + "/GetDownloadUrlList" followed by the body with
						// client_ver, resource_ver and devicetype.
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					// These lines run on the worker thread right after the callback is scheduled
					// and do not wait for it. saveDebugLog writes the log out, including the user
					// ID and encoded public key.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					// Returning here keeps a failed request from also reaching ParseResponse.
					return;
				}

				// success is wrapped in a lambda that reads it only when ParseResponse invokes it.
				// A null success therefore fails at that point rather than when the request
				// starts.
				this.ParseResponse<GetDownloadUrlListResponse>("GetDownloadUrlList", text, GetDownloadUrlListResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetDownloadUrlListEx with null error, cancellation and progress; failures
		/// then go to ErrorHandler.
		/// </summary>
		public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success)
		{
			return this.GetDownloadUrlListEx(clientVer, resourceVer, devicetype, success, null, null, null);
		}
		/// <summary>
		/// Uses the same body keys as GetDownloadUrlList, sent to /GetDownloadUrlListEx, and parses
		/// the reply as GetDownloadUrlListExResponse.
		/// </summary>
		public IEnumerator GetDownloadUrlListEx(int clientVer, int resourceVer, int devicetype, Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetDownloadUrlListEx";
			dataContainer.addDebugLog("/GetDownloadUrlListEx");
			var args = new JsonData();
			args["client_ver"] = clientVer;
			args["resource_ver"] = resourceVer;
			// devicetype is passed through as given; nothing here limits it to particular values.
			args["devicetype"] = devicetype;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parse is passed as a method group rather than wrapped in a lambda, but
				// ParseResponse receives it the same way.
				this.ParseResponse<GetDownloadUrlListExResponse>("GetDownloadUrlListEx", text, GetDownloadUrlListExResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetFirstDownloadUrlList with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success)
		{
			return this.GetFirstDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
		}
		/// <summary>
		/// Sends the same three version and device keys as the other download-list calls to
		/// /GetFirstDownloadUrlList and parses the reply as GetFirstDownloadUrlListResponse.
		/// </summary>
		public IEnumerator GetFirstDownloadUrlList(int clientVer, int resourceVer, int devicetype, Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetFirstDownloadUrlList";
			dataContainer.addDebugLog("/GetFirstDownloadUrlList");
			var args = new JsonData();
			args["client_ver"] = clientVer;
			args["resource_ver"] = resourceVer;
			args["devicetype"] = devicetype;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetFirstDownloadUrlListResponse>("GetFirstDownloadUrlList", text, GetFirstDownloadUrlListResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of CreateClan; name, summary, styleId and limit are forwarded in order.
		/// </summary>
		public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success)
		{
			return this.CreateClan(name, summary, styleId, limit, success, null, null, null);
		}
		/// <summary>
		/// Posts the new clan's settings to /CreateClan and parses the reply as CreateClanResponse.
		/// </summary>
		public IEnumerator CreateClan(string name, string summary, int styleId, int limit, Action<CreateClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/CreateClan";
			dataContainer.addDebugLog("/CreateClan");
			var args = new JsonData();
			// name and summary are stored as JSON strings and are not checked for length or
			// emptiness here. For example, name "Blue", summary "hi", styleId 2 and limit 30 give
			// name "Blue", summary "hi", style_id 2 and limit 30.
			args["name"] = name;
			args["summary"] = summary;
			args["style_id"] = styleId;
			args["limit"] = limit;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				// Parsing runs only when no transport error was recorded; what a parsed but
				// refused request looks like is left to ParseResponse and
				// CreateClanResponse.Parse.
				this.ParseResponse<CreateClanResponse>("CreateClan", text, CreateClanResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetClan with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetClan(Action<GetClanResponse> success)
		{
			return this.GetClan(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetClan; no clan id is sent, unlike GetClanInfo.
		/// </summary>
		public IEnumerator GetClan(Action<GetClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetClan";
			dataContainer.addDebugLog("/GetClan");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetClanResponse>("GetClan", text, GetClanResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetClanInfo; clanId is forwarded as a long.
		/// </summary>
		public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success)
		{
			return this.GetClanInfo(clanId, success, null, null, null);
		}
		/// <summary>
		/// Posts the requested clan's id to /GetClanInfo and parses the reply as
		/// GetClanInfoResponse.
		/// </summary>
		public IEnumerator GetClanInfo(long clanId, Action<GetClanInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetClanInfo";
			dataContainer.addDebugLog("/GetClanInfo");
			var args = new JsonData();
			// clanId stays a long in the body, so ids above int.MaxValue are sent in full. For
			// example, 42 gives {"clan_id":42}, which a debug-build error message shows after the
			// URL.
			args["clan_id"] = clanId;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetClanInfoResponse>("GetClanInfo", text, GetClanInfoResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetClanBase with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetClanBase(Action<GetClanBaseResponse> success)
		{
			return this.GetClanBase(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetClanBase and parses the reply as GetClanBaseResponse.
		/// </summary>
		public IEnumerator GetClanBase(Action<GetClanBaseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetClanBase";
			dataContainer.addDebugLog("/GetClanBase");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetClanBaseResponse>("GetClanBase", text, GetClanBaseResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetClanEquip with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success)
		{
			return this.GetClanEquip(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetClanEquip and parses the reply as GetClanEquipResponse.
		/// </summary>
		public IEnumerator GetClanEquip(Action<GetClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetClanEquip";
			dataContainer.addDebugLog("/GetClanEquip");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetClanEquipResponse>("GetClanEquip", text, GetClanEquipResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of ContributionClanEquip; equipId and value are forwarded in order.
		/// </summary>
		public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success)
		{
			return this.ContributionClanEquip(equipId, value, success, null, null, null);
		}
		/// <summary>
		/// Posts an equipment id and an amount to /ContributionClanEquip and parses the reply as
		/// ContributionClanEquipResponse.
		/// </summary>
		public IEnumerator ContributionClanEquip(int equipId, int value, Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/ContributionClanEquip";
			dataContainer.addDebugLog("/ContributionClanEquip");
			var args = new JsonData();
			// Neither number is range-checked here, so 0 or a negative value reaches the body
			// unchanged. For example, equipId 7 and value 100 give equip_id 7 and value 100.
			args["equip_id"] = equipId;
			args["value"] = value;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<ContributionClanEquipResponse>("ContributionClanEquip", text, ContributionClanEquipResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanName; clanName is forwarded as given.
		/// </summary>
		public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success)
		{
			return this.UpdateClanName(clanName, success, null, null, null);
		}
		/// <summary>
		/// Posts the new name to /UpdateClanName and parses the reply as UpdateClanNameResponse.
		/// </summary>
		public IEnumerator UpdateClanName(string clanName, Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanName";
			dataContainer.addDebugLog("/UpdateClanName");
			var args = new JsonData();
			// The name is sent under clan_name as typed, without trimming or a length check in
			// this method.
			args["clan_name"] = clanName;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanNameResponse>("UpdateClanName", text, UpdateClanNameResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanProfile; clanProfile is forwarded as given.
		/// </summary>
		public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success)
		{
			return this.UpdateClanProfile(clanProfile, success, null, null, null);
		}
		/// <summary>
		/// Posts the profile text to /UpdateClanProfile under clan_profile and parses the reply as
		/// UpdateClanProfileResponse.
		/// </summary>
		public IEnumerator UpdateClanProfile(string clanProfile, Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanProfile";
			dataContainer.addDebugLog("/UpdateClanProfile");
			var args = new JsonData();
			args["clan_profile"] = clanProfile;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanProfileResponse>("UpdateClanProfile", text, UpdateClanProfileResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanMemo; clanMemo is forwarded as given.
		/// </summary>
		public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success)
		{
			return this.UpdateClanMemo(clanMemo, success, null, null, null);
		}
		/// <summary>
		/// Posts the memo text to /UpdateClanMemo under clan_memo and parses the reply as
		/// UpdateClanMemoResponse.
		/// </summary>
		public IEnumerator UpdateClanMemo(string clanMemo, Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanMemo";
			dataContainer.addDebugLog("/UpdateClanMemo");
			var args = new JsonData();
			args["clan_memo"] = clanMemo;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanMemoResponse>("UpdateClanMemo", text, UpdateClanMemoResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanPlan; plan is forwarded as an int.
		/// </summary>
		public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success)
		{
			return this.UpdateClanPlan(plan, success, null, null, null);
		}
		/// <summary>
		/// Posts plan to /UpdateClanPlan as a plain number and parses the reply as
		/// UpdateClanPlanResponse.
		/// </summary>
		public IEnumerator UpdateClanPlan(int plan, Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanPlan";
			dataContainer.addDebugLog("/UpdateClanPlan");
			var args = new JsonData();
			args["plan"] = plan;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanPlanResponse>("UpdateClanPlan", text, UpdateClanPlanResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanAddLimit; addLimit is forwarded as an int.
		/// </summary>
		public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success)
		{
			return this.UpdateClanAddLimit(addLimit, success, null, null, null);
		}
		/// <summary>
		/// Posts addLimit under add_limit to /UpdateClanAddLimit. For example, 5 gives
		/// {"add_limit":5}, and the reply is parsed as UpdateClanAddLimitResponse.
		/// </summary>
		public IEnumerator UpdateClanAddLimit(int addLimit, Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanAddLimit";
			dataContainer.addDebugLog("/UpdateClanAddLimit");
			var args = new JsonData();
			args["add_limit"] = addLimit;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanAddLimitResponse>("UpdateClanAddLimit", text, UpdateClanAddLimitResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanBattleSchedule; schedule is forwarded as an int.
		/// </summary>
		public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success)
		{
			return this.UpdateClanBattleSchedule(schedule, success, null, null, null);
		}
		/// <summary>
		/// Posts schedule to /UpdateClanBattleSchedule unchanged and parses the reply as
		/// UpdateClanBattleScheduleResponse.
		/// </summary>
		public IEnumerator UpdateClanBattleSchedule(int schedule, Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanBattleSchedule";
			dataContainer.addDebugLog("/UpdateClanBattleSchedule");
			var args = new JsonData();
			args["schedule"] = schedule;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanBattleScheduleResponse>("UpdateClanBattleSchedule", text, UpdateClanBattleScheduleResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetClanMember with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetClanMember(Action<GetClanMemberResponse> success)
		{
			return this.GetClanMember(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetClanMember; unlike GetOtherClanMember, it names no clan.
		/// </summary>
		public IEnumerator GetClanMember(Action<GetClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetClanMember";
			dataContainer.addDebugLog("/GetClanMember");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetClanMemberResponse>("GetClanMember", text, GetClanMemberResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of GetOtherClanMember; targetClanId is forwarded as a long.
		/// </summary>
		public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success)
		{
			return this.GetOtherClanMember(targetClanId, success, null, null, null);
		}
		/// <summary>
		/// Posts the other clan's id under target_clan_id to /GetOtherClanMember and parses the
		/// reply as GetOtherClanMemberResponse.
		/// </summary>
		public IEnumerator GetOtherClanMember(long targetClanId, Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/GetOtherClanMember";
			dataContainer.addDebugLog("/GetOtherClanMember");
			var args = new JsonData();
			// targetClanId keeps its long value in the body, the same way clan_id does in
			// GetClanInfo.
			args["target_clan_id"] = targetClanId;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<GetOtherClanMemberResponse>("GetOtherClanMember", text, GetOtherClanMemberResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanMemberJob; targetUserId and job are forwarded in order.
		/// </summary>
		public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success)
		{
			return this.UpdateClanMemberJob(targetUserId, job, success, null, null, null);
		}
		/// <summary>
		/// Posts a member's user id and job number to /UpdateClanMemberJob and parses the reply as
		/// UpdateClanMemberJobResponse.
		/// </summary>
		public IEnumerator UpdateClanMemberJob(string targetUserId, int job, Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/UpdateClanMemberJob";
			dataContainer.addDebugLog("/UpdateClanMemberJob");
			var args = new JsonData();
			// The user id is sent as a JSON string and the job as a number. For example, "u1" and
			// 2 give target_user_id "u1" and job 2.
			args["target_user_id"] = targetUserId;
			args["job"] = job;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if( text != null ) {
					byte[] encByteArray = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref encByteArray, shared_key);
					text = Encoding.UTF8.GetString(encByteArray);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT,
							this.DefaultErrorMessage
							+ (Debug.isDebugBuild? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null,
							errorWWW
						);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}

				this.ParseResponse<UpdateClanMemberJobResponse>("UpdateClanMemberJob", text, UpdateClanMemberJobResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short form of UpdateClanMemberDefender: forwards targetUserId and passes null for error,
		/// cancellation and progress to the full overload.
		/// </summary>
		public IEnumerator UpdateClanMemberDefender(string targetUserId, Action<UpdateClanMemberDefenderResponse> success)
		{
			return this.UpdateClanMemberDefender(targetUserId, success, null, null, null);
		}
	}
}

/*
 * Builds a client for a game server that takes JSON sent by POST, and implements its setup and
 * login calls. Each call is a coroutine: it reports progress 0 and builds a JsonData argument
 * object. It then re-yields every step of PostTextFromWww while two callbacks capture either the
 * response body or an ApiWwwError, reports progress 1, and hands the rest to a worker thread.
 * There, calls that send flag 1 Base64-decode the body and decipher it with shared_key; the result
 * is then either routed to the error handler on the main thread or parsed by ParseResponse into
 * the typed success callback. BaseUrl, DefaultErrorMessage, ErrorHandler and shared_key are shared
 * state read by every call.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Stores the root that every endpoint path is appended to. DefaultErrorMessage starts
		/// empty, so failure messages in non-debug builds stay empty until a caller sets one.
		/// </summary>
		public Connecter(string baseUrl)
		{
			this.BaseUrl = baseUrl;
			this.DefaultErrorMessage = string.Empty;
			// Lets LitJson fill int?, double and double? members from plain JSON integers, so a
			// number that arrives without a fraction can still land in such a member. JsonMapper
			// is static, so these registrations apply to the whole process, and each new Connecter
			// registers them again.
			JsonMapper.RegisterImporter<int, int?>((int value) => { return value; });
			JsonMapper.RegisterImporter<int, double>((int value) => { return value; });
			JsonMapper.RegisterImporter<int, double?>((int value) => { return value; });
     	}

		/// <summary>
		/// Version strings kept only for callers through the accessors below; both start as empty
		/// strings rather than null.
		/// </summary>
		private string client_version = string.Empty;
		private string server_version = string.Empty;

		/// <summary>
		/// Every call that sends flag 1 reads shared_key on the worker thread after its response
		/// arrives. The key must therefore be set before such a response is decoded, and changing
		/// it while a request is in flight changes how that reply is deciphered.
		/// </summary>
		public void setSharedKey(string key)
		{
			shared_key = key;
		}

		public string getSharedKey()
		{
			return shared_key;
		}

		/// <summary>
		/// Plain accessor pair for session_id; no call in this file reads it.
		/// </summary>
		public void setSessionId(string key)
		{
			session_id = key;
		}

		public string getSessionId()
		{
			return session_id;
		}

		public void setClientVersion(string ver)
		{
			this.client_version = ver;
		}

		public string getClientVersion()
		{
			return this.client_version;
		}

		public void setServerVersion(string ver)
		{
			this.server_version = ver;
		}

		public string getServerVersion()
		{
			return this.server_version;
		}

		/// <summary>
		/// Each request goes to BaseUrl followed by a path that begins with a slash, e.g. a BaseUrl
		/// ending in "/api" gives ".../api/Login".
		/// </summary>
		public string BaseUrl { get; set; }

		public Action<string> Logger { get; set; }

		/// <summary>
		/// Forwards the message to Logger when one is set and drops it silently otherwise.
		/// </summary>
		private void Log(string log)
		{
			if (this.Logger != null) {
				this.Logger (log);
			}
		}

		/// <summary>
		/// Fired only through the explicit IResponseRaiser implementation below, so only code that
		/// holds this object as an IResponseRaiser can raise it.
		/// </summary>
		public event Action<JsonData> Responded;

		void IResponseRaiser.RaiseResponded(JsonData jsonData)
		{
			// The null check keeps raising the event from throwing when nobody has subscribed.
			if (this.Responded != null) {
				this.Responded (jsonData);
			}
		}

		/// <summary>
		/// Optional string transform. Validate returns its result, or returns the input unchanged
		/// when no hook is set.
		/// </summary>
		public Func<string, string> CustomValidator { get; set; }

		private string Validate(string source)
		{
			if (this.CustomValidator != null) {
				return this.CustomValidator (source);
			}
			return source;
		}

		/// <summary>
		/// Name/value pairs meant for every request. The field is readonly, so the dictionary
		/// instance is never replaced; only its entries change.
		/// </summary>
		private readonly Dictionary<string, string> commonParameterList = new Dictionary<string, string>();

		public void AddCommonParameter(string key, string value)
		{
			// Indexer assignment adds or overwrites, so adding a key that already exists replaces
			// its value instead of throwing.
			this.commonParameterList[key] = value;
		}

		/// <summary>
		/// Returns the removed value, or an empty string when the key is absent. Example: after
		/// AddCommonParameter("lang", "en"), the first removal of "lang" yields "en" and a second
		/// removal yields "".
		/// </summary>
		public string RemoveCommonParameter(string key)
		{
			var value = string.Empty;
			if (this.commonParameterList.ContainsKey(key)) {
				value = this.commonParameterList[key];
				this.commonParameterList.Remove(key);
			}
			return value;
		}

		public string DefaultErrorMessage { get; set; }
		
		/// <summary>
		/// Fallback for every call whose error argument is null. The short overloads always pass
		/// null, so they depend entirely on this handler.
		/// </summary>
		public RpcoderErrorHandler ErrorHandler { get; set; }

		/// <summary>
		/// Appends the separator for the next query parameter: an empty string becomes "?", and
		/// "a=1" becomes "a=1&amp;". Only string.Empty counts as empty, so a null source becomes
		/// "&amp;".
		/// </summary>
		private string AddQueryDelimiter(string source)
		{
			if (source == string.Empty) {
				source += "?";
			} else {
				source += "&";
			}
			return source;
		}

		/// <summary>
		/// Short overload that passes null for the error handler, the cancel check and the progress
		/// reporter.
		/// </summary>
		public IEnumerator CheckClientVersion(int clientVersion, int devicetype, Action<CheckClientVersionResponse> success)
		{
			return this.CheckClientVersion(clientVersion, devicetype, success, null, null, null);
		}
		public IEnumerator CheckClientVersion(int clientVersion, int devicetype, Action<CheckClientVersionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Progress is set to 0 here and to 1 after the transfer. Any value in between can come
			// only from PostTextFromWww, which receives the same reporter.
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/CheckClientVersion";
			// Records the endpoint in the container's debug log, which saveDebugLog writes out if
			// the call fails.
			dataContainer.addDebugLog("/CheckClientVersion");
			var args = new JsonData();
			args["client_version"] = clientVersion;
			args["devicetype"] = devicetype;
			string text = null;
			ApiWwwError errorWWW = null;
			// This call sends flag 0, and its reply is parsed as received, with no Base64 or
			// cipher step.
			var cryptflag = 0;
			// Each yielded transfer step is passed up so the caller's coroutine waits on it. The
			// two lambdas store the body or the error in the locals read on the worker thread.
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			// Logging, error dispatch and parsing run off the main thread; only the error callback
			// is queued back to the main thread.
			ThreadUtil.runOnWorkerThread(() =>
			{
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// This reassigns the captured parameter, so ParseResponse below also receives the
				// fallback handler.
				if (error == null) {
					error = this.ErrorHandler;
				}
				// A transport failure is always reported with Connecter.TIMEOUT. Debug builds
				// append the full URL, the JSON arguments and the raw error text to
				// DefaultErrorMessage.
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
					// These debug-log writes run on the worker thread and are not ordered with the
					// main-thread callback queued just above.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					// Returning here skips ParseResponse, so success is never invoked after a
					// transport error.
					return;
				}

				// ParseResponse receives the endpoint name, the body, the response type's static
				// Parse and the error handler; success is wrapped so that it receives the parsed
				// response.
				this.ParseResponse<CheckClientVersionResponse>("CheckClientVersion", text, CheckClientVersionResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; the error handler, cancel check and progress reporter are passed as
		/// null.
		/// </summary>
		public IEnumerator FirstAuth(string encData, Action<FirstAuthResponse> success)
		{
			return this.FirstAuth(encData, success, null, null, null);
		}
		/// <summary>
		/// Sends encData unchanged with flag 0 and parses the reply without deciphering it, so this
		/// call never reads shared_key.
		/// </summary>
		public IEnumerator FirstAuth(string encData, Action<FirstAuthResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/FirstAuth";
			dataContainer.addDebugLog("/FirstAuth");
			var args = new JsonData();
			args["encData"] = encData;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			foreach (var x in (this.PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))) {
				yield return x;
			}
			
			if (reportProgress != null) {
				reportProgress(1.0f);
			}			

			ThreadUtil.runOnWorkerThread(() =>
			{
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

				this.ParseResponse<FirstAuthResponse>("FirstAuth", text, FirstAuthResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments, so failures go to
		/// ErrorHandler.
		/// </summary>
		public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success)
		{
			return this.RegistUser(username, devicetype, deviceinfo, success, null, null, null);
		}
		/// <summary>
		/// Unlike most full overloads here, the last three parameters have no defaults, so every
		/// argument must be passed.
		/// </summary>
		public IEnumerator RegistUser(string username, int devicetype, string deviceinfo, Action<RegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/RegistUser";
			dataContainer.addDebugLog("/RegistUser");
			var args = new JsonData();
			args["username"] = username;
			args["devicetype"] = devicetype;
			args["deviceinfo"] = deviceinfo;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			// Flag 1 pairs with the decoding step below, which expects a Base64 body that must be
			// deciphered.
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
					// Logs the body while it is still encoded; the plain text is logged again
					// after deciphering.
					Debug.Log("encText    : " + text);
				}
				// A null body skips decoding. Otherwise the Base64 text is decoded to bytes,
				// deciphered in place with shared_key by RC4Util.Cipher (through ref), and read as
				// UTF-8.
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

				this.ParseResponse<RegistUserResponse>("RegistUser", text, RegistUserResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments.
		/// </summary>
		public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success)
		{
			return this.RunFirstGacha(success, null, null, null);
		}
		/// <summary>
		/// Sends no arguments of its own: args stays an empty JsonData. The reply goes through the
		/// shared_key decipher step.
		/// </summary>
		public IEnumerator RunFirstGacha(Action<RunFirstGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/RunFirstGacha";
			dataContainer.addDebugLog("/RunFirstGacha");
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

				this.ParseResponse<RunFirstGachaResponse>("RunFirstGacha", text, RunFirstGachaResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments.
		/// </summary>
		public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success)
		{
			return this.Login(accountId, devicetype, deviceinfo, success, null, null, null);
		}
		/// <summary>
		/// Sends account_id, devicetype and deviceinfo with flag 1. The reply is deciphered with
		/// shared_key, so that key must be in place before the response is processed.
		/// </summary>
		public IEnumerator Login(string accountId, int devicetype, string deviceinfo, Action<LoginResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/Login";
			dataContainer.addDebugLog("/Login");
			var args = new JsonData();
			args["account_id"] = accountId;
			args["devicetype"] = devicetype;
			args["deviceinfo"] = deviceinfo;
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

				this.ParseResponse<LoginResponse>("Login", text, LoginResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments.
		/// </summary>
		public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success)
		{
			return this.CheckUserName(username, success, null, null, null);
		}
		/// <summary>
		/// Sends only the username. The last three parameters have no defaults, and the reply is
		/// deciphered like Login's.
		/// </summary>
		public IEnumerator CheckUserName(string username, Action<CheckUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/CheckUserName";
			dataContainer.addDebugLog("/CheckUserName");
			var args = new JsonData();
			args["username"] = username;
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

				this.ParseResponse<CheckUserNameResponse>("CheckUserName", text, CheckUserNameResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments.
		/// </summary>
		public IEnumerator CheckLoginPermission(Action<CheckLoginPermissionResponse> success)
		{
			return this.CheckLoginPermission(success, null, null, null);
		}
		/// <summary>
		/// Empty argument object with flag 1; the reply follows the same decipher, error and parse
		/// steps as Login.
		/// </summary>
		public IEnumerator CheckLoginPermission(Action<CheckLoginPermissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/CheckLoginPermission";
			dataContainer.addDebugLog("/CheckLoginPermission");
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

				this.ParseResponse<CheckLoginPermissionResponse>("CheckLoginPermission", text, CheckLoginPermissionResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Short overload; null error, cancel and progress arguments.
		/// </summary>
		public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success)
		{
			return this.SetDeviceToken(devicetype, deviceinfo, deviceToken, success, null, null, null);
		}
		/// <summary>
		/// The JSON key is device_token while the parameter is deviceToken; the names placed in
		/// args are the ones sent.
		/// </summary>
		public IEnumerator SetDeviceToken(int devicetype, string deviceinfo, string deviceToken, Action<SetDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress(0.0f);
			}
			var path = "/SetDeviceToken";
			dataContainer.addDebugLog("/SetDeviceToken");
			var args = new JsonData();
			args["devicetype"] = devicetype;
			args["deviceinfo"] = deviceinfo;
			args["device_token"] = deviceToken;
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

				this.ParseResponse<SetDeviceTokenResponse>("SetDeviceToken", text, SetDeviceTokenResponse.Parse, x => {
					success(x);
				}, error);
			});
		}
		/// <summary>
		/// Passes null for the error handler, the cancel check and the progress reporter to the
		/// full overload.
		/// </summary>
		public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success)
		{
			return this.GetLayoutXml(xmlName, success, null, null, null);
		}
	}
}

/*
 * Sends clan-recruit and scout requests to the server as Unity coroutines. Each long overload
 * builds a JsonData body and runs PostTextFromWww by re-yielding its steps. It then hands the
 * reply to a worker thread, which base64-decodes it, runs RC4Util.Cipher over the bytes with
 * shared_key and reads the result as UTF-8. A transport error goes to the caller's handler, or to
 * ErrorHandler, with code TIMEOUT on the main thread, and is also written to dataContainer's debug
 * log. Otherwise ParseResponse turns the text into the typed response for the success callback.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;

namespace CalreTo.LordeNo
{
	public partial class Connecter: ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// This is an iterator, so none of its body runs until the caller first advances it,
		/// normally by starting it as a coroutine. That includes the progress report of 0 and the
		/// debug-log entry.
		/// </summary>
		public IEnumerator UpdateClanMemberDefender (string targetUserId, Action<UpdateClanMemberDefenderResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			// path is reused for the request URL and, in debug builds, for the error message.
			var path = "/UpdateClanMemberDefender";
			dataContainer.addDebugLog ("/UpdateClanMemberDefender");

			var args = new JsonData ();
			// args is also captured by the error branch, which serializes it with ToJson into the
			// debug-build message.
			args ["target_user_id"] = targetUserId;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			// Every method in this file passes 1 as cryptflag. The response handling below always
			// base64-decodes and ciphers, whatever the flag.
			cryptflag = 1;


			// Each step of PostTextFromWww is re-yielded, so the caller's coroutine waits on the
			// request. The result arrives only through the two setter lambdas, and encText and
			// errorWWW are read only after this loop finishes.
			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			// Progress reaches 1 once the request loop ends, on failure as well as success, and
			// before the reply is decoded or parsed.
			if (reportProgress != null) {
				reportProgress (1f);
			}

			// Decoding, logging and parsing are handed to ThreadUtil.runOnWorkerThread rather than
			// done in the coroutine's steps.
			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				// text stays null when no body was received. If errorWWW is also null, that null
				// is what ParseResponse receives.
				string text = null;
				if (encText != null) {
					// Order matters: decode the base64, transform the bytes in place with
					// shared_key, then read UTF-8. A string that is not valid base64 makes
					// Convert.FromBase64String throw a FormatException inside this worker lambda.
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				// The fallback is stored in the captured parameter, so the main-thread error call
				// and ParseResponse below both use the same handler.
				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					// Only the handler call is sent to the main thread; the debug-log writes after
					// it run on the worker thread.
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// Every transport failure is reported as TIMEOUT. A debug build gets
						// DefaultErrorMessage, a newline, the URL, a space, the request JSON, a
						// newline and the error text. Other builds get DefaultErrorMessage alone.
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					// The error text, the user id and dataContainer.EncodedPublicKey are appended
					// to the debug log, and then saveDebugLog is called.
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// ParseResponse receives the method name, the decoded text, the response
					// type's Parse function, a wrapper around success and the resolved error
					// handler. Which callback fires is decided there.
					this.ParseResponse ("UpdateClanMemberDefender", text, UpdateClanMemberDefenderResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// This overload is not an iterator; it returns the long overload's iterator unstarted, so
		/// no request is made until that is run. Null is passed for the error handler, so
		/// ErrorHandler is used, and the progress checks skip the null progress callback.
		/// </summary>
		public IEnumerator GetRecruitClanList (string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success)
		{
			return GetRecruitClanList (clanName, plan, addLimit, isFree, success, null, null, null);
		}

		/// <summary>
		/// Follows the same request, decode and error path as UpdateClanMemberDefender, differing
		/// only in path and body keys.
		/// </summary>
		public IEnumerator GetRecruitClanList (string clanName, int plan, int addLimit, int isFree, Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/GetRecruitClanList";
			dataContainer.addDebugLog ("/GetRecruitClanList");

			var args = new JsonData ();
			args ["clan_name"] = clanName;
			// plan, add_limit and is_free are stored as ints, so ToJson writes them as JSON
			// numbers, while clan_name is stored as a string.
			args ["plan"] = plan;
			args ["add_limit"] = addLimit;
			args ["is_free"] = isFree;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			// Same re-yield loop as above; encText or errorWWW is read only after it finishes.
			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				// Without a received body, decoding is skipped and null text reaches ParseResponse
				// when there is no transport error either.
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				// A null handler is replaced with ErrorHandler before either branch can use it.
				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// The debug-build message embeds the clan_name, plan, add_limit and
						// is_free values sent, through args.ToJson.
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the GetRecruitClanListResponse built by
					// GetRecruitClanListResponse.Parse.
					this.ParseResponse ("GetRecruitClanList", text, GetRecruitClanListResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Returns the long overload's iterator without starting it, passing null for the error
		/// handler, cancellation check and progress callback.
		/// </summary>
		public IEnumerator AddRecruitUser (string clanId, int plan, Action<AddRecruitUserResponse> success)
		{
			return AddRecruitUser (clanId, plan, success, null, null, null);
		}

		public IEnumerator AddRecruitUser (string clanId, int plan, Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/AddRecruitUser";
			dataContainer.addDebugLog ("/AddRecruitUser");

			var args = new JsonData ();
			// clan_id is sent as a string and plan as an int, under the keys the body builds here.
			args ["clan_id"] = clanId;
			args ["plan"] = plan;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			// The cancellation check and progress callback are passed straight through to
			// PostTextFromWww.
			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				// The same base64, shared_key and UTF-8 steps as the other requests; the order
				// cannot change without breaking decoding.
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// The name AddRecruitUser passed here matches the path posted to.
					this.ParseResponse ("AddRecruitUser", text, AddRecruitUserResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Takes only the success callback; the long overload needs no request fields.
		/// </summary>
		public IEnumerator GetRecruitUserList (Action<GetRecruitUserListResponse> success)
		{
			return GetRecruitUserList (success, null, null, null);
		}

		public IEnumerator GetRecruitUserList (Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/GetRecruitUserList";
			dataContainer.addDebugLog ("/GetRecruitUserList");

			// No fields are set. The empty JsonData is still posted and still serialized into
			// debug-build error messages.
			var args = new JsonData ();

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			// The request is driven by the caller's coroutine through these re-yielded steps.
			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				// A transport error takes this branch even if some text was also decoded, and
				// ParseResponse is not called.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the GetRecruitUserListResponse built by
					// GetRecruitUserListResponse.Parse.
					this.ParseResponse ("GetRecruitUserList", text, GetRecruitUserListResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Returns the long overload's iterator unstarted, passing null for the error handler,
		/// cancellation check and progress callback.
		/// </summary>
		public IEnumerator AnswerRecruit (string targetUserId, int answer, Action<AnswerRecruitResponse> success)
		{
			return AnswerRecruit (targetUserId, answer, success, null, null, null);
		}

		public IEnumerator AnswerRecruit (string targetUserId, int answer, Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/AnswerRecruit";
			dataContainer.addDebugLog ("/AnswerRecruit");

			var args = new JsonData ();
			args ["target_user_id"] = targetUserId;
			// answer is stored as an int and written as a JSON number; this code puts no range on
			// it.
			args ["answer"] = answer;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				// Progress reports between 0 and 1 come from PostTextFromWww through
				// reportProgress.
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				// The handler is called with code TIMEOUT on the main thread, and the failure goes
				// to the debug log.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the AnswerRecruitResponse built by
					// AnswerRecruitResponse.Parse.
					this.ParseResponse ("AnswerRecruit", text, AnswerRecruitResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Returns the long overload's iterator unstarted; only plan and the success callback are
		/// supplied.
		/// </summary>
		public IEnumerator AddScoutUser (int plan, Action<AddScoutUserResponse> success)
		{
			return AddScoutUser (plan, success, null, null, null);
		}

		public IEnumerator AddScoutUser (int plan, Action<AddScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/AddScoutUser";
			dataContainer.addDebugLog ("/AddScoutUser");

			var args = new JsonData ();
			// plan is the only body field and is sent as a JSON number.
			args ["plan"] = plan;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				// Decoding happens only when a body was received.
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the AddScoutUserResponse built by
					// AddScoutUserResponse.Parse.
					this.ParseResponse ("AddScoutUser", text, AddScoutUserResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Forwards with null for the error handler, cancellation check and progress callback.
		/// </summary>
		public IEnumerator GetScoutUserList (int plan, Action<GetScoutUserListResponse> success)
		{
			return GetScoutUserList (plan, success, null, null, null);
		}

		public IEnumerator GetScoutUserList (int plan, Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/GetScoutUserList";
			dataContainer.addDebugLog ("/GetScoutUserList");

			var args = new JsonData ();
			// As in AddScoutUser, plan is the only field posted.
			args ["plan"] = plan;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				// ErrorHandler is the default when the caller passes no handler.
				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the GetScoutUserListResponse built by
					// GetScoutUserListResponse.Parse.
					this.ParseResponse ("GetScoutUserList", text, GetScoutUserListResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Forwards the target id and callback, passing null for the error handler, cancellation
		/// check and progress callback.
		/// </summary>
		public IEnumerator DoScoutUser (string targetUserId, Action<DoScoutUserResponse> success)
		{
			return DoScoutUser (targetUserId, success, null, null, null);
		}

		public IEnumerator DoScoutUser (string targetUserId, Action<DoScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/DoScoutUser";
			dataContainer.addDebugLog ("/DoScoutUser");

			var args = new JsonData ();
			// The target is sent under target_user_id, the same key UpdateClanMemberDefender and
			// AnswerRecruit use.
			args ["target_user_id"] = targetUserId;

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				// A transport error skips parsing, so success is never called on this path.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the DoScoutUserResponse built by
					// DoScoutUserResponse.Parse.
					this.ParseResponse ("DoScoutUser", text, DoScoutUserResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Takes only the success callback; the long overload posts an empty body.
		/// </summary>
		public IEnumerator GetScoutClanList (Action<GetScoutClanListResponse> success)
		{
			return GetScoutClanList (success, null, null, null);
		}

		public IEnumerator GetScoutClanList (Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}
			var path = "/GetScoutClanList";
			dataContainer.addDebugLog ("/GetScoutClanList");

			// No fields are set, so only the path tells the server what is being asked.
			var args = new JsonData ();

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;


			foreach (var _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x)=> errorWWW= x)) {
				yield return _;

			}

			if (reportProgress != null) {
				reportProgress (1f);
			}

			ThreadUtil.runOnWorkerThread (() => {
				// deal with web response

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);	
				}

				string text = null;
				// The same decode order applies: base64 first, then the in-place cipher with
				// shared_key, then UTF-8.
				if (encText != null) {
					var byteArray = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref byteArray, shared_key);
					text = Encoding.UTF8.GetString (byteArray);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson () + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();

				}
				else {
					// On success, success gets the GetScoutClanListResponse built by
					// GetScoutClanListResponse.Parse.
					this.ParseResponse ("GetScoutClanList", text, GetScoutClanListResponse.Parse, (x) => success (x), error);
				}
			});
		}
		/// <summary>
		/// Forwards clanId, answer and the callback, passing null for the error handler,
		/// cancellation check and progress callback.
		/// </summary>
		public IEnumerator AnswerScout (string clanId, int answer, Action<AnswerScoutResponse> success)
		{
			return AnswerScout (clanId, answer, success, null, null, null);
		}
	}
}

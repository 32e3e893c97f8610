/*
 * Client calls for the trophy stamp and the difficult-room endpoints. Each call is a coroutine
 * that posts a JSON body to BaseUrl plus a fixed path and delivers the reply through callbacks. A
 * full overload reports progress 0 and re-yields every step of PostTextFromWww, whose two
 * callbacks store either the reply text or an ApiWwwError, then reports 1. Everything after that
 * runs in a lambda given to ThreadUtil.runOnWorkerThread. The lambda base64-decodes the reply,
 * deciphers it in place with RC4Util and the shared_key field, reads it as UTF-8, and passes it to
 * ParseResponse with the response type's static Parse. On a transport error it instead sends an
 * error to the main thread and saves the debug log. The short overloads pass null for error,
 * cancellation and progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Posts an empty JSON object to /GetTrophyStamp. No short overload exists for this call,
		/// so callers pass error, cancellation and progress themselves, and any of them may be
		/// null.
		/// </summary>
		public IEnumerator GetTrophyStamp(Action<GetTrophyStampResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// Progress is only reported when a callback is given; 0 marks the start, before any
			// network step.
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/GetTrophyStamp";

			// The path goes into dataContainer's debug log before the request is sent, so a saved
			// log shows which call preceded a later ERROR entry.
			dataContainer.addDebugLog("/GetTrophyStamp");

			// This call has no parameters, so the body is a JsonData with no keys.
			var args = new JsonData();
			
			// Both locals start null and are filled only by the callbacks given to
			// PostTextFromWww. The worker-thread code later tells success from failure by whether
			// errorWWW is still null.
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			// (1)&(~2)&5 evaluates to 1: 1 & ~2 keeps bit 0 and gives 1, and 1 & 5 is 1. The 0
			// from the line above is always overwritten, so 1 is what gets passed on.
			cryptflag = (1)&(~2)&5;
			
			// Each item PostTextFromWww produces is yielded straight back, so the caller's
			// coroutine waits on the same steps. The code after the loop runs only once the
			// enumeration ends, by which time text or errorWWW holds the outcome. PostTextFromWww
			// is also handed reportProgress and throwIfCancelRequested.
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			// 1 is reported as soon as the network steps finish, before decoding and parsing, so a
			// full bar does not mean success has been called yet.
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			// Decoding and parsing are queued on a worker thread and the coroutine then ends
			// without waiting, so the result reaches the caller only through success or error.
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					// Only whether shared_key is empty is logged, never its value.
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				// A null reply skips deciphering and, with no error recorded, reaches
				// ParseResponse as null. A reply that is not valid base64 makes
				// Convert.FromBase64String throw FormatException here.
				if (text != null) {
					var data = Convert.FromBase64String(text);
					// Cipher takes the array by ref, and the UTF-8 decode reads data afterwards,
					// so the string is built from the deciphered bytes. The key is the shared_key
					// field as it stands when the lambda runs, not when the request was sent.
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				// A null error callback falls back to ErrorHandler. Because the lambdas capture
				// this parameter, both the main-thread call below and ParseResponse receive the
				// substitute.
				if (error == null) {
					error = ErrorHandler;
				}
				
				// Every transport error is reported with the TIMEOUT code, whatever errorWWW.error
				// says.
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// In debug builds the message appends the full URL, the JSON body and the
						// error text, each on a new line; other builds get DefaultErrorMessage
						// alone.
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					// These entries are written on the worker thread right after the callback is
					// scheduled, without waiting for it. saveDebugLog then persists the log, with
					// the user ID and encoded public key, for the failed call.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// Without a transport error, the endpoint name, the decoded text and a lambda
					// calling GetTrophyStampResponse.Parse go to ParseResponse, together with
					// success and the resolved error handler.
					ParseResponse<GetTrophyStampResponse>("GetTrophyStamp", text, (x)=>{return GetTrophyStampResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form: passes null for error, cancellation and progress, so any failure goes to
		/// ErrorHandler.
		/// </summary>
		public IEnumerator DifficultGetTop(Action<DifficultGetTopResponse> success)
		{
			return this.DifficultGetTop(success, null, null, null);
		}

		/// <summary>
		/// Runs the same sequence as GetTrophyStamp against /DifficultGetTop with an empty body;
		/// the reply is parsed as DifficultGetTopResponse.
		/// </summary>
		public IEnumerator DifficultGetTop(Action<DifficultGetTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultGetTop";

			dataContainer.addDebugLog("/DifficultGetTop");

			var args = new JsonData();
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultGetTopResponse>("DifficultGetTop", text, (x)=>{return DifficultGetTopResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultCreateRoom; questId is forwarded unchanged and failures go to
		/// ErrorHandler.
		/// </summary>
		public IEnumerator DifficultCreateRoom(int questId, Action<DifficultCreateRoomResponse> success)
		{
			return this.DifficultCreateRoom(questId, success, null, null, null);
		}

		/// <summary>
		/// Posts to /DifficultCreateRoom with a body holding only the quest id; the reply is parsed
		/// as DifficultCreateRoomResponse.
		/// </summary>
		public IEnumerator DifficultCreateRoom(int questId, Action<DifficultCreateRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultCreateRoom";

			dataContainer.addDebugLog("/DifficultCreateRoom");

			var args = new JsonData();
			// questId is stored under quest_id, so questId 5 serializes as {"quest_id":5}. That
			// same JSON appears after the URL in a debug-build error message.
			args["quest_id"] = questId;
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// The success callback receives a DifficultCreateRoomResponse only when there
					// was no transport error; parse failures are left to ParseResponse and the
					// resolved error handler.
					ParseResponse<DifficultCreateRoomResponse>("DifficultCreateRoom", text, (x)=>{return DifficultCreateRoomResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultGetRoomTop with null error, cancellation and progress.
		/// </summary>
		public IEnumerator DifficultGetRoomTop(Action<DifficultGetRoomTopResponse> success)
		{
			return this.DifficultGetRoomTop(success, null, null, null);
		}

		/// <summary>
		/// Posts an empty body to /DifficultGetRoomTop and parses the reply as
		/// DifficultGetRoomTopResponse.
		/// </summary>
		public IEnumerator DifficultGetRoomTop(Action<DifficultGetRoomTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultGetRoomTop";

			dataContainer.addDebugLog("/DifficultGetRoomTop");

			var args = new JsonData();
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultGetRoomTopResponse>("DifficultGetRoomTop", text, (x)=>{return DifficultGetRoomTopResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultRoomJoin; roomId is forwarded as given.
		/// </summary>
		public IEnumerator DifficultRoomJoin(string roomId, Action<DifficultRoomJoinResponse> success)
		{
			return this.DifficultRoomJoin(roomId, success, null, null, null);
		}

		/// <summary>
		/// Posts to /DifficultRoomJoin with the room id as the only key and parses the reply as
		/// DifficultRoomJoinResponse.
		/// </summary>
		public IEnumerator DifficultRoomJoin(string roomId, Action<DifficultRoomJoinResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultRoomJoin";

			dataContainer.addDebugLog("/DifficultRoomJoin");

			var args = new JsonData();
			// roomId goes into the body as a JSON string under room_id and is not checked here.
			// For example, "r1" gives {"room_id":"r1"}.
			args["room_id"] = roomId;
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultRoomJoinResponse>("DifficultRoomJoin", text, (x)=>{return DifficultRoomJoinResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultRoomExit with null error, cancellation and progress.
		/// </summary>
		public IEnumerator DifficultRoomExit(Action<DifficultRoomExitResponse> success)
		{
			return this.DifficultRoomExit(success, null, null, null);
		}

		/// <summary>
		/// Posts an empty body to /DifficultRoomExit; no room id is sent with this request.
		/// </summary>
		public IEnumerator DifficultRoomExit(Action<DifficultRoomExitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultRoomExit";

			dataContainer.addDebugLog("/DifficultRoomExit");

			var args = new JsonData();
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultRoomExitResponse>("DifficultRoomExit", text, (x)=>{return DifficultRoomExitResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultRoomList with null error, cancellation and progress.
		/// </summary>
		public IEnumerator DifficultRoomList(Action<DifficultRoomListResponse> success)
		{
			return this.DifficultRoomList(success, null, null, null);
		}

		/// <summary>
		/// Posts an empty body to /DifficultRoomList and parses the reply as
		/// DifficultRoomListResponse.
		/// </summary>
		public IEnumerator DifficultRoomList(Action<DifficultRoomListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultRoomList";

			dataContainer.addDebugLog("/DifficultRoomList");

			var args = new JsonData();
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultRoomListResponse>("DifficultRoomList", text, (x)=>{return DifficultRoomListResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultGetQuestSupporterList with null error, cancellation and progress.
		/// </summary>
		public IEnumerator DifficultGetQuestSupporterList(Action<DifficultGetQuestSupporterListResponse> success)
		{
			return this.DifficultGetQuestSupporterList(success, null, null, null);
		}

		/// <summary>
		/// Posts an empty body to /DifficultGetQuestSupporterList; no quest id is sent, and the
		/// reply is parsed as DifficultGetQuestSupporterListResponse.
		/// </summary>
		public IEnumerator DifficultGetQuestSupporterList(Action<DifficultGetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultGetQuestSupporterList";

			dataContainer.addDebugLog("/DifficultGetQuestSupporterList");

			var args = new JsonData();
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultGetQuestSupporterListResponse>("DifficultGetQuestSupporterList", text, (x)=>{return DifficultGetQuestSupporterListResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultStartQuest; questId, deck and supportId are forwarded in the same
		/// order.
		/// </summary>
		public IEnumerator DifficultStartQuest(int questId, int deck, string supportId, Action<DifficultStartQuestResponse> success)
		{
			return this.DifficultStartQuest(questId, deck, supportId, success, null, null, null);
		}

		/// <summary>
		/// Posts to /DifficultStartQuest with three keys and parses the reply as
		/// DifficultStartQuestResponse.
		/// </summary>
		public IEnumerator DifficultStartQuest(int questId, int deck, string supportId, Action<DifficultStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}

			var path = "/DifficultStartQuest";

			dataContainer.addDebugLog("/DifficultStartQuest");

			var args = new JsonData();
			// For example, questId 12, deck 2 and supportId "s9" give quest_id 12, deck 2 and
			// support_id "s9". Only supportId is sent as a string, and none of the three values is
			// checked here.
			args["quest_id"] = questId;
			args["deck"] = deck;
			args["support_id"] = supportId;
			
			string text = null;
			ApiWwwError errorWWW = null;
			
			var cryptflag = 0;
			cryptflag = (1)&(~2)&5;
			
			foreach (var x in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
				text = x;
			}, (x) => {
				errorWWW = x;
			})) yield return x;
			
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			
			
			
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
					Debug.Log ("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
				}
				
				if (text != null) {
					var data = Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = Encoding.UTF8.GetString(data);
				}
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}
				
				if (error == null) {
					error = ErrorHandler;
				}
				
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					ParseResponse<DifficultStartQuestResponse>("DifficultStartQuest", text, (x)=>{return DifficultStartQuestResponse.Parse(x);}, success, error);
				}
			});			
		}


		/// <summary>
		/// Short form of DifficultClearQuest: forwards clearTime and passes null for error,
		/// cancellation and progress to the full overload.
		/// </summary>
		public IEnumerator DifficultClearQuest(int clearTime, Action<DifficultClearQuestResponse> success)
		{
			return this.DifficultClearQuest(clearTime, success, null, null, null);
		}

	}
}

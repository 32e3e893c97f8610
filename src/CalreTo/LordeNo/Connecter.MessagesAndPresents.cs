/*
 * Wraps each message and present endpoint as a coroutine that posts JSON arguments to BaseUrl plus
 * a fixed path and waits on PostTextFromWww. It then hands the reply to a worker thread, where the
 * reply is Base64-decoded, run through RC4Util.Cipher with shared_key and read as UTF-8. The
 * decoded text goes to ParseResponse together with success and error. Every full overload keeps
 * the same order: progress 0, path log, argument building, transport, progress 1, then decode and
 * dispatch. Short overloads only forward with null for the error handler, the cancel check and the
 * progress callback. A null error handler is swapped for ErrorHandler when the reply is handled.
 */
namespace CalreTo.LordeNo {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Collections;
	using LitJson;
	using LitJson.CalreTo;
	using SHA256 = System.Security.Cryptography.SHA256;

	public partial class Connecter: ConnecterInterface, IResponseRaiser {
		/// <summary>
		/// Being an iterator, nothing here runs, not even reportProgress(0) or the path log, until
		/// a coroutine runner first advances the returned enumerator. targetIds is converted by
		/// ToJsonData and message is sent as given. No shorter overload is shown for this call, so
		/// callers pass error, cancel and progress themselves, and each of them may be null.
		/// </summary>
		public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, System.Action<SendMessageResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				// Progress brackets only the transport: 0 here, whatever PostTextFromWww reports
				// in between, and 1 once the reply is in, before any decoding or parsing.
				reportProgress(0);
			}
			string path = "/SendMessage";
			// The path entry comes first in the debug log, so an ERROR!! entry written later
			// follows the call that caused it.
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["target_ids"] = targetIds.ToJsonData();
			args["message"] = message;
			// Both results start null and are set only through the setter lambdas given to
			// PostTextFromWww; they are read only after the loop ends.
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			// cryptflag ends up as 1 in every call in this file and is passed straight to
			// PostTextFromWww.
			cryptflag = 1;
			// Each step of the transport enumerable is yielded again, so the caller's coroutine
			// waits on it. throwIfCancelRequested and reportProgress are handed on unchanged.
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			// Decoding, choice of handler and parsing all happen inside this lambda given to
			// ThreadUtil.runOnWorkerThread. The lambda captures encText, errorWWW, path, args and
			// both callbacks.
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				// When no text arrived, text stays null and is still passed to ParseResponse if
				// there was also no transport error. A malformed Base64 string makes
				// FromBase64String throw a FormatException here, before any handler is chosen.
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		// bytes is passed by ref to RC4Util.Cipher with shared_key, and whatever array
			 		// it leaves behind is what gets read as UTF-8.
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// Assigning the captured parameter means both the error branch and ParseResponse
				// use ErrorHandler when the caller gave none.
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					// Only the error callback is sent to the main thread; the debug-log writes
					// below run on the worker thread.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// Every transport error is reported with code TIMEOUT and a null third
						// argument, with errorWWW passed last. In a debug build the message
						// becomes DefaultErrorMessage + "\n" + BaseUrl + "/SendMessage" + " " +
						// the argument JSON + "\n" + the error text. Otherwise the message is only
						// DefaultErrorMessage.
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					// The user id and encoded public key are written after the error entry, and
					// saveDebugLog is called only once all three entries are in.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// success is wrapped in a lambda, so the delegate is only invoked when
					// ParseResponse passes it a parsed SendMessageResponse. The name given first
					// matches the path without its slash.
					this.ParseResponse<SendMessageResponse>("SendMessage", text, SendMessageResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards with no error handler, cancel check or progress callback, so failures end up at
		/// ErrorHandler. The full overload's iterator is returned as is, so nothing is sent until
		/// it is advanced.
		/// </summary>
		public IEnumerator SendMessageToGuildMember(string message, System.Action<SendMessageToGuildMemberResponse> success) {
			return SendMessageToGuildMember(message, success, null, null, null);
		}
		public IEnumerator SendMessageToGuildMember(string message, System.Action<SendMessageToGuildMemberResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/SendMessageToGuildMember";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			// Only the message field is sent; unlike SendMessage, no target ids go with it.
			args["message"] = message;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			// The decode and dispatch steps are the same as in SendMessage; only the response type
			// and its Parse method differ.
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					this.ParseResponse<SendMessageToGuildMemberResponse>("SendMessageToGuildMember", text, SendMessageToGuildMemberResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards with null error, cancel and progress, leaving failures to ErrorHandler.
		/// </summary>
		public IEnumerator GetMessage(string targetId, int pageNum, string type, System.Action<GetMessageResponse> success) {
			return GetMessage(targetId, pageNum, type, success, null, null, null);
		}
		public IEnumerator GetMessage(string targetId, int pageNum, string type, System.Action<GetMessageResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/GetMessage";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			args["target_id"] = targetId;
			// pageNum goes in as a JSON int, while target_id and type are stored as the strings
			// passed.
			args["page_num"] = pageNum;
			args["type"] = type;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			// The decode and dispatch steps are the same as in SendMessage, with
			// GetMessageResponse.Parse as the parser.
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					this.ParseResponse<GetMessageResponse>("GetMessage", text, GetMessageResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards all four request values with null error, cancel and progress.
		/// </summary>
		public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, System.Action<DeleteMessageResponse> success) {
			return DeleteMessage(messageId, targetId, pageNum, type, success, null, null, null);
		}
		public IEnumerator DeleteMessage(string messageId, string targetId, int pageNum, string type, System.Action<DeleteMessageResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/DeleteMessage";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			// The request carries the same target_id, page_num and type fields as GetMessage, plus
			// message_id, all in one object.
			args["message_id"] = messageId;
			args["target_id"] = targetId;
			args["page_num"] = pageNum;
			args["type"] = type;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					// The DeleteMessageResponse reaches success only after ParseResponse; the
					// transport branch never calls success.
					this.ParseResponse<DeleteMessageResponse>("DeleteMessage", text, DeleteMessageResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards messageId with null error, cancel and progress.
		/// </summary>
		public IEnumerator ReadMessage(string messageId, System.Action<ReadMessageResponse> success) {
			return ReadMessage(messageId, success, null, null, null);
		}
		public IEnumerator ReadMessage(string messageId, System.Action<ReadMessageResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/ReadMessage";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			// message_id is the only field sent.
			args["message_id"] = messageId;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					this.ParseResponse<ReadMessageResponse>("ReadMessage", text, ReadMessageResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Passes the nulls explicitly even though the full overload gives throwIfCancelRequested
		/// and reportProgress null defaults; error has no default, so it must always be given.
		/// </summary>
		public IEnumerator GetPresentList(System.Action<GetPresentListResponse> success) {
			return GetPresentList(success, null, null, null);
		}
		public IEnumerator GetPresentList(System.Action<GetPresentListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/GetPresentList";
			dataContainer.addDebugLog(path);
			// No fields are added, yet args is still what appears in the debug-build error text.
			JsonData args = new JsonData();
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					// The reply of the field-less request is parsed by
					// GetPresentListResponse.Parse through the same ParseResponse path.
					this.ParseResponse<GetPresentListResponse>("GetPresentList", text, GetPresentListResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards targetIds with null error, cancel and progress.
		/// </summary>
		public IEnumerator ReceivePresent(IEnumerable<string> targetIds, System.Action<ReceivePresentResponse> success) {
			return ReceivePresent(targetIds, success, null, null, null);
		}
		public IEnumerator ReceivePresent(IEnumerable<string> targetIds, System.Action<ReceivePresentResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/ReceivePresent";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			// targetIds is turned into the same target_ids field that SendMessage builds, by the
			// same ToJsonData call.
			args["target_ids"] = targetIds.ToJsonData();
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					this.ParseResponse<ReceivePresentResponse>("ReceivePresent", text, ReceivePresentResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards with nulls; unlike ReceivePresent and ReceivePresentMulti, the full overload
		/// below has no default values, so all four arguments are needed there.
		/// </summary>
		public IEnumerator ReceivePresentAll(System.Action<ReceivePresentAllResponse> success) {
			return ReceivePresentAll(success, null, null, null);
		}
		public IEnumerator ReceivePresentAll(System.Action<ReceivePresentAllResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/ReceivePresentAll";
			dataContainer.addDebugLog(path);
			// As with GetPresentList, no fields are set on args.
			JsonData args = new JsonData();
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					this.ParseResponse<ReceivePresentAllResponse>("ReceivePresentAll", text, ReceivePresentAllResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards numRecv and isRecvCard with null error, cancel and progress.
		/// </summary>
		public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, System.Action<ReceivePresentMultiResponse> success) {
			return ReceivePresentMulti(numRecv, isRecvCard, success, null, null, null);
		}
		public IEnumerator ReceivePresentMulti(int numRecv, int isRecvCard, System.Action<ReceivePresentMultiResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/ReceivePresentMulti";
			dataContainer.addDebugLog(path);
			JsonData args = new JsonData();
			// Both numbers are sent as JSON ints exactly as passed. No range check is made here,
			// so a zero or negative numRecv reaches the server unchanged.
			args["num_recv"] = numRecv;
			args["is_recv_card"] = isRecvCard;
			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var e in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => encText = x, (x) => errorWWW = x)) {
				yield return e;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}

			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
				string text = null;
				if (encText != null) {
					byte[] bytes = System.Convert.FromBase64String(encText);
			 		RC4Util.Cipher(ref bytes, shared_key);
			 		text = System.Text.Encoding.UTF8.GetString (bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) { // if not overridden
					error = ErrorHandler;
				}

				if (errorWWW != null) {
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
					// Parsing goes through ReceivePresentMultiResponse.Parse; an error handler
					// left null was already replaced by ErrorHandler above.
					this.ParseResponse<ReceivePresentMultiResponse>("ReceivePresentMulti", text, ReceivePresentMultiResponse.Parse, (x) => success(x), error);
				}
			});
		}
		/// <summary>
		/// Forwards userCardIds to the PayoutCard overload that takes error, cancel and progress,
		/// passing null for all three.
		/// </summary>
		public IEnumerator PayoutCard(IEnumerable<string> userCardIds, System.Action<PayoutCardResponse> success) {
			return PayoutCard(userCardIds, success, null, null, null);
		}
	}
}

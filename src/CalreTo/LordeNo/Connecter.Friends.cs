/*
 * Sends an item-gacha request and the friend requests: list, delete, search, send, view incoming
 * and outgoing, answer and cancel. Each full overload builds LitJson arguments, relays the items
 * PostTextFromWww yields while the request runs, then hands an inline closure to
 * ThreadUtil.runOnWorkerThread. That closure Base64-decodes the reply, runs RC4Util.Cipher over it
 * with shared_key, and then either marshals the error callback to the main thread or gives the
 * text to ParseResponse. In this file the transport error text is copied into a local before that
 * hop. Short overloads only forward their arguments with null error, cancellation and progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// throwIfCancelRequested and reportProgress default to null, so callers may pass only the
		/// first four arguments. For example, itemId 7 and amount 10 post {"item_id":7,"amount":10}
		/// to BaseUrl + "/RunItemGacha".
		/// </summary>
		public IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/RunItemGacha";
			// Recording the path first means a later "ERROR!!" entry in the saved debug log
			// follows the request it belongs to.
			dataContainer.addDebugLog("/RunItemGacha");
			JsonData args = new JsonData();
			args["item_id"] = itemId;
			args["amount"] = amount;
			// Stays null unless the text callback fires; the closure reads it after the request
			// loop has finished.
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			// The flag is always 1 by the time it is passed on.
			cryptflag = 1;
			// Each object PostTextFromWww yields is passed up unchanged. The two delegates store
			// the reply text or the ApiWwwError in the locals above.
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			// Progress ends at 1 before decoding starts, so it tracks only the network phase and
			// not parsing.
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			// The closure captures path, args, error and both result locals, and runs decoding and
			// parsing off the caller's thread. The coroutine ends right after this hand-off, so
			// callers learn the outcome only through success or error.
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					// Only the encrypted reply is printed here; the state of shared_key is not
					// logged.
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				// Decoding is skipped when nothing arrived, so FromBase64String never receives
				// null.
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					// target is passed by ref together with shared_key, and the array left in
					// target is what is read as UTF-8.
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				// Reassigning the captured parameter here means both the transport branch and
				// ParseResponse use ErrorHandler when the caller passed null.
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					// The text is read into a local on the worker thread, and the main-thread
					// delegate logs and reports that local.
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						// Failures use the TIMEOUT code whatever the cause. In a debug build the
						// message becomes DefaultErrorMessage + "\n" + BaseUrl + "/RunItemGacha
						// {"item_id":7,"amount":10}\n" + the error text; otherwise it is
						// DefaultErrorMessage alone.
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					// These worker-thread lines do not wait for the queued callback. They add the
					// error text, user ID and encoded public key, then save the log.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// ParseResponse's type argument is inferred from RunItemGachaResponse.Parse,
					// and the resolved error handler goes with it.
					ParseResponse("RunItemGacha", encodedResponseText, RunItemGachaResponse.Parse, delegate(RunItemGachaResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes null for error, cancellation and progress, so ErrorHandler takes any failure.
		/// </summary>
		public IEnumerator GetFriendList(Action<GetFriendListResponse> success)
		{
			return GetFriendList(success, null, null, null);
		}

		/// <summary>
		/// Posts no arguments and decodes the reply with RC4Util.Cipher before parsing it as
		/// GetFriendListResponse.
		/// </summary>
		public IEnumerator GetFriendList(Action<GetFriendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/GetFriendList";
			dataContainer.addDebugLog("/GetFriendList");
			// No keys are set, so an empty JsonData is posted; in a debug build it is also what
			// ToJson renders in the failure message.
			JsonData args = new JsonData();
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					// The error text is copied before the main-thread hop, as in RunItemGacha.
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Runs only when errorWWW is null; a null encodedResponseText still reaches
					// ParseResponse on this path.
					ParseResponse("GetFriendList", encodedResponseText, GetFriendListResponse.Parse, delegate(GetFriendListResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes targetId and success on, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success)
		{
			return FriendDelete(targetId, success, null, null, null);
		}

		/// <summary>
		/// Removes one friend identified by targetId, which is sent as the string field target_id.
		/// </summary>
		public IEnumerator FriendDelete(string targetId, Action<FriendDeleteResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/FriendDelete";
			dataContainer.addDebugLog("/FriendDelete");
			JsonData args = new JsonData();
			// For example, targetId "u1" posts {"target_id":"u1"}.
			args["target_id"] = targetId;
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// The decrypted text is parsed as FriendDeleteResponse with the resolved
					// handler.
					ParseResponse("FriendDelete", encodedResponseText, FriendDeleteResponse.Parse, delegate(FriendDeleteResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes dispId and success on, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success)
		{
			return FriendSearch(dispId, success, null, null, null);
		}

		/// <summary>
		/// Searches by the string dispId, which is sent under disp_id rather than as a user id.
		/// </summary>
		public IEnumerator FriendSearch(string dispId, Action<FriendSearchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/FriendSearch";
			dataContainer.addDebugLog("/FriendSearch");
			JsonData args = new JsonData();
			// For example, dispId "123456" posts {"disp_id":"123456"}.
			args["disp_id"] = dispId;
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// A successful search result reaches success as a FriendSearchResponse.
					ParseResponse("FriendSearch", encodedResponseText, FriendSearchResponse.Parse, delegate(FriendSearchResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes toUserIds and success on, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator FriendRequest(IEnumerable<string> toUserIds, Action<FriendRequestResponse> success)
		{
			return FriendRequest(toUserIds, success, null, null, null);
		}

		/// <summary>
		/// Sends one request carrying a list of recipients rather than one request per user.
		/// </summary>
		public IEnumerator FriendRequest(IEnumerable<string> toUserIds, Action<FriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/FriendRequest";
			dataContainer.addDebugLog("/FriendRequest");
			JsonData args = new JsonData();
			// The sequence is turned into a JsonData value by the ToJsonData extension and stored
			// under to_user_ids.
			args["to_user_ids"] = toUserIds.ToJsonData();
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// The reply is parsed once for the whole batch of recipients.
					ParseResponse("FriendRequest", encodedResponseText, FriendRequestResponse.Parse, delegate(FriendRequestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes null for error, cancellation and progress, so ErrorHandler covers failures.
		/// </summary>
		public IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success)
		{
			return GetFriendRequest(success, null, null, null);
		}

		/// <summary>
		/// Posts no arguments and returns the friend requests as GetFriendRequestResponse after RC4
		/// decoding.
		/// </summary>
		public IEnumerator GetFriendRequest(Action<GetFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/GetFriendRequest";
			dataContainer.addDebugLog("/GetFriendRequest");
			JsonData args = new JsonData();
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						// In a debug build the message shows the path and an empty argument
						// object, because this request sends no fields.
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					ParseResponse("GetFriendRequest", encodedResponseText, GetFriendRequestResponse.Parse, delegate(GetFriendRequestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes null for error, cancellation and progress, so ErrorHandler covers failures.
		/// </summary>
		public IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success)
		{
			return GetFriendTargetRequest(success, null, null, null);
		}

		/// <summary>
		/// Posts no arguments, like GetFriendRequest, but targets /GetFriendTargetRequest and
		/// parses GetFriendTargetRequestResponse.
		/// </summary>
		public IEnumerator GetFriendTargetRequest(Action<GetFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/GetFriendTargetRequest";
			dataContainer.addDebugLog("/GetFriendTargetRequest");
			JsonData args = new JsonData();
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// The decrypted text is parsed with GetFriendTargetRequestResponse.Parse.
					ParseResponse("GetFriendTargetRequest", encodedResponseText, GetFriendTargetRequestResponse.Parse, delegate(GetFriendTargetRequestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes targetId, answer and success on, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success)
		{
			return AnswerFriendRequest(targetId, answer, success, null, null, null);
		}

		/// <summary>
		/// Answers the request from targetId, with the choice carried by the answer flag.
		/// </summary>
		public IEnumerator AnswerFriendRequest(string targetId, bool answer, Action<AnswerFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/AnswerFriendRequest";
			dataContainer.addDebugLog("/AnswerFriendRequest");
			JsonData args = new JsonData();
			args["target_id"] = targetId;
			// A bool becomes a JSON boolean, so targetId "u1" with answer true posts
			// {"target_id":"u1","answer":true}.
			args["answer"] = answer;
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// The reply is parsed as AnswerFriendRequestResponse with the resolved error
					// handler.
					ParseResponse("AnswerFriendRequest", encodedResponseText, AnswerFriendRequestResponse.Parse, delegate(AnswerFriendRequestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes targetId and success on, with null error, cancellation and progress.
		/// </summary>
		public IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success)
		{
			return CancelFriendTargetRequest(targetId, success, null, null, null);
		}

		/// <summary>
		/// Sends only target_id, like FriendDelete, but to /CancelFriendTargetRequest.
		/// </summary>
		public IEnumerator CancelFriendTargetRequest(string targetId, Action<CancelFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/CancelFriendTargetRequest";
			dataContainer.addDebugLog("/CancelFriendTargetRequest");
			JsonData args = new JsonData();
			// For example, targetId "u2" posts {"target_id":"u2"}.
			args["target_id"] = targetId;
			string encodedResponseText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				encodedResponseText = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			}))
			{
				yield return item;
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("encText    : " + encodedResponseText);
				}
				if (encodedResponseText != null)
				{
					byte[] target = Convert.FromBase64String(encodedResponseText);
					RC4Util.Cipher(ref target, shared_key);
					encodedResponseText = System.Text.Encoding.UTF8.GetString(target);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					UnityEngine.Debug.Log("text      : " + encodedResponseText);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				if (errorWWW != null)
				{
					string errWwwText = errorWWW.error;
					ThreadUtil.runOnMainThread(delegate
					{
						UnityEngine.Debug.Log("errorText : " + errWwwText);
						error(TIMEOUT, DefaultErrorMessage + (UnityEngine.Debug.isDebugBuild ? ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errWwwText) : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Parsing runs only when no transport error was captured.
					ParseResponse("CancelFriendTargetRequest", encodedResponseText, CancelFriendTargetRequestResponse.Parse, delegate(CancelFriendTargetRequestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}

		/// <summary>
		/// Passes targetIds, message and success on, with null for error, cancellation and
		/// progress, to a six-argument overload.
		/// </summary>
		public IEnumerator SendMessage(IEnumerable<string> targetIds, string message, Action<SendMessageResponse> success)
		{
			return SendMessage(targetIds, message, success, null, null, null);
		}
	}
}

/*
 * Provides the coroutine calls for blacklist listing and editing, the trophy list and rewards, the
 * user change id and password endpoints, and the short form of GetDownloadUrlList, all built on
 * one pattern. Each coroutine posts a JsonData body to BaseUrl plus its path through
 * PostTextFromWww and yields every step to the caller. When the post ends, a worker thread
 * Base64-decodes the reply and runs RC4Util.Cipher over it with shared_key. If errorWWW was set,
 * it returns early through the main-thread error handler; otherwise it hands the text to
 * ParseResponse with the matching Parse delegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using LitJson; // JSON library for Unity
using Ionic.Zip; // for Unity : Ionic.Zip.Unity.dll
using LitJson.CalreTo;
namespace CalreTo.LordeNo {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {
		#region core

		#region GetBlacklistUserList
		/// <summary>
		/// Forwards with null error, cancellation and progress delegates; the error slot is filled
		/// with ErrorHandler on the worker thread.
		/// </summary>
		public IEnumerator GetBlacklistUserList(System.Action<GetBlacklistUserListResponse> success) {
			return GetBlacklistUserList(success, null, null, null);
		}
		/// <summary>
		/// Coroutine with an empty request body; it must be iterated to the end, because the reply
		/// is handled only after PostTextFromWww's last step, and success or error is then called
		/// from ThreadUtil callbacks rather than from the enumerator.
		/// </summary>
		public IEnumerator GetBlacklistUserList(System.Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/GetBlacklistUserList";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			// cryptflag ends as 1 in every method here and is read only by PostTextFromWww.
			int cryptflag = 0;
			cryptflag = 1;
			// The two lambdas store the reply text or the ApiWwwError in locals captured by the
			// worker closure below, and whichever one PostTextFromWww calls decides the branch.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			// The final progress value is sent before decoding, so a caller can see 1 while the
			// reply is still being processed.
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				// Only a non-null reply is decoded: Base64 to bytes, RC4Util.Cipher over those
				// bytes by ref with shared_key, then UTF-8 back to text.
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// The fallback to ErrorHandler happens inside the worker closure, so it covers
				// both the failure branch and ParseResponse.
				if(error == null) {
					error = ErrorHandler;
				}
				// On failure the handler always receives Connecter.TIMEOUT as its code, and the
				// return skips ParseResponse, so success never runs for that call.
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					// These debug log lines run on the worker thread, and saveDebugLog is called
					// only after the user id and encoded public key have been added.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				// Reached only when errorWWW is null; text can still be null here if neither post
				// callback ran, and ParseResponse receives it as it is.
				this.ParseResponse<GetBlacklistUserListResponse>("GetBlacklistUserList", text, GetBlacklistUserListResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region AddBlacklistUser
		public IEnumerator AddBlacklistUser(long targetUserId, System.Action<AddBlacklistUserResponse> success) {
			return AddBlacklistUser(targetUserId, success, null, null, null);
		}
		/// <summary>
		/// Posts one target user id; every step after building the body matches
		/// GetBlacklistUserList.
		/// </summary>
		public IEnumerator AddBlacklistUser(long targetUserId, System.Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/AddBlacklistUser";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			// The id is sent under target_user_id as a JSON number, the same key
			// RemoveBlacklistUser uses.
			args["target_user_id"] = targetUserId;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					// Convert.FromBase64String returns a new array, which RC4Util.Cipher then
					// receives by ref.
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// Example: with targetUserId 42 in a debug build, the message is
						// DefaultErrorMessage, a newline, BaseUrl + "/AddBlacklistUser
						// {"target_user_id":42}", a newline and errorWWW.error; any other build
						// passes DefaultErrorMessage only.
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<AddBlacklistUserResponse>("AddBlacklistUser", text, AddBlacklistUserResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region RemoveBlacklistUser
		public IEnumerator RemoveBlacklistUser(long targetUserId, System.Action<RemoveBlacklistUserResponse> success) {
			return RemoveBlacklistUser(targetUserId, success, null, null, null);
		}
		/// <summary>
		/// The request has the same shape as AddBlacklistUser; only the path tells the two apart in
		/// the request.
		/// </summary>
		public IEnumerator RemoveBlacklistUser(long targetUserId, System.Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/RemoveBlacklistUser";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			// The id is a long, so values above int.MaxValue still go into the body as JSON
			// numbers.
			args["target_user_id"] = targetUserId;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					// Without this return, a failed post would also fall through to ParseResponse.
					return;
				}
				this.ParseResponse<RemoveBlacklistUserResponse>("RemoveBlacklistUser", text, RemoveBlacklistUserResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region GetUserTrophyList
		/// <summary>
		/// With one argument only this overload applies, because error has no default on the full
		/// form.
		/// </summary>
		public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success) {
			return GetUserTrophyList(success, null, null, null);
		}
		/// <summary>
		/// Unlike its neighbours, this overload gives cancellation and progress a default of null,
		/// so GetUserTrophyList(success, handler) compiles and binds here.
		/// </summary>
		public IEnumerator GetUserTrophyList(System.Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/GetUserTrophyList";
			// The path string also serves as the debug log entry, so each call records its path
			// before posting.
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			// Cancellation is handed to PostTextFromWww as given; this method never calls
			// throwIfCancelRequested itself.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				// errorWWW is checked after decoding, so a failed post that also set text still
				// has that text decoded and logged before the branch is chosen.
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				// The result reaches the caller only through the success lambda or the error
				// handler; the enumerator yields nothing after the post.
				this.ParseResponse<GetUserTrophyListResponse>("GetUserTrophyList", text, GetUserTrophyListResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region GetUserTrophyReward
		public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success) {
			return GetUserTrophyReward(recordId, success, null, null, null);
		}
		/// <summary>
		/// Sends a single int under record_id, and the rest of the flow matches the other calls
		/// here.
		/// </summary>
		public IEnumerator GetUserTrophyReward(int recordId, System.Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/GetUserTrophyReward";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			args["record_id"] = recordId;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					// Convert.FromBase64String throws FormatException on text that is not Base64,
					// and nothing in this closure catches it.
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					// The handler receives null as its third argument and errorWWW as its fourth,
					// so it can read errorWWW.error directly.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<GetUserTrophyRewardResponse>("GetUserTrophyReward", text, GetUserTrophyRewardResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region GetUserChangeId
		public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success) {
			return GetUserChangeId(success, null, null, null);
		}
		/// <summary>
		/// Takes no request fields and posts an empty JsonData.
		/// </summary>
		public IEnumerator GetUserChangeId(System.Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/GetUserChangeId";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				// Verbose logging prints the reply before and after decoding, so the two forms can
				// be compared in the log.
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<GetUserChangeIdResponse>("GetUserChangeId", text, GetUserChangeIdResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region SetUserChangePass
		public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success) {
			return SetUserChangePass(pass, success, null, null, null);
		}
		/// <summary>
		/// pass is placed in the body exactly as given; nothing here checks its length or whether
		/// it is null.
		/// </summary>
		public IEnumerator SetUserChangePass(string pass, System.Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/SetUserChangePass";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			args["pass"] = pass;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<SetUserChangePassResponse>("SetUserChangePass", text, SetUserChangePassResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region DoUserChange
		/// <summary>
		/// Short form: the three strings pass through unchanged and the nulls are given explicitly,
		/// so the defaults on the full overload are not used.
		/// </summary>
		public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success) {
			return DoUserChange(changeId, pass, deviceinfo, success, null, null, null);
		}
		/// <summary>
		/// Sends change_id, pass and deviceinfo as strings; as with GetUserTrophyList, its
		/// cancellation and progress parameters default to null.
		/// </summary>
		public IEnumerator DoUserChange(string changeId, string pass, string deviceinfo, System.Action<DoUserChangeResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested = null, System.Action<float> reportProgress = null) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/DoUserChange";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			args["change_id"] = changeId;
			args["pass"] = pass;
			args["deviceinfo"] = deviceinfo;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			// Each step is yielded outward unchanged, so the caller's coroutine runner sees
			// whatever objects PostTextFromWww produces.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					// Every method here reads the same shared_key field at this step, after its
					// own post has finished.
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<DoUserChangeResponse>("DoUserChange", text, DoUserChangeResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region GetUserTrophyRewardAll
		public IEnumerator GetUserTrophyRewardAll(System.Action<GetUserTrophyRewardAllResponse> success) {
			return GetUserTrophyRewardAll(success, null, null, null);
		}
		/// <summary>
		/// Takes no request fields, so the body is the empty JsonData and only the path sets it
		/// apart from GetUserTrophyReward.
		/// </summary>
		public IEnumerator GetUserTrophyRewardAll(System.Action<GetUserTrophyRewardAllResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress) {
			if(reportProgress != null) reportProgress(0f);
			var path = "/GetUserTrophyRewardAll";
			dataContainer.addDebugLog(path);
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
				(x) => {
				text = x;
			},
			(x) => {
				errorWWW = x;
			})) {
				yield return x;
			}
			if(reportProgress != null) reportProgress(1f);

			ThreadUtil.runOnWorkerThread(() => {
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}
				if(text != null) {
					byte[] result;
					result = Convert.FromBase64String(text);
					RC4Util.Cipher(ref result, shared_key); // 暗号解除
					text = Encoding.UTF8.GetString(result);
				}
				if(dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if(error == null) {
					error = ErrorHandler;
				}
				// Example: a post that ends with errorWWW set leads to one TIMEOUT call to the
				// handler on the main thread, three more debug log lines after the path entry, one
				// saveDebugLog and no call to success.
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					return;
				}
				this.ParseResponse<GetUserTrophyRewardAllResponse>("GetUserTrophyRewardAll", text, GetUserTrophyRewardAllResponse.Parse, (x) => success(x), error);
			});
		}
		#endregion

		#region GetDownloadUrlList
		/// <summary>
		/// Forwards clientVer, resourceVer and devicetype with null error, cancellation and
		/// progress delegates, as the other short forms do.
		/// </summary>
		public IEnumerator GetDownloadUrlList(int clientVer, int resourceVer, int devicetype, System.Action<GetDownloadUrlListResponse> success) {
			return GetDownloadUrlList(clientVer, resourceVer, devicetype, success, null, null, null);
		}
		#endregion
		#endregion
	}
}

/*
 * Client calls to the card quest, card quest list, flag, own and other users' emblem, emblem set,
 * new-emblem update and clan emblem endpoints, each posting a JsonData body to BaseUrl plus a
 * fixed path from a coroutine. GetCardQuestList, GetUserEmblemList, GetOtherUserEmblemList and
 * GetClanEmblemList inflate their Base64 replies with ZlibStream. The others run theirs through
 * RC4Util.Cipher with shared_key. Both paths read UTF-8 text in a worker-thread job, which sends a
 * transfer error to the main-thread handler or passes the text to ParseResponse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Ionic.Zlib;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using LitJson.CalreTo;

///<summary>オートで作成されたConnecterクラスです.</summary>
namespace CalreTo.LordeNo{
	public partial class Connecter : ConnecterInterface, IResponseRaiser{

		/// <summary>カード討伐クエストを取得する.</summary>
		public IEnumerator GetCardQuest(int cardId, Action<GetCardQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			// 0 is reported before anything is sent, and 1 only after the transfer steps end.
			if(reportProgress != null){
				reportProgress(0f);
			}
			// Kept in a local so the debug-build error message can rebuild the full URL.
			var path = "/GetCardQuest";
			dataContainer.addDebugLog("/GetCardQuest");

			var args = new LitJson.JsonData();
			// For cardId 12 the body is {"card_id":12}.
			args["card_id"] = cardId;

			string text = null;
			ApiWwwError errorWWW = null;


			// The value that reaches PostTextFromWww is 1.
			var cryptflag = 0;
			cryptflag = 1;
			// The outer loop variable and the lambda parameters share the name x, but the lambdas
			// declare their own parameter, so text and errorWWW receive the callback values.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			// Queued after the enumerator's last step, so the caller's coroutine resumes before
			// success or error fires.
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
				}

				//テキストを復号化する
				if (text != null){
					// Malformed Base64 throws FormatException here, and neither callback then
					// runs.
					byte[] temp = Convert.FromBase64String(text);
					RC4Util.Cipher(ref temp,shared_key);
					text = Encoding.UTF8.GetString(temp);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				// A null handler from the short overloads is replaced before the error branch
				// captures it.
				if (error == null){
					error = this.ErrorHandler;
				}

				// A transfer error skips parsing. In a debug build the handler's message ends with
				// the URL, {"card_id":12} and the error text.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed as GetCardQuestResponse under the name GetCardQuest.
					this.ParseResponse<GetCardQuestResponse>("GetCardQuest", text, GetCardQuestResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>カードクエストの一覧を取得する.</summary>
		public IEnumerator GetCardQuestList(Action<GetCardQuestListResponse> success) {
			// Returns the full overload's enumerator with null error, cancel check and progress.
			return GetCardQuestList(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetCardQuestList. The Base64 reply is inflated rather than
		/// RC4Util-decoded, and the encoded text is never logged.
		/// </summary>
		public IEnumerator GetCardQuestList(Action<GetCardQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/GetCardQuestList";
			dataContainer.addDebugLog("/GetCardQuestList");

			var args = new LitJson.JsonData();

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			// Inflation runs in the worker-thread job before the error check, so a body that
			// arrives with an error is still inflated.
			ThreadUtil.runOnWorkerThread(() => {
				//レスポンスを解凍する
				byte[] temp = null;
				if (text != null){
					temp = Convert.FromBase64String(text);
					var ms = new System.IO.MemoryStream(temp);
					var ms2 = new System.IO.MemoryStream();
					// Decompress mode writes inflated bytes into ms2, and the final true leaves
					// ms2 open for ToArray.
					var temp2 = new ZlibStream(ms2, CompressionMode.Decompress, true);
					// 1024*500 gives a 512000-byte read buffer. One Read call copies at most that
					// many compressed bytes; len is the count actually copied.
					temp = new byte[1024*500];
					var len = ms.Read(temp, 0, temp.Length);
					temp2.Write(temp, 0, len);
					// Flush forces any inflated bytes still held by the ZlibStream into ms2 before
					// it is read.
					temp2.Flush();
					text = Encoding.UTF8.GetString(ms2.ToArray());
				}
				// Releases the buffer reference after decoding.
				temp = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed with GetCardQuestListResponse.Parse.
					this.ParseResponse<GetCardQuestListResponse>("GetCardQuestList", text, GetCardQuestListResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>ユーザーごとのフラグを送信する.</summary>
		public IEnumerator SendFlag(int flagType, int flag, Action<SendFlagResponse> success) {
			// Forwards flagType and flag with null error, cancel check and progress.
			return SendFlag(flagType, flag, success, null, null, null);
		}
		/// <summary>
		/// Posts flag_type and flag to /SendFlag, RC4Util-decodes the reply and parses it as
		/// SendFlagResponse.
		/// </summary>
		public IEnumerator SendFlag(int flagType, int flag, Action<SendFlagResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/SendFlag";
			dataContainer.addDebugLog("/SendFlag");

			var args = new LitJson.JsonData();
			// For flagType 2 and flag 1 the body holds flag_type 2 and flag 1. Both are sent
			// without checks.
			args["flag_type"] = flagType;
			args["flag"] = flag;

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			// Same decode, error and parse job as GetCardQuest.
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
				}

				//テキストを復号化する
				if (text != null){
					byte[] temp = Convert.FromBase64String(text);
					RC4Util.Cipher(ref temp,shared_key);
					text = Encoding.UTF8.GetString(temp);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed with SendFlagResponse.Parse.
					this.ParseResponse<SendFlagResponse>("SendFlag", text, SendFlagResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>所持称号の配列を取得する.</summary>
		public IEnumerator GetUserEmblemList(Action<GetUserEmblemListResponse> success) {
			// Passes nulls for error, cancel check and progress.
			return GetUserEmblemList(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetUserEmblemList and inflates the zlib reply the same way as
		/// GetCardQuestList.
		/// </summary>
		public IEnumerator GetUserEmblemList(Action<GetUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/GetUserEmblemList";
			dataContainer.addDebugLog("/GetUserEmblemList");

			var args = new LitJson.JsonData();

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			ThreadUtil.runOnWorkerThread(() => {
				//レスポンスを解凍する
				byte[] temp = null;
				if (text != null){
					temp = Convert.FromBase64String(text);
					var ms = new System.IO.MemoryStream(temp);
					var ms2 = new System.IO.MemoryStream();
					var temp2 = new ZlibStream(ms2, CompressionMode.Decompress, true);
					temp = new byte[1024*500];
					// Only the bytes from this single read, at most 512000, are fed to the
					// inflater.
					var len = ms.Read(temp, 0, temp.Length);
					temp2.Write(temp, 0, len);
					temp2.Flush();
					text = Encoding.UTF8.GetString(ms2.ToArray());
				}
				temp = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed as GetUserEmblemListResponse.
					this.ParseResponse<GetUserEmblemListResponse>("GetUserEmblemList", text, GetUserEmblemListResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>(他ユーザー)所持称号の配列を取得する.</summary>
		public IEnumerator GetOtherUserEmblemList(long userId, Action<GetOtherUserEmblemListResponse> success) {
			// Forwards userId with null error, cancel check and progress.
			return GetOtherUserEmblemList(userId, success, null, null, null);
		}
		/// <summary>
		/// Posts user_id to /GetOtherUserEmblemList. The zlib reply is inflated and parsed as
		/// GetOtherUserEmblemListResponse.
		/// </summary>
		public IEnumerator GetOtherUserEmblemList(long userId, Action<GetOtherUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/GetOtherUserEmblemList";
			dataContainer.addDebugLog("/GetOtherUserEmblemList");

			var args = new LitJson.JsonData();
			// userId is a long; for 1001 the body is {"user_id":1001}.
			args["user_id"] = userId;

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			// Same inflate-then-dispatch job as GetUserEmblemList.
			ThreadUtil.runOnWorkerThread(() => {
				//レスポンスを解凍する
				byte[] temp = null;
				if (text != null){
					temp = Convert.FromBase64String(text);
					var ms = new System.IO.MemoryStream(temp);
					var ms2 = new System.IO.MemoryStream();
					var temp2 = new ZlibStream(ms2, CompressionMode.Decompress, true);
					temp = new byte[1024*500];
					var len = ms.Read(temp, 0, temp.Length);
					temp2.Write(temp, 0, len);
					temp2.Flush();
					text = Encoding.UTF8.GetString(ms2.ToArray());
				}
				temp = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					this.ParseResponse<GetOtherUserEmblemListResponse>("GetOtherUserEmblemList", text, GetOtherUserEmblemListResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>称号を付け替える.</summary>
		public IEnumerator SetUserEmblem(int userEmblemId, Action<SetUserEmblemResponse> success) {
			// Forwards userEmblemId with null error, cancel check and progress.
			return SetUserEmblem(userEmblemId, success, null, null, null);
		}
		/// <summary>
		/// Posts user_emblem_id to /SetUserEmblem. The reply is RC4Util-decoded and parsed as
		/// SetUserEmblemResponse.
		/// </summary>
		public IEnumerator SetUserEmblem(int userEmblemId, Action<SetUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/SetUserEmblem";
			dataContainer.addDebugLog("/SetUserEmblem");

			var args = new LitJson.JsonData();
			// The only argument; the server's response carries the result.
			args["user_emblem_id"] = userEmblemId;

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
				}

				//テキストを復号化する
				if (text != null){
					byte[] temp = Convert.FromBase64String(text);
					RC4Util.Cipher(ref temp,shared_key);
					text = Encoding.UTF8.GetString(temp);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed with SetUserEmblemResponse.Parse.
					this.ParseResponse<SetUserEmblemResponse>("SetUserEmblem", text, SetUserEmblemResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>NEW_EMBLEM画面を閉じたときにコール</summary>
		public IEnumerator UpdateNewUserEmblem(IEnumerable<string> userEmblemIds, Action<UpdateNewUserEmblemResponse> success) {
			// Forwards the id sequence with null error, cancel check and progress.
			return UpdateNewUserEmblem(userEmblemIds, success, null, null, null);
		}
		/// <summary>
		/// Posts the emblem id list to /UpdateNewUserEmblem. The reply is RC4Util-decoded and
		/// parsed as UpdateNewUserEmblemResponse.
		/// </summary>
		public IEnumerator UpdateNewUserEmblem(IEnumerable<string> userEmblemIds, Action<UpdateNewUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/UpdateNewUserEmblem";
			dataContainer.addDebugLog("/UpdateNewUserEmblem");

			var args = new LitJson.JsonData();
			// The string sequence is converted with the ToJsonData extension. That conversion runs
			// when the coroutine first steps, not when this method is called.
			args["user_emblem_ids"] = userEmblemIds.ToJsonData();

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("encText    : " + text);
				}

				//テキストを復号化する
				if (text != null){
					byte[] temp = Convert.FromBase64String(text);
					RC4Util.Cipher(ref temp,shared_key);
					text = Encoding.UTF8.GetString(temp);
				}
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed with UpdateNewUserEmblemResponse.Parse.
					this.ParseResponse<UpdateNewUserEmblemResponse>("UpdateNewUserEmblem", text, UpdateNewUserEmblemResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>所持クランエンブレムの配列を取得する.</summary>
		public IEnumerator GetClanEmblemList(Action<GetClanEmblemListResponse> success) {
			// Returns the full overload's enumerator with null error, cancel check and progress.
			return GetClanEmblemList(success, null, null, null);
		}
		/// <summary>
		/// Posts an empty body to /GetClanEmblemList and inflates the zlib reply before parsing it
		/// as GetClanEmblemListResponse.
		/// </summary>
		public IEnumerator GetClanEmblemList(Action<GetClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if(reportProgress != null){
				reportProgress(0f);
			}
			var path = "/GetClanEmblemList";
			dataContainer.addDebugLog("/GetClanEmblemList");

			var args = new LitJson.JsonData();

			string text = null;
			ApiWwwError errorWWW = null;


			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				yield return x;
			}

			if(reportProgress != null){
				reportProgress(1f);
			}


			// Inflation uses the same 512000-byte single read as the other zlib replies.
			ThreadUtil.runOnWorkerThread(() => {
				//レスポンスを解凍する
				byte[] temp = null;
				if (text != null){
					temp = Convert.FromBase64String(text);
					var ms = new System.IO.MemoryStream(temp);
					var ms2 = new System.IO.MemoryStream();
					var temp2 = new ZlibStream(ms2, CompressionMode.Decompress, true);
					temp = new byte[1024*500];
					var len = ms.Read(temp, 0, temp.Length);
					temp2.Write(temp, 0, len);
					temp2.Flush();
					text = Encoding.UTF8.GetString(ms2.ToArray());
				}
				temp = null;

				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}

				if (error == null){
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" +dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" +dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					// Parsed with GetClanEmblemListResponse.Parse.
					this.ParseResponse<GetClanEmblemListResponse>("GetClanEmblemList", text, GetClanEmblemListResponse.Parse, x => success(x), error);
				}
			});
		}

		/// <summary>(他ユーザー)所持クランエンブレムの配列を取得する.</summary>
		public IEnumerator GetOtherClanEmblemList(long clanId, Action<GetOtherClanEmblemListResponse> success) {
			// Forwards clanId unchanged with null error, cancel check and progress.
			return GetOtherClanEmblemList(clanId, success, null, null, null);
		}
	}
}

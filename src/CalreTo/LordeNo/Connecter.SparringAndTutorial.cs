/*
 * Implements the sparring-quest and tutorial-gacha calls of the same client, using the same
 * coroutine shape: report progress 0, build JsonData arguments, and re-yield PostTextFromWww while
 * callbacks capture the body or an ApiWwwError. After reporting 1, each call finishes on a worker
 * thread. Replies use one of two encodings, chosen by each method: the sparring start, clear and
 * result calls and the tutorial lineup call Base64-decode and zlib-inflate the body, while the
 * cancel call and the remaining tutorial calls Base64-decode it and decipher it with shared_key.
 * After decoding, a transport error goes to the error handler on the main thread and into the
 * saved debug log; otherwise ParseResponse turns the text into the typed response for the success
 * callback.
 */
using System.IO;
using UnityEngine;
using Ionic.Zip;
using Ionic.Zlib;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
public partial class Connecter : ConnecterInterface, IResponseRaiser {

	/// <summary>
	/// Has no short overload. target_user_id and chat_id are sent as longs, and the card id
	/// sequence is converted into a JSON value by JsonExtensions.ToJsonData.
	/// </summary>
	public IEnumerator SparringStartQuest(long targetUserId, long chatId, IEnumerable<string> cardIds, Action<SparringStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/SparringStartQuest";
		dataContainer.addDebugLog("/SparringStartQuest");
		var args = new JsonData();
		args["target_user_id"] = targetUserId;
		args["chat_id"] = chatId;
		args["card_ids"] = JsonExtensions.ToJsonData(cardIds);
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		// Flag 1 is sent as in the deciphered calls; the decoding below never reads cryptflag, so
		// inflating rather than deciphering is fixed by this method itself.
		cryptflag = 1;
		// Each transfer step is re-yielded so the caller's coroutine waits on it, and the lambdas
		// store the body or the error for the worker-thread code.
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			// A null body skips decoding. Otherwise the Base64 text is decoded to zlib bytes,
			// copied through a 512000-byte scratch buffer into a decompressing ZlibStream whose
			// output is decompStream, and the inflated bytes are read as UTF-8.
			byte[] buffer = null;
			if (text != null) {
				buffer = Convert.FromBase64String(text);
				var compStream = new MemoryStream(buffer);
				var decompStream = new MemoryStream();
				// leaveOpen is true so decompStream stays usable once the zlib stream is done with
				// it. Flush pushes pending inflated output into decompStream before ToArray reads
				// it.
				var stream = new ZlibStream(decompStream, CompressionMode.Decompress, true);
				buffer = new byte[512000];
				int len = compStream.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, len);
				stream.Flush();
				text = System.Text.Encoding.UTF8.GetString( decompStream.ToArray() );
			}
			// Drops the reference to the 512000-byte scratch array before logging and parsing.
			buffer = null;
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			// A null error argument is replaced by ErrorHandler in the captured variable, and both
			// the failure branch and ParseResponse use that variable.
			if (error == null) { error = ErrorHandler; }
			// A transport failure is always reported with TIMEOUT, and debug builds append the
			// URL, JSON arguments and raw error to DefaultErrorMessage. Without a failure, the
			// else branch parses the decoded text.
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				// Adds the failing error, the user id and the encoded public key to the debug log,
				// then saves it, all on the worker thread.
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("SparringStartQuest", text, SparringStartQuestResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments, so failures go to ErrorHandler.
	/// </summary>
	public IEnumerator SparringClearQuest(int clearTime, int result, int totalBp, IEnumerable<string> unitDamage, IEnumerable<string> enemyDamage, Action<SparringClearQuestResponse> success) {
		return SparringClearQuest(clearTime, result, totalBp, unitDamage, enemyDamage, success, null, null, null);
	}

	/// <summary>
	/// Sends clear_time, result and total_bp as ints and the two damage sequences as JSON values;
	/// the reply is Base64 zlib data like SparringStartQuest's.
	/// </summary>
	public IEnumerator SparringClearQuest(int clearTime, int result, int totalBp, IEnumerable<string> unitDamage, IEnumerable<string> enemyDamage, Action<SparringClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/SparringClearQuest";
		dataContainer.addDebugLog("/SparringClearQuest");
		var args = new JsonData();
		args["clear_time"] = clearTime;
		args["result"] = result;
		args["total_bp"] = totalBp;
		// ToJsonData converts each damage sequence into a JSON value so it can be stored in args.
		args["unit_damage"] = JsonExtensions.ToJsonData(unitDamage);
		args["enemy_damage"] = JsonExtensions.ToJsonData(enemyDamage);
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			// Same decode as SparringStartQuest: Base64, zlib inflate through the 512000-byte
			// buffer, then UTF-8.
			byte[] buffer = null;
			if (text != null) {
				buffer = Convert.FromBase64String(text);
				var compStream = new MemoryStream(buffer);
				var decompStream = new MemoryStream();
				var stream = new ZlibStream(decompStream, CompressionMode.Decompress, true);
				buffer = new byte[512000];
				int len = compStream.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, len);
				// Flush comes before ToArray so the inflated bytes are present in decompStream
				// when it is read.
				stream.Flush();
				text = System.Text.Encoding.UTF8.GetString( decompStream.ToArray() );
			}
			buffer = null;
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			// Failure path: report on the main thread with TIMEOUT, then save the debug log; the
			// parse runs only in the else branch.
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("SparringClearQuest", text, SparringClearQuestResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator ViewResultSparring(long chatId, Action<ViewResultSparringResponse> success) {
		return ViewResultSparring(chatId, success, null, null, null);
	}

	/// <summary>
	/// Sends only chat_id, and the reply is inflated rather than deciphered.
	/// </summary>
	public IEnumerator ViewResultSparring(long chatId, Action<ViewResultSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/ViewResultSparring";
		dataContainer.addDebugLog("/ViewResultSparring");
		var args = new JsonData();
		args["chat_id"] = chatId;
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			byte[] buffer = null;
			// Base64 decode, zlib inflate and UTF-8 read, exactly as in the other inflating calls.
			if (text != null) {
				buffer = Convert.FromBase64String(text);
				var compStream = new MemoryStream(buffer);
				var decompStream = new MemoryStream();
				var stream = new ZlibStream(decompStream, CompressionMode.Decompress, true);
				buffer = new byte[512000];
				int len = compStream.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, len);
				stream.Flush();
				text = System.Text.Encoding.UTF8.GetString( decompStream.ToArray() );
			}
			buffer = null;
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("ViewResultSparring", text, ViewResultSparringResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator CancelSparring(long chatId, Action<CancelSparringResponse> success) {
		return CancelSparring(chatId, success, null, null, null);
	}

	/// <summary>
	/// Unlike the other sparring calls, this one deciphers its reply with shared_key instead of
	/// inflating it.
	/// </summary>
	public IEnumerator CancelSparring(long chatId, Action<CancelSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/CancelSparring";
		dataContainer.addDebugLog("/CancelSparring");
		var args = new JsonData();
		args["chat_id"] = chatId;
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			// Logs the body while it is still encoded, before deciphering.
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("encText    : " + text); }
			// A null body skips decoding. Otherwise the Base64 bytes are deciphered in place with
			// shared_key through ref and read as UTF-8.
			if (text != null) {
				byte[] dec = Convert.FromBase64String(text);
				RC4Util.Cipher(ref dec, shared_key);
				text = Encoding.UTF8.GetString(dec);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			// Fallback to ErrorHandler when no handler was passed.
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				// Debug-log entries are written and saved on the worker thread after the error
				// callback is queued.
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("CancelSparring", text, CancelSparringResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator GetTutorialGachaLineup(Action<GetTutorialGachaLineupResponse> success) {
		return GetTutorialGachaLineup(success, null, null, null);
	}

	/// <summary>
	/// Empty argument object. The lineup reply is zlib-compressed, not deciphered.
	/// </summary>
	public IEnumerator GetTutorialGachaLineup(Action<GetTutorialGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/GetTutorialGachaLineup";
		dataContainer.addDebugLog("/GetTutorialGachaLineup");
		var args = new JsonData();
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			byte[] buffer = null;
			// Base64 decode, zlib inflate through the scratch buffer, then UTF-8, like the
			// sparring start call.
			if (text != null) {
				buffer = Convert.FromBase64String(text);
				var compStream = new MemoryStream(buffer);
				var decompStream = new MemoryStream();
				var stream = new ZlibStream(decompStream, CompressionMode.Decompress, true);
				buffer = new byte[512000];
				int len = compStream.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, len);
				stream.Flush();
				text = System.Text.Encoding.UTF8.GetString( decompStream.ToArray() );
			}
			buffer = null;
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("GetTutorialGachaLineup", text, GetTutorialGachaLineupResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator TutorialGachaGetUnitList(Action<TutorialGachaGetUnitListResponse> success) {
		return TutorialGachaGetUnitList(success, null, null, null);
	}

	/// <summary>
	/// Empty argument object. The reply is deciphered with shared_key.
	/// </summary>
	public IEnumerator TutorialGachaGetUnitList(Action<TutorialGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/TutorialGachaGetUnitList";
		dataContainer.addDebugLog("/TutorialGachaGetUnitList");
		var args = new JsonData();
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("encText    : " + text); }
			// A null body skips the Base64 and cipher step; otherwise the text is deciphered in
			// place and read as UTF-8.
			if (text != null) {
				byte[] dec = Convert.FromBase64String(text);
				RC4Util.Cipher(ref dec, shared_key);
				text = Encoding.UTF8.GetString(dec);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("TutorialGachaGetUnitList", text, TutorialGachaGetUnitListResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator TutorialGachaSetDefaultUnitList(IEnumerable<string> cardIds, Action<TutorialGachaSetDefaultUnitListResponse> success) {
		return TutorialGachaSetDefaultUnitList(cardIds, success, null, null, null);
	}

	/// <summary>
	/// Sends card_ids as a JSON value, and the reply is deciphered with shared_key.
	/// </summary>
	public IEnumerator TutorialGachaSetDefaultUnitList(IEnumerable<string> cardIds, Action<TutorialGachaSetDefaultUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/TutorialGachaSetDefaultUnitList";
		dataContainer.addDebugLog("/TutorialGachaSetDefaultUnitList");
		var args = new JsonData();
		args["card_ids"] = JsonExtensions.ToJsonData(cardIds);
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("encText    : " + text); }
			if (text != null) {
				byte[] dec = Convert.FromBase64String(text);
				RC4Util.Cipher(ref dec, shared_key);
				text = Encoding.UTF8.GetString(dec);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("TutorialGachaSetDefaultUnitList", text, TutorialGachaSetDefaultUnitListResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload; null error, cancel and progress arguments.
	/// </summary>
	public IEnumerator TutorialRegistUser(IEnumerable<string> cardIds, int devicetype, string deviceinfo, Action<TutorialRegistUserResponse> success) {
		return TutorialRegistUser(cardIds, devicetype, deviceinfo, success, null, null, null);
	}

	/// <summary>
	/// Sends card_ids together with the same devicetype and deviceinfo fields that RegistUser
	/// sends; the reply is deciphered with shared_key.
	/// </summary>
	public IEnumerator TutorialRegistUser(IEnumerable<string> cardIds, int devicetype, string deviceinfo, Action<TutorialRegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
		if (reportProgress != null) { reportProgress(0f); }
		string path = "/TutorialRegistUser";
		dataContainer.addDebugLog("/TutorialRegistUser");
		var args = new JsonData();
		args["card_ids"] = JsonExtensions.ToJsonData(cardIds);
		args["devicetype"] = devicetype;
		args["deviceinfo"] = deviceinfo;
		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
		cryptflag = 1;
		foreach (var www in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) { yield return www; }

		if (reportProgress != null) { reportProgress(1f); }
		ThreadUtil.runOnWorkerThread(() =>
		{
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("encText    : " + text); }
			// Deciphers the Base64 reply with shared_key before the error check, so a set body is
			// decoded even on the failure path.
			if (text != null) {
				byte[] dec = Convert.FromBase64String(text);
				RC4Util.Cipher(ref dec, shared_key);
				text = Encoding.UTF8.GetString(dec);
			}
			if (dataContainer.EnableVerboseDebugLog) { Debug.Log("text      : " + text); }
			if (error == null) { error = ErrorHandler; }
			if (errorWWW != null) {
				ThreadUtil.runOnMainThread(() => {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, this.DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			} else ParseResponse("TutorialRegistUser", text, TutorialRegistUserResponse.Parse, x => success(x), error);
		});
	}

	/// <summary>
	/// Short overload that passes null for the error handler, the cancel check and the progress
	/// reporter.
	/// </summary>
	public IEnumerator TutorialSetUserName(string accountId, string name, Action<TutorialSetUserNameResponse> success) {
		return TutorialSetUserName(accountId, name, success, null, null, null);
	}
}
}

/*
 * Wraps a set of quest-related server calls as Unity coroutines that post a JSON body and hand the
 * decoded reply to a typed callback. Every full overload follows the same sequence: it builds the
 * request, forwards each step of PostTextFromWww to the caller's coroutine runner, then passes the
 * captured text or error to a delegate given to ThreadUtil.runOnWorkerThread. That delegate either
 * deciphers the Base64 reply with shared_key or, for GetQuestNovelListCompress and ClearQuest,
 * zlib-inflates it. It then routes the result to ParseResponse or to the error handler. The short
 * overloads only fill in a null error handler, which is replaced later by ErrorHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using Ionic.Zlib;

#pragma warning disable CS1591

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Request with an empty JSON body whose reply is Base64 text deciphered with shared_key
		/// before GetQuestNovelListResponse.Parse runs; progress, cancellation and error are
		/// optional, and a null error falls back to ErrorHandler inside the worker delegate.
		/// </summary>
		public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Progress is reported as 0 before any network work and as 1 once the transfer loop
			// ends, so 1 means the transfer is done, not that parsing finished.
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/GetQuestNovelList";
			dataContainer.addDebugLog("/GetQuestNovelList");
			// An empty JsonData is still sent as the body, because this endpoint takes no
			// parameters.
			JsonData args = new JsonData();
			// Exactly one of these two locals is expected to be set by the callbacks passed to
			// PostTextFromWww; the rest of the method branches on which one it was.
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			// The value 1 is what PostTextFromWww receives as its crypt flag for every call in
			// this file.
			cryptflag = 1;
			// Each step object from PostTextFromWww is yielded straight through, so the caller's
			// coroutine runner drives the transfer; resultText and errorWWW are only assigned by
			// the time the loop ends.
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			// Decoding, logging and dispatch run inside this delegate, which captures resultText,
			// errorWWW, error, path and args by reference; any reassignment made here, such as the
			// default error handler, is visible only within the delegate.
			ThreadUtil.runOnWorkerThread(delegate {
			// When verbose logging is enabled, the raw reply is logged before it is decoded and
			// again after, which allows the two forms to be compared.
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				// A null reply skips decoding entirely, so an error path with no text never
				// reaches Convert.FromBase64String; a malformed Base64 string would throw here,
				// inside the worker delegate.
				byte[] encbytes = Convert.FromBase64String(resultText);
				// The cipher takes the array by ref and works on it in place, so encbytes holds
				// the plain bytes that are then read back as UTF-8 text.
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			// The error handler is chosen here rather than at the call site, so the short
			// overloads, which pass null, end up using ErrorHandler.
			if (error == null)
			{
				error = ErrorHandler;
			}

			// A transport error takes priority over any text that arrived: ParseResponse is
			// skipped completely in that case.
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					// The error code is always TIMEOUT in this branch, whatever errorWWW holds;
					// only debug builds append the URL, the JSON arguments and the raw error text
					// to DefaultErrorMessage, while release builds show the message alone.
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				// These log entries are written right after the main-thread call is queued, and
				// saveDebugLog persists them together.
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The success callback is wrapped in a lambda, so a null success delegate fails
				// only when ParseResponse invokes it, not when the request is made.
				ParseResponse("GetQuestNovelList", resultText, GetQuestNovelListResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload that passes null as the error handler, so ErrorHandler is used.
		/// </summary>
		public IEnumerator GetQuestNovelListCompress(Action<GetQuestNovelListCompressResponse> success)
		{
			return GetQuestNovelListCompress(success, null);
		}

		/// <summary>
		/// Same request flow as GetQuestNovelList, but the reply is Base64 zlib data that is
		/// inflated, not deciphered, before GetQuestNovelListCompressResponse.Parse runs.
		/// </summary>
		public IEnumerator GetQuestNovelListCompress(Action<GetQuestNovelListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/GetQuestNovelListCompress";
			dataContainer.addDebugLog("/GetQuestNovelListCompress");
			JsonData args = new JsonData();
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			// compbytes first holds the decoded compressed bytes and is then reused as the read
			// buffer; it is cleared after the block.
			byte[] compbytes = null;
			if (resultText != null)
			{
				compbytes = Convert.FromBase64String(resultText);
				// ms wraps the decoded bytes for reading, and zms collects the decompressed output
				// that ZlibStream writes into it.
				MemoryStream ms = new MemoryStream(compbytes);
				MemoryStream zms = new MemoryStream();
				// In Decompress mode, writing compressed bytes into the ZlibStream pushes inflated
				// bytes into zms; the final true keeps zms open so its contents can still be read
				// after the zlib stream is finished with.
				ZlibStream zip = new ZlibStream(zms, CompressionMode.Decompress, true);
				// A single Read call copies at most 512000 bytes; for example, a 3000-character
				// Base64 reply decodes to 2250 bytes, so readbytes is 2250 and the whole payload
				// is written.
				compbytes = new byte[512000];
				int readbytes = ms.Read(compbytes, 0, compbytes.Length);
				zip.Write(compbytes, 0, readbytes);
				// Flush pushes any inflated bytes still buffered in the zlib stream into zms;
				// without it, ToArray could return only part of the text.
				zip.Flush();
				// The inflated bytes are read as UTF-8, and this decoded text replaces resultText
				// for logging and parsing.
				resultText = Encoding.UTF8.GetString(zms.ToArray());
			}
			// Only the decoded text is logged on this path; the compressed reply is never printed.
			compbytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// Parsing uses the inflated text; when the reply was null, resultText is still
				// null at this point.
				ParseResponse("GetQuestNovelListCompress", resultText, GetQuestNovelListCompressResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload with a null error handler.
		/// </summary>
		public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success)
		{
			return GetQuestSupporterList(success, null);
		}

		/// <summary>
		/// Empty-body request whose deciphered reply is parsed by
		/// GetQuestSupporterListResponse.Parse.
		/// </summary>
		public IEnumerator GetQuestSupporterList(Action<GetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/GetQuestSupporterList";
			dataContainer.addDebugLog("/GetQuestSupporterList");
			JsonData args = new JsonData();
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("GetQuestSupporterList", resultText, GetQuestSupporterListResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload with a null error handler.
		/// </summary>
		public IEnumerator GetGvgQuestSupporterList(Action<GetGvgQuestSupporterListResponse> success)
		{
			return GetGvgQuestSupporterList(success, null);
		}

		/// <summary>
		/// Same flow as GetQuestSupporterList, but it hits the Gvg path and parses with
		/// GetGvgQuestSupporterListResponse.Parse.
		/// </summary>
		public IEnumerator GetGvgQuestSupporterList(Action<GetGvgQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/GetGvgQuestSupporterList";
			dataContainer.addDebugLog("/GetGvgQuestSupporterList");
			JsonData args = new JsonData();
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("GetGvgQuestSupporterList", resultText, GetGvgQuestSupporterListResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload that forwards all quest arguments unchanged and uses a null error
		/// handler.
		/// </summary>
		public IEnumerator StartQuest(int questId, int deck, string supportId, int isSkip, Action<StartQuestResponse> success)
		{
			return StartQuest(questId, deck, supportId, isSkip, success, null);
		}

		public IEnumerator StartQuest(int questId, int deck, string supportId, int isSkip, Action<StartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/StartQuest";
			dataContainer.addDebugLog("/StartQuest");
			JsonData args = new JsonData();
			// Parameters are sent under snake_case JSON keys; supportId goes in as a string and
			// isSkip as an int, so the server sees a number rather than a boolean.
			args["quest_id"] = questId;
			args["deck"] = deck;
			args["support_id"] = supportId;
			args["is_skip"] = isSkip;
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("StartQuest", resultText, StartQuestResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload with a null error handler.
		/// </summary>
		public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success)
		{
			return GetNovel(novelId, success, null);
		}

		public IEnumerator GetNovel(string novelId, Action<GetNovelResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/GetNovel";
			dataContainer.addDebugLog("/GetNovel");
			JsonData args = new JsonData();
			// The novel id is sent as a string under "novel_id".
			args["novel_id"] = novelId;
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("GetNovel", resultText, GetNovelResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload that forwards the quest result counters unchanged and uses a null
		/// error handler.
		/// </summary>
		public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success)
		{
			return ClearQuest(questId, clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, success, null);
		}

		/// <summary>
		/// Sends the quest result counters; the reply takes the zlib-inflate path used by
		/// GetQuestNovelListCompress rather than the cipher path.
		/// </summary>
		public IEnumerator ClearQuest(int questId, int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, Action<ClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/ClearQuest";
			dataContainer.addDebugLog("/ClearQuest");
			JsonData args = new JsonData();
			// Each counter maps to one snake_case key; for example, questId 12 and clearTime 90
			// produce a body that holds "quest_id": 12 and "clear_time": 90 alongside the kill and
			// chain counts.
			args["quest_id"] = questId;
			args["clear_time"] = clearTime;
			args["num_killed_goblin"] = numKilledGoblin;
			args["num_killed_skeleton"] = numKilledSkeleton;
			args["num_killed_armor"] = numKilledArmor;
			args["num_killed_by_kill"] = numKilledByKill;
			args["num_skill_chain_max"] = numSkillChainMax;
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			// The reply is inflated exactly as in GetQuestNovelListCompress, under the same
			// 512000-byte single-read limit.
			ThreadUtil.runOnWorkerThread(delegate {
			byte[] compbytes = null;
			if (resultText != null)
			{
				compbytes = Convert.FromBase64String(resultText);
				MemoryStream ms = new MemoryStream(compbytes);
				MemoryStream zms = new MemoryStream();
				ZlibStream zip = new ZlibStream(zms, CompressionMode.Decompress, true);
				compbytes = new byte[512000];
				int readbytes = ms.Read(compbytes, 0, compbytes.Length);
				zip.Write(compbytes, 0, readbytes);
				zip.Flush();
				resultText = Encoding.UTF8.GetString(zms.ToArray());
			}
			compbytes = null;
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("ClearQuest", resultText, ClearQuestResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload with a null error handler.
		/// </summary>
		public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success)
		{
			return SendQuestRecord(recordsCount, success, null);
		}

		public IEnumerator SendQuestRecord(IEnumerable<string> recordsCount, Action<SendQuestRecordResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/SendQuestRecord";
			dataContainer.addDebugLog("/SendQuestRecord");
			JsonData args = new JsonData();
			// The string sequence is converted into a JsonData value by ToJsonData and stored
			// under "records_count"; the conversion runs before any network work starts.
			args["records_count"] = recordsCount.ToJsonData<string>(null);
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("SendQuestRecord", resultText, SendQuestRecordResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload with a null error handler.
		/// </summary>
		public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success)
		{
			return ProcessQuest(success, null);
		}

		/// <summary>
		/// Empty-body request whose deciphered reply is parsed by ProcessQuestResponse.Parse.
		/// </summary>
		public IEnumerator ProcessQuest(Action<ProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) { reportProgress(0f); }
			string path = "/ProcessQuest";
			dataContainer.addDebugLog("/ProcessQuest");
			JsonData args = new JsonData();
			string resultText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object _ in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x)=>resultText = x, (x)=>errorWWW = x))
			{
				yield return _;
			}

			if (reportProgress != null) { reportProgress(1f); }
			
			
			ThreadUtil.runOnWorkerThread(delegate {
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + resultText);
			}
			if (resultText != null)
			{
				byte[] encbytes = Convert.FromBase64String(resultText);
				RC4Util.Cipher(ref encbytes, shared_key);
				resultText = Encoding.UTF8.GetString(encbytes);
			}
			if (dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + resultText);
			}

			if (error == null)
			{
				error = ErrorHandler;
			}

			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(delegate {
					Debug.Log("errorText : " + errorWWW.error);
					error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				ParseResponse("ProcessQuest", resultText, ProcessQuestResponse.Parse, (x)=>{success(x);}, error);
			}
			});
		}
		
		/// <summary>
		/// Convenience overload that forwards isSkip and passes null for the error handler, the
		/// cancellation check and the progress callback.
		/// </summary>
		public IEnumerator ProcessQuest2(int isSkip, Action<ProcessQuest2Response> success)
		{
			return ProcessQuest2(isSkip, success, null, null, null);
		}
	}

	#pragma warning restore CS1591
}

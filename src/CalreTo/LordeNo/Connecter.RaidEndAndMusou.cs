/*
 * Sends game requests for raid and musou quests to the server and hands the decoded replies to
 * caller callbacks. Each full method builds a LitJson argument object and drives PostTextFromWww
 * as a coroutine, yielding its steps so the caller's coroutine runner advances the transfer. The
 * reply text and any transport error come back through callbacks into locals. Decoding then runs
 * on a worker thread: some endpoints inflate a zlib body, others pass the bytes through
 * RC4Util.Cipher with shared_key. Errors are reported on the main thread, and good replies go
 * through ParseResponse to the typed Parse method and the success callback. The short overloads
 * forward null for the error handler, cancel check and progress callback.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
		/// <summary>
		/// Posts the raid clear stats and returns an enumerator that the caller must run as a
		/// coroutine, because nothing is sent until it is iterated. The result never comes through
		/// the enumerator: it arrives through success, or through error (or ErrorHandler when error
		/// is null). All four trailing parameters are required here and any of them may be null.
		/// </summary>
		public IEnumerator ClearRaidQuest(int clearTime , int numKilledGoblin , int numKilledSkeleton , int numKilledArmor , int numKilledByKill , int numSkillChainMax , int damage, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// Progress is reported as 0 before the transfer and 1 after it; any values in between
			// can only come from PostTextFromWww, which is given the same callback.
			if (reportProgress != null) {
				reportProgress (0f);
			}
			// The path is both the debug log entry and the suffix joined onto BaseUrl for the
			// request address.
			string path = "\u002fClearRaidQuest";
			dataContainer.addDebugLog ("\u002fClearRaidQuest");
			// The keys are snake_case request fields, so renaming one changes what the server
			// receives; each value is the matching int parameter unchanged.
			LitJson.JsonData args = new LitJson.JsonData ();
			args ["clear_time"] = clearTime;
			args ["num_killed_goblin"] = numKilledGoblin;
			args ["num_killed_skeleton"] = numKilledSkeleton;
			args ["num_killed_armor"] = numKilledArmor;
			args ["num_killed_by_kill"] = numKilledByKill;
			args ["num_skill_chain_max"] = numSkillChainMax;
			args ["damage"] = damage;

			string encText = null;
			ApiWwwError errorWWW = null;
            int cryptflag = 0;

			
            // Every request in this file passes 1 as cryptflag to PostTextFromWww; what the flag
            // selects is decided there.
            cryptflag = 1;
            
            // Each step of the transfer is yielded upward so the caller's coroutine drives it. The
            // two lambdas store the reply text in encText or the failure in errorWWW, and both
            // locals are read only after the loop ends.
            foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			// This runs even when the transfer failed, so a progress bar always reaches 1 before
			// the outcome is delivered.
			if (reportProgress != null) {
				reportProgress (1f);
			}
			// Decoding, parsing and logging are moved off the coroutine's thread. The lambda
			// captures encText, errorWWW, args and error, so these locals must not change after
			// this call.
			ThreadUtil.runOnWorkerThread (() => {
				string text = null;
				byte[] bytes = null;
                // encText stays null when the transfer set no reply text, and then text also stays
                // null.
                if(encText!=null){
                    bytes = Convert.FromBase64String(encText);

                    System.IO.MemoryStream input = new System.IO.MemoryStream(bytes);
                    System.IO.MemoryStream output = new System.IO.MemoryStream();
                    // The third argument true makes the ZlibStream decompress into output while
                    // leaving output open, so output.ToArray can still read it.
                    Ionic.Zlib.ZlibStream stream = new Ionic.Zlib.ZlibStream(output,Ionic.Zlib.CompressionMode.Decompress,true);
                    
                    // The buffer holds 256 * 2000 = 512,000 bytes, and the single Read below
                    // copies at most that many decoded bytes from input; for example, a 3,000-byte
                    // payload gives k = 3000.
                    bytes = new byte[256 * 2000];
                    
                    int k = input.Read(bytes, 0, bytes.Length);
                    stream.Write(bytes, 0, k);
                    // Flush pushes the inflated bytes into output before output.ToArray reads
                    // them.
                    stream.Flush();
                    
                    // The inflated bytes are read as UTF-8 JSON text for ParseResponse.
                    text = System.Text.Encoding.UTF8.GetString(output.ToArray());
                }
                bytes=null;
                
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// A null handler is replaced with the class's ErrorHandler, so the error branch
				// and ParseResponse always get a handler to call.
				if (error == null) {
					error = ErrorHandler;
				}
				// A transport error outranks any reply text: when errorWWW is set, ParseResponse
				// is skipped and success is never called.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						// Every transport failure is reported with the TIMEOUT code, whatever its
						// cause. In a debug build the message also holds the URL, the argument
						// JSON and the raw error text; other builds get DefaultErrorMessage alone.
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
                    
					// These entries are written on the worker thread and then saved, while the
					// handler call above is queued to the main thread. The two therefore have no
					// fixed order relative to each other.
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					// ParseResponse gets the endpoint name, the decoded text, a converter to the
					// typed response and the success and error handlers, and it decides which one
					// is called.
					ParseResponse<ClearRaidQuestResponse> ("ClearRaidQuest", text, (LitJson.JsonData x) => {
						return ClearRaidQuestResponse.Parse (x);
					}, (ClearRaidQuestResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Forwards to the full overload with no error handler, so failures go to ErrorHandler, and
		/// with no cancel check or progress reporting.
		/// </summary>
		public IEnumerator SendHelpForRaid(int isOnlyClan , Action<SendHelpForRaidResponse> success) {
			return SendHelpForRaid (
					isOnlyClan,
				success, null, null, null
			);
		}

		/// <summary>
		/// Asks the server for raid help, sending the caller's int flag as is_only_clan. Unlike the
		/// zlib endpoints, this reply is decoded by cipher with shared_key, and the encoded text is
		/// also logged when verbose logging is on.
		/// </summary>
		public IEnumerator SendHelpForRaid(int isOnlyClan , Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fSendHelpForRaid";
			dataContainer.addDebugLog ("\u002fSendHelpForRaid");
			LitJson.JsonData args = new LitJson.JsonData ();
			args ["is_only_clan"] = isOnlyClan;

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
                string text = null;
                if(encText!=null){
                    byte[] bytes = Convert.FromBase64String(encText);
                    // The base64-decoded bytes are passed by ref, and the same array is then
                    // decoded as UTF-8. shared_key must therefore be set before the reply arrives,
                    // or the text will not be the server's JSON.
                    LitJson.CalreTo.RC4Util.Cipher (ref bytes, shared_key);

                    text = System.Text.Encoding.UTF8.GetString(bytes);
                }
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				// As in every method here, a failed transfer ends with the error handler on the
				// main thread plus a saved debug log, and the parse step never runs.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<SendHelpForRaidResponse> ("SendHelpForRaid", text, (LitJson.JsonData x) => {
						return SendHelpForRaidResponse.Parse (x);
					}, (SendHelpForRaidResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Short form of UpdateRaidResult: it passes null for error, cancellation and progress, so
		/// failures fall back to ErrorHandler.
		/// </summary>
		public IEnumerator UpdateRaidResult(int raidId , long ownerUserId , int bossSeqId , Action<UpdateRaidResultResponse> success) {
			return UpdateRaidResult (
					raidId,
				ownerUserId,
				bossSeqId,
				success, null, null, null
			);
		}

		/// <summary>
		/// Sends a raid result keyed by raid id, owner user id and boss sequence id, and decodes
		/// the reply with the shared_key cipher path. The trailing three parameters default to
		/// null, so callers may pass only the error handler.
		/// </summary>
		public IEnumerator UpdateRaidResult(int raidId , long ownerUserId , int bossSeqId , Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fUpdateRaidResult";
			dataContainer.addDebugLog ("\u002fUpdateRaidResult");
			LitJson.JsonData args = new LitJson.JsonData ();
			args ["raid_id"] = raidId;
			// The owner id is the one long argument here and goes into the JSON as a 64-bit value,
			// so it must not be narrowed to int.
			args ["owner_user_id"] = ownerUserId;
			args ["boss_seq_id"] = bossSeqId;

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
                string text = null;
                if(encText!=null){
                    byte[] bytes = Convert.FromBase64String(encText);
                    LitJson.CalreTo.RC4Util.Cipher (ref bytes, shared_key);

                    text = System.Text.Encoding.UTF8.GetString(bytes);
                }
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<UpdateRaidResultResponse> ("UpdateRaidResult", text, (LitJson.JsonData x) => {
						return UpdateRaidResultResponse.Parse (x);
					}, (UpdateRaidResultResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Short form of RestTp; the request carries no arguments, so only the callbacks differ
		/// from the full overload.
		/// </summary>
		public IEnumerator RestTp(Action<RestTpResponse> success) {
			return RestTp (
					success, null, null, null
			);
		}

		/// <summary>
		/// Sends an argument-free RestTp request and decodes the reply with the shared_key cipher.
		/// The error, cancel and progress parameters default to null.
		/// </summary>
		public IEnumerator RestTp(Action<RestTpResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fRestTp";
			dataContainer.addDebugLog ("\u002fRestTp");
			// The JsonData is created but given no keys, so the request body holds nothing from
			// the caller.
			LitJson.JsonData args = new LitJson.JsonData ();

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
                string text = null;
                if(encText!=null){
                    byte[] bytes = Convert.FromBase64String(encText);
                    LitJson.CalreTo.RC4Util.Cipher (ref bytes, shared_key);

                    text = System.Text.Encoding.UTF8.GetString(bytes);
                }
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<RestTpResponse> ("RestTp", text, (LitJson.JsonData x) => {
						return RestTpResponse.Parse (x);
					}, (RestTpResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Short form that supplies nulls for the three trailing parameters, which are required in
		/// the full GetMusouTop overload.
		/// </summary>
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success) {
			return GetMusouTop (
					success, null, null, null
			);
		}

		/// <summary>
		/// Fetches the musou top data with an empty argument object. The reply is a base64 zlib
		/// body, inflated through the same single-read buffer as ClearRaidQuest.
		/// </summary>
		public IEnumerator GetMusouTop(Action<GetMusouTopResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fGetMusouTop";
			dataContainer.addDebugLog ("\u002fGetMusouTop");
			LitJson.JsonData args = new LitJson.JsonData ();

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				string text = null;
				byte[] bytes = null;
                if(encText!=null){
                    bytes = Convert.FromBase64String(encText);

                    System.IO.MemoryStream input = new System.IO.MemoryStream(bytes);
                    System.IO.MemoryStream output = new System.IO.MemoryStream();
                    Ionic.Zlib.ZlibStream stream = new Ionic.Zlib.ZlibStream(output,Ionic.Zlib.CompressionMode.Decompress,true);
                    
                    bytes = new byte[256 * 2000];
                    
                    int k = input.Read(bytes, 0, bytes.Length);
                    stream.Write(bytes, 0, k);
                    stream.Flush();
                    
                    text = System.Text.Encoding.UTF8.GetString(output.ToArray());
                }
                bytes=null;
                
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetMusouTopResponse> ("GetMusouTop", text, (LitJson.JsonData x) => {
						return GetMusouTopResponse.Parse (x);
					}, (GetMusouTopResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Forwards the four quest settings with no error handler, cancel check or progress
		/// callback.
		/// </summary>
		public IEnumerator StartMusouQuest(int musouType , int deck , string supportId , int boostMode , Action<StartMusouQuestResponse> success) {
			return StartMusouQuest (
					musouType,
					deck,
					supportId,
					boostMode,
				success, null, null, null
			);
		}

		/// <summary>
		/// Starts a musou quest from the mode, deck, support id and boost mode, and inflates the
		/// zlib reply into a StartMusouQuestResponse. Unlike the others, supportId is a string and
		/// may be null, in which case it is stored in the JSON as null.
		/// </summary>
		public IEnumerator StartMusouQuest(int musouType , int deck , string supportId , int boostMode , Action<StartMusouQuestResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fStartMusouQuest";
			dataContainer.addDebugLog ("\u002fStartMusouQuest");
			LitJson.JsonData args = new LitJson.JsonData ();
			args ["musou_type"] = musouType;
			args ["deck"] = deck;
			args ["support_id"] = supportId;
			args ["boost_mode"] = boostMode;

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				string text = null;
				byte[] bytes = null;
                if(encText!=null){
                    bytes = Convert.FromBase64String(encText);

                    System.IO.MemoryStream input = new System.IO.MemoryStream(bytes);
                    System.IO.MemoryStream output = new System.IO.MemoryStream();
                    Ionic.Zlib.ZlibStream stream = new Ionic.Zlib.ZlibStream(output,Ionic.Zlib.CompressionMode.Decompress,true);
                    
                    bytes = new byte[256 * 2000];
                    
                    int k = input.Read(bytes, 0, bytes.Length);
                    stream.Write(bytes, 0, k);
                    stream.Flush();
                    
                    text = System.Text.Encoding.UTF8.GetString(output.ToArray());
                }
                bytes=null;
                
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<StartMusouQuestResponse> ("StartMusouQuest", text, (LitJson.JsonData x) => {
						return StartMusouQuestResponse.Parse (x);
					}, (StartMusouQuestResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Forwards all eight counters unchanged, in the same order, with null error, cancel and
		/// progress arguments.
		/// </summary>
		public IEnumerator ClearMusouQuest(int clearTime , int numKilledGoblin , int numKilledSkeleton , int numKilledArmor , int numKilledByKill , int numSkillChainMax , int killCount , int rareKillCount , Action<ClearMusouQuestResponse> success) {
			return ClearMusouQuest (
					clearTime,
					numKilledGoblin,
					numKilledSkeleton,
					numKilledArmor,
					numKilledByKill,
					numSkillChainMax,
					killCount,
					rareKillCount,
				success, null, null, null
			);
		}

		/// <summary>
		/// Posts musou clear stats. These are the raid clear fields, minus damage, plus kill_count
		/// and rare_kill_count, and the zlib reply is inflated on the worker thread before parsing.
		/// </summary>
		public IEnumerator ClearMusouQuest(int clearTime , int numKilledGoblin , int numKilledSkeleton , int numKilledArmor , int numKilledByKill , int numSkillChainMax , int killCount , int rareKillCount , Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fClearMusouQuest";
			dataContainer.addDebugLog ("\u002fClearMusouQuest");
			LitJson.JsonData args = new LitJson.JsonData ();
			args ["clear_time"] = clearTime;
			args ["num_killed_goblin"] = numKilledGoblin;
			args ["num_killed_skeleton"] = numKilledSkeleton;
			args ["num_killed_armor"] = numKilledArmor;
			args ["num_killed_by_kill"] = numKilledByKill;
			args ["num_skill_chain_max"] = numSkillChainMax;
			args ["kill_count"] = killCount;
			args ["rare_kill_count"] = rareKillCount;

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				string text = null;
				byte[] bytes = null;
                if(encText!=null){
                    bytes = Convert.FromBase64String(encText);

                    System.IO.MemoryStream input = new System.IO.MemoryStream(bytes);
                    System.IO.MemoryStream output = new System.IO.MemoryStream();
                    Ionic.Zlib.ZlibStream stream = new Ionic.Zlib.ZlibStream(output,Ionic.Zlib.CompressionMode.Decompress,true);
                    
                    bytes = new byte[256 * 2000];
                    
                    int k = input.Read(bytes, 0, bytes.Length);
                    stream.Write(bytes, 0, k);
                    stream.Flush();
                    
                    text = System.Text.Encoding.UTF8.GetString(output.ToArray());
                }
                bytes=null;
                
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<ClearMusouQuestResponse> ("ClearMusouQuest", text, (LitJson.JsonData x) => {
						return ClearMusouQuestResponse.Parse (x);
					}, (ClearMusouQuestResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Short form of RestBp that passes nulls for the required error, cancel and progress
		/// parameters.
		/// </summary>
		public IEnumerator RestBp(Action<RestBpResponse> success) {
			return RestBp (
					success, null, null, null
			);
		}

		/// <summary>
		/// Sends an argument-free RestBp request and decodes the reply with the shared_key cipher,
		/// following the same steps as RestTp.
		/// </summary>
		public IEnumerator RestBp(Action<RestBpResponse> success, RpcoderErrorHandler error,
			Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) {
				reportProgress (0f);
			}

			string path = "\u002fRestBp";
			dataContainer.addDebugLog ("\u002fRestBp");
			LitJson.JsonData args = new LitJson.JsonData ();

			string encText = null;
			ApiWwwError errorWWW = null;
            
            

            int cryptflag = 0;

			cryptflag = 1;   // cryptflag>0

			foreach (object step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (string x) => {
				encText = x;
			}, (ApiWwwError x) => {
				errorWWW = x;
			})) {
				yield return step;
			}
			if (reportProgress != null) {
				reportProgress (1f);
			}
			ThreadUtil.runOnWorkerThread (() => {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + encText);
				}
                string text = null;
                if(encText!=null){
                    byte[] bytes = Convert.FromBase64String(encText);
                    LitJson.CalreTo.RC4Util.Cipher (ref bytes, shared_key);

                    text = System.Text.Encoding.UTF8.GetString(bytes);
                }
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log("errorText : " + errorWWW.error);
						error (TIMEOUT, DefaultErrorMessage 
							+ (Debug.isDebugBuild ? "\n" + (BaseUrl + path) + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
							, null, errorWWW);
					}
					);
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<RestBpResponse> ("RestBp", text, (LitJson.JsonData x) => {
						return RestBpResponse.Parse (x);
					}, (RestBpResponse x) => {
						success (x);
						}, error);
				}
			}
			);
		}

		/// <summary>
		/// Forwards the card id and success callback with null for the error handler, cancel check
		/// and progress callback.
		/// </summary>
		public IEnumerator GetCardQuest(int cardId , Action<GetCardQuestResponse> success) {
			return GetCardQuest (
					cardId,
				success, null, null, null
			);
		}
    }
}

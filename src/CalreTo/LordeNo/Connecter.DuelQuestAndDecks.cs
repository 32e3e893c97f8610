/*
 * Wraps server endpoints for duel quests, event history and attack and defense decks as Unity
 * coroutines. Each coroutine hands a URL and a JSON argument object to PostTextFromWww and waits
 * for the reply, then decodes and parses it off the main thread. Every public method follows one
 * path: report progress 0, build args, pass each step of PostTextFromWww up to the caller's
 * coroutine runner while its two callbacks fill text or errorWWW, report progress 1, then queue
 * work with ThreadUtil.runOnWorkerThread. There the reply goes from Base64 to bytes, is either
 * inflated with zlib or passed through RC4Util.Cipher with shared_key, and is read as UTF-8. A
 * transport error reaches the error handler on the main thread; otherwise ParseResponse receives
 * the text and the endpoint's Parse function, and a null handler is replaced by ErrorHandler.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using Ionic.Zlib;
 
namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{

		/// <summary>
		/// Fetches event history with an empty argument object and the zlib reply path. Because the
		/// body contains yield, this is an iterator method: nothing runs, not even the progress 0
		/// report or the debug log entry, until the caller starts enumerating it, for example with
		/// StartCoroutine.
		/// </summary>
		public IEnumerator DuelGetEventHistory (Action<DuelGetEventHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Runs on the first MoveNext, so a progress bar resets only when the coroutine
			// actually starts, not when the method is called.
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelGetEventHistory";
			// The path is logged before the request, so if the reply later fails the debug log
			// shows which endpoint was in flight.
			dataContainer.addDebugLog("/DuelGetEventHistory");

			// This endpoint takes no parameters, so an object with no keys is passed along.
			var args = new JsonData ();				

			string text = null;
			ApiWwwError errorWWW = null;
			// cryptflag always ends up 1 here before it is handed to PostTextFromWww.
			int cryptflag = 0;
			cryptflag = 1;
						
			// Each step yielded by PostTextFromWww is passed straight up, so the caller's runner
			// drives the transfer frame by frame. The two lambdas store the reply text or the
			// error into these locals, which are read only after the loop ends.
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            // Progress 1 is reported as soon as the transfer stops, whether it succeeded, failed
            // or produced no text.
            if (reportProgress != null) reportProgress (1f);
			// Decoding and parsing are queued on a worker thread and the coroutine ends right
			// after. A caller that yields on this coroutine therefore resumes before success or
			// error has been called.
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				// text stays null when no reply was delivered, and decoding is skipped. A null
				// text then reaches either the error branch or ParseResponse unchanged.
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					// Source wraps the Base64-decoded bytes and Target collects the inflated
					// output. The single Read below copies at most 512000 bytes, and ReadSize is
					// the count copied: a 3000-byte payload gives ReadSize 3000, and exactly those
					// 3000 bytes are written to the ZlibStream.
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				// Drops the reference to the read buffer once text holds the decoded string.
				buffer = null;

                // With verbose logging on, the decoded JSON is written to the Unity console from
                // the worker thread.
                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                // A caller that passed no handler gets ErrorHandler. error is a captured
                // parameter, so the main-thread lambda below sees this replacement.
                if (error == null) error = ErrorHandler;
                // A transport error takes priority: when errorWWW is set, any text that was
                // decoded is never parsed.
                if (errorWWW != null) {

					// The error callback is posted to the main thread with the TIMEOUT code for
					// every transport failure, whatever its cause. In debug builds the message
					// gains a newline, the full URL, the JSON arguments and the raw error text; in
					// other builds only DefaultErrorMessage is sent.
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					// These log lines run on the worker thread right after the main-thread post,
					// so they may land before or after the handler runs. saveDebugLog persists the
					// error, user ID and public key entries.
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// The endpoint name, the decoded text and the response type's Parse method go
					// to ParseResponse together with the resolved error handler; success is
					// wrapped in a lambda rather than passed directly.
					this.ParseResponse<DuelGetEventHistoryResponse>("DuelGetEventHistory", text, DuelGetEventHistoryResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Convenience overload that passes null for the error handler, cancel hook and progress
		/// reporter, so failures fall back to ErrorHandler and no progress is reported.
		/// </summary>
		public IEnumerator DuelRestDp (Action<DuelRestDpResponse> success)
		{
			return DuelRestDp (success, null, null, null);
		}

		/// <summary>
		/// Same no-argument request and zlib decode as DuelGetEventHistory. Unlike that method,
		/// error, cancel and progress are required here, and the overload above supplies nulls for
		/// them.
		/// </summary>
		public IEnumerator DuelRestDp (Action<DuelRestDpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelRestDp";
			dataContainer.addDebugLog("/DuelRestDp");

			var args = new JsonData ();				

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			// Worker-thread decode runs in order: Base64, then zlib inflate into a MemoryStream,
			// then UTF-8.
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// DuelRestDpResponse.Parse receives the decoded text. A null text here means
					// neither callback delivered a reply.
					this.ParseResponse<DuelRestDpResponse>("DuelRestDp", text, DuelRestDpResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Overload without error, cancel and progress parameters; all seven game arguments are
		/// forwarded unchanged.
		/// </summary>
		public IEnumerator DuelStartQuest (long targetUserId, int targetUserRank, int userRank, int action, IEnumerable<string> cardIds, bool isEvent, Action<DuelStartQuestResponse> success)
		{
			return DuelStartQuest (targetUserId, targetUserRank, userRank, action, cardIds, isEvent, success, null, null, null);
		}

		/// <summary>
		/// Starts a duel quest against a target user. The six request values become snake_case JSON
		/// keys, and the reply takes the zlib path. throwIfCancelRequested and reportProgress are
		/// optional, so a call that gives an explicit error handler can stop there.
		/// </summary>
		public IEnumerator DuelStartQuest (long targetUserId, int targetUserRank, int userRank, int action, IEnumerable<string> cardIds, bool isEvent, Action<DuelStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelStartQuest";
			dataContainer.addDebugLog("/DuelStartQuest");

			var args = new JsonData ();				
			// Example: targetUserId 42, targetUserRank 5, userRank 3, action 1 and isEvent false
			// set target_user_id 42, target_user_rank 5, user_rank 3, action 1 and is_event false,
			// with card_ids alongside.
			args ["target_user_id"] = targetUserId;
			args ["target_user_rank"] = targetUserRank;
			args ["user_rank"] = userRank;
			args ["action"] = action;
			// cardIds is converted only when the coroutine first runs, not when DuelStartQuest is
			// called, so the collection's contents at that moment are what get sent.
			args ["card_ids"] = cardIds.ToJsonData ();
			args ["is_event"] = isEvent;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			// Decoding matches the other zlib endpoints; only the Parse type differs.
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					this.ParseResponse<DuelStartQuestResponse>("DuelStartQuest", text, DuelStartQuestResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Overload that supplies a null error handler, cancel hook and progress reporter.
		/// </summary>
		public IEnumerator DuelProcessQuest (Action<DuelProcessQuestResponse> success)
		{
			return DuelProcessQuest (success, null, null, null);
		}

		/// <summary>
		/// Advances the current duel quest with no arguments. Unlike the other endpoints in this
		/// file, its reply is Base64 text run through RC4Util.Cipher with shared_key and then read
		/// as UTF-8, with no inflate stage.
		/// </summary>
		public IEnumerator DuelProcessQuest (Action<DuelProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelProcessQuest";
			dataContainer.addDebugLog("/DuelProcessQuest");

			var args = new JsonData ();				

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			ThreadUtil.runOnWorkerThread (() => {
                // Logs the reply as it was received, still in Base64, before any decoding.
                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);

                if (text != null)
                {
                    // The bytes are transformed in place by RC4Util.Cipher. shared_key is read
                    // here, when the reply is processed on the worker thread, not when the request
                    // was started.
                    byte[] buffer = Convert.FromBase64String(text);

                    RC4Util.Cipher(ref buffer, shared_key);
                    text = Encoding.UTF8.GetString(buffer);
                }

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					this.ParseResponse<DuelProcessQuestResponse>("DuelProcessQuest", text, DuelProcessQuestResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Overload that forwards the battle result and passes nulls for the error handler, cancel
		/// hook and progress reporter.
		/// </summary>
		public IEnumerator DuelClearQuest (int clearTime, int result, int totalBp, IEnumerable<string> u1IsDead, IEnumerable<string> u2IsDead, IEnumerable<string> u1Damage, IEnumerable<string> u2Damage, Action<DuelClearQuestResponse> success)
		{
			return DuelClearQuest (clearTime, result, totalBp, u1IsDead, u2IsDead, u1Damage, u2Damage, success, null, null, null);
		}

		/// <summary>
		/// Reports the outcome of a duel quest. clearTime, result and totalBp are sent as numbers,
		/// and four string collections carry each side's dead and damage values. The reply takes
		/// the zlib path.
		/// </summary>
		public IEnumerator DuelClearQuest (int clearTime, int result, int totalBp, IEnumerable<string> u1IsDead, IEnumerable<string> u2IsDead, IEnumerable<string> u1Damage, IEnumerable<string> u2Damage, Action<DuelClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelClearQuest";
			dataContainer.addDebugLog("/DuelClearQuest");

			var args = new JsonData ();				
			// All seven keys are set on every call, with each collection converted through
			// ToJsonData under a u1_ or u2_ key, so the request always has the same shape.
			args ["clear_time"] = clearTime;
			args ["result"] = result;
			args ["total_bp"] = totalBp;
			args ["u1_is_dead"] = u1IsDead.ToJsonData ();
			args ["u2_is_dead"] = u2IsDead.ToJsonData ();
			args ["u1_damage"] = u1Damage.ToJsonData ();
			args ["u2_damage"] = u2Damage.ToJsonData ();

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					// DuelClearQuestResponse.Parse reads the inflated text through ParseResponse.
					this.ParseResponse<DuelClearQuestResponse>("DuelClearQuest", text, DuelClearQuestResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Overload with a null error handler, cancel hook and progress reporter.
		/// </summary>
		public IEnumerator DuelSetDeckDefense (int deckId, Action<DuelSetDeckDefenseResponse> success)
		{
			return DuelSetDeckDefense (deckId, success, null, null, null);
		}

		/// <summary>
		/// Sends a deck id under deck_id and reads a zlib-compressed reply.
		/// </summary>
		public IEnumerator DuelSetDeckDefense (int deckId, Action<DuelSetDeckDefenseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelSetDeckDefense";
			dataContainer.addDebugLog("/DuelSetDeckDefense");

			var args = new JsonData ();				
			// Example: deckId 3 gives the JSON {"deck_id":3}. On a transport error in a debug
			// build, that JSON appears after the URL in the message passed to the error handler.
			args ["deck_id"] = deckId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					this.ParseResponse<DuelSetDeckDefenseResponse>("DuelSetDeckDefense", text, DuelSetDeckDefenseResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Overload with a null error handler, cancel hook and progress reporter.
		/// </summary>
		public IEnumerator DuelSetDeckAttack (long targetUserId, Action<DuelSetDeckAttackResponse> success)
		{
			return DuelSetDeckAttack (targetUserId, success, null, null, null);
		}

		/// <summary>
		/// Sends the long target id under target_user_id; the reply takes the zlib path.
		/// </summary>
		public IEnumerator DuelSetDeckAttack (long targetUserId, Action<DuelSetDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelSetDeckAttack";
			dataContainer.addDebugLog("/DuelSetDeckAttack");

			var args = new JsonData ();				
			args ["target_user_id"] = targetUserId;

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					this.ParseResponse<DuelSetDeckAttackResponse>("DuelSetDeckAttack", text, DuelSetDeckAttackResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// A one-argument call always binds here, because the longer overload also requires an
		/// error handler.
		/// </summary>
		public IEnumerator DuelGetMyDeckAttack (Action<DuelGetMyDeckAttackResponse> success)
		{
			return DuelGetMyDeckAttack (success, null, null, null);
		}

		/// <summary>
		/// Fetches the caller's attack deck with no arguments. Once an error handler is given,
		/// cancel and progress are optional.
		/// </summary>
		public IEnumerator DuelGetMyDeckAttack (Action<DuelGetMyDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null) reportProgress (0f);

			string path = "/DuelGetMyDeckAttack";
			dataContainer.addDebugLog("/DuelGetMyDeckAttack");

			var args = new JsonData ();				

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
						
			foreach (var step in PostTextFromWww (BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
				yield return step;
            if (reportProgress != null) reportProgress (1f);
			ThreadUtil.runOnWorkerThread (() => {
				byte[] buffer = null;
				if (text != null)
				{
					// Bese64文字列をバイト配列に変換する
					buffer = Convert.FromBase64String(text);
					MemoryStream Source = new MemoryStream(buffer);
					MemoryStream Target = new MemoryStream();
					//MemoryStreamをZlibStreamに変換する。
					ZlibStream DecompressZlibTargetStr = new ZlibStream(Target,CompressionMode.Decompress,true);  
					//解凍されるデータは最大500KBという事にしておく。
					buffer  = new byte[512000];
					//ストリームから圧縮データをbytesに読み込む。
					int ReadSize = Source.Read(buffer,0,buffer.Length);
					//ZlibStreamを経由してTargetに解凍済みのbytes配列のデータを送り込む。
					DecompressZlibTargetStr.Write(buffer, 0, ReadSize);
					//フラッシュしてZlibStreamのデータを完了させる。
					DecompressZlibTargetStr.Flush();
					// プレインテキストへの変換処理
					text = Encoding.UTF8.GetString(Target.ToArray());
				}
				buffer = null;

                if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {

					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);
						// 全てのエラーを一箇所に集める
						error (TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl+path + " " + args.ToJson()+ "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
	
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else {
					this.ParseResponse<DuelGetMyDeckAttackResponse>("DuelGetMyDeckAttack", text, DuelGetMyDeckAttackResponse.Parse, x => success(x), error);
				}
			});			
		}


		/// <summary>
		/// Forwards userCardId and pos to the six-argument overload declared in
		/// Connecter.DuelShop.cs, with nulls for error, cancel and progress.
		/// </summary>
		public IEnumerator DuelUpdateDeckAttack (long userCardId, int pos, Action<DuelUpdateDeckAttackResponse> success)
		{
			return DuelUpdateDeckAttack (userCardId, pos, success, null, null, null);
		}

	}
}

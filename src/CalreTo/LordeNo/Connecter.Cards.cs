/*
 * Card-related server calls, each a coroutine that builds a JSON argument object, posts it to
 * BaseUrl plus an endpoint path through PostTextFromWww, and yields until the request finishes.
 * The transport returns either the response text or an ApiWwwError through two callbacks, which
 * write into locals captured by later closures. Decoding, error reporting and parsing then run on
 * a worker thread via ThreadUtil.runOnWorkerThread. PayoutCard, CompositionCard, CompositionCardEx
 * and EvolutionCard expect Base64 zlib data; UpdateCardLock, GetEvolutionInfo, UpdateDeck and
 * ExtendCardMax expect Base64 bytes run through RC4Util.Cipher with shared_key. The short
 * overloads pass null for the error handler, cancel check and progress callback, so ErrorHandler
 * is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using LitJson;
using LitJson.CalreTo;
using UnityDebug = UnityEngine.Debug;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Posts the given card ids to /PayoutCard and delivers a PayoutCardResponse through
        /// ParseResponse. The caller must run the returned enumerator to completion. The
        /// worker-thread work is queued only after the last yield, so stopping early means neither
        /// success nor error is ever called.
        /// </summary>
        public IEnumerator PayoutCard(IEnumerable<string> userCardIds, Action<PayoutCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // Progress is reported as 0 before the request and 1 after it. PostTextFromWww
            // receives the same callback and may report values in between.
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/PayoutCard";
            // The path goes into the debug log before sending, so a later error dump shows which
            // call was in flight.
            dataContainer.addDebugLog("/PayoutCard");
            JsonData args = new JsonData();
            // The ids are converted by ToJsonData<string>(null) into a JSON value stored under
            // user_card_ids.
            args["user_card_ids"] = userCardIds.ToJsonData<string>(null);
            // text and errorWWW both start null, so the worker code can tell which PostTextFromWww
            // callback ran.
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                // cryptflag is always 1 by the time PostTextFromWww receives it, because the
                // initial 0 is overwritten unconditionally.
                cryptflag = 1;
            // Every item from PostTextFromWww is yielded on, so this coroutine stays suspended as
            // long as the request does. throwIfCancelRequested is handed down for the transport to
            // use.
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            // Everything after the request runs on a worker thread. The lambda captures text,
            // errorWWW, error, path and args from the coroutine.
            ThreadUtil.runOnWorkerThread(() => {
            #region デコード
			byte[] byteArray = null;
			if (text != null)
			{
				#region ZLIB展開
				// The response body arrives as Base64 and decodes to zlib-compressed bytes. A body
				// that is not valid Base64 makes Convert.FromBase64String throw inside the worker
				// lambda.
				byteArray = System.Convert.FromBase64String(text);
				MemoryStream inMs = new MemoryStream(byteArray);
				MemoryStream outMs = new MemoryStream();
				// In Decompress mode, compressed bytes written into decomp come out decompressed
				// in outMs. The final true keeps outMs open after decomp is done with it.
				Ionic.Zlib.ZlibStream decomp = new Ionic.Zlib.ZlibStream(outMs, Ionic.Zlib.CompressionMode.Decompress, true);
				// The compressed bytes are copied through a 512000-byte buffer with a single Read
				// call. Only the count actually read is written to the decompressor.
				byteArray = new byte[512000];
				int len = inMs.Read(byteArray, 0, byteArray.Length);
				decomp.Write(byteArray, 0, len);
				// Flush pushes pending decompressed output into outMs before its contents are
				// taken.
				decomp.Flush();
				#endregion
				// The decompressed bytes are read as UTF-8 JSON, replacing the Base64 string held
				// in text.
				text = Encoding.UTF8.GetString(outMs.ToArray());
			}
            byteArray = null;
			#endregion

			// With verbose logging on, the decoded text is logged. It is still null when the
			// request failed.
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);

			// A null handler falls back to ErrorHandler, so callers of the short overloads still
			// get failures reported.
			if (error == null) error = ErrorHandler;
			// A transport error wins over any text: nothing is parsed, and success is never called
			// for this request.
			if (errorWWW != null)
			{
				// The handler call is queued onto the main thread rather than made from the
				// worker.
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   // Every transport failure is reported with code Connecter.TIMEOUT and
				   // DefaultErrorMessage, with null as the third argument. In a debug build the
				   // message also gets a newline, BaseUrl + "/PayoutCard", the JSON arguments,
				   // another newline and the raw error text.
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				// The error text, user id and encoded public key are appended to the debug log,
				// which is then saved. These steps run on the worker thread.
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			// ParseResponse receives a label, the decoded text and the response type's Parse
			// method, and decides between success and error. success is wrapped in a lambda, so a
			// null success only throws when that lambda is invoked.
			ParseResponse<PayoutCardResponse>("PayoutCard", text, PayoutCardResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with no error handler, cancel check or progress callback, so failures go to
        /// ErrorHandler.
        /// </summary>
        public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success)
        {
            return UpdateCardLock(usercardId, lockflag, success, null, null, null);
        }

        /// <summary>
        /// Sends usercard_id and lockflag to /UpdateCardLock. The key is spelled usercard_id, not
        /// the user_card_id used by the other calls here, and the server's key names must match
        /// exactly. The response takes the RC4 path rather than zlib.
        /// </summary>
        public IEnumerator UpdateCardLock(string usercardId, int lockflag, Action<UpdateCardLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/UpdateCardLock";
            dataContainer.addDebugLog("/UpdateCardLock");
            JsonData args = new JsonData();
            args["usercard_id"] = usercardId;
            args["lockflag"] = lockflag;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region 復号化
			// The still-encoded Base64 is logged before deciphering when verbose logging is on.
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("encText    : " + text);
			byte[] byteArray = null;
			if (text != null)
			{
				byteArray = Convert.FromBase64String(text);
				// The Base64-decoded bytes are passed by ref to RC4Util.Cipher with shared_key.
				// Whatever array the call leaves in byteArray is then read as UTF-8. shared_key
				// has to match the key the server used, or ParseResponse receives unreadable text.
				RC4Util.Cipher(ref byteArray, shared_key);
				text = Encoding.UTF8.GetString(byteArray);
			}
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);
			#endregion

			if (error == null) error = ErrorHandler;
			// Same failure path as the other calls: the handler runs on the main thread with code
			// TIMEOUT, the debug log is saved, and parsing is skipped.
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<UpdateCardLockResponse>("UpdateCardLock", text, UpdateCardLockResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success)
        {
            return CompositionCard(userCardId, money, success, null, null, null);
        }

        /// <summary>
        /// Sends user_card_id and money to /CompositionCard. money is a string, so it lands in the
        /// JSON as a string rather than a number. The response is decoded by the Base64-plus-zlib
        /// path.
        /// </summary>
        public IEnumerator CompositionCard(string userCardId, string money, Action<CompositionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/CompositionCard";
            dataContainer.addDebugLog("/CompositionCard");
            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;
            args["money"] = money;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            // Same worker-thread sequence as PayoutCard: zlib decode, error check, then
            // ParseResponse with CompositionCardResponse.Parse.
            ThreadUtil.runOnWorkerThread(() => {
            #region デコード
			byte[] byteArray = null;
			if (text != null)
			{
				#region ZLIB展開
				byteArray = System.Convert.FromBase64String(text);
				MemoryStream inMs = new MemoryStream(byteArray);
				MemoryStream outMs = new MemoryStream();
				Ionic.Zlib.ZlibStream decomp = new Ionic.Zlib.ZlibStream(outMs, Ionic.Zlib.CompressionMode.Decompress, true);
				byteArray = new byte[512000];
				int len = inMs.Read(byteArray, 0, byteArray.Length);
				decomp.Write(byteArray, 0, len);
				decomp.Flush();
				#endregion
				text = Encoding.UTF8.GetString(outMs.ToArray());
			}
            byteArray = null;
			#endregion

			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<CompositionCardResponse>("CompositionCard", text, CompositionCardResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success)
        {
            return CompositionCardEx(userCardId, money, beforeLv, afterLv, success, null, null, null);
        }

        /// <summary>
        /// Sends the CompositionCard arguments plus before_lv and after_lv, stored as JSON
        /// integers. Request handling and zlib decoding are unchanged.
        /// </summary>
        public IEnumerator CompositionCardEx(string userCardId, string money, int beforeLv, int afterLv, Action<CompositionCardExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/CompositionCardEx";
            dataContainer.addDebugLog("/CompositionCardEx");
            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;
            args["money"] = money;
            // beforeLv and afterLv are sent as given. No relation between them is checked here.
            args["before_lv"] = beforeLv;
            args["after_lv"] = afterLv;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region デコード
			byte[] byteArray = null;
			if (text != null)
			{
				#region ZLIB展開
				byteArray = System.Convert.FromBase64String(text);
				MemoryStream inMs = new MemoryStream(byteArray);
				MemoryStream outMs = new MemoryStream();
				Ionic.Zlib.ZlibStream decomp = new Ionic.Zlib.ZlibStream(outMs, Ionic.Zlib.CompressionMode.Decompress, true);
				byteArray = new byte[512000];
				int len = inMs.Read(byteArray, 0, byteArray.Length);
				decomp.Write(byteArray, 0, len);
				decomp.Flush();
				#endregion
				text = Encoding.UTF8.GetString(outMs.ToArray());
			}
            byteArray = null;
			#endregion

			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<CompositionCardExResponse>("CompositionCardEx", text, CompositionCardExResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success)
        {
            return GetEvolutionInfo(userCardId, success, null, null, null);
        }

        /// <summary>
        /// Sends user_card_id to /GetEvolutionInfo and takes the RC4 path for the response.
        /// </summary>
        public IEnumerator GetEvolutionInfo(string userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/GetEvolutionInfo";
            dataContainer.addDebugLog("/GetEvolutionInfo");
            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region 復号化
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("encText    : " + text);
			byte[] byteArray = null;
			if (text != null)
			{
				byteArray = Convert.FromBase64String(text);
				RC4Util.Cipher(ref byteArray, shared_key);
				text = Encoding.UTF8.GetString(byteArray);
			}
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);
			#endregion

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<GetEvolutionInfoResponse>("GetEvolutionInfo", text, GetEvolutionInfoResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success)
        {
            return EvolutionCard(userCardId, success, null, null, null);
        }

        /// <summary>
        /// Sends user_card_id to /EvolutionCard. The response is Base64 zlib data, unlike
        /// GetEvolutionInfo, which shares the same argument.
        /// </summary>
        public IEnumerator EvolutionCard(string userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/EvolutionCard";
            dataContainer.addDebugLog("/EvolutionCard");
            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region デコード
			byte[] byteArray = null;
			if (text != null)
			{
				#region ZLIB展開
				byteArray = System.Convert.FromBase64String(text);
				MemoryStream inMs = new MemoryStream(byteArray);
				MemoryStream outMs = new MemoryStream();
				Ionic.Zlib.ZlibStream decomp = new Ionic.Zlib.ZlibStream(outMs, Ionic.Zlib.CompressionMode.Decompress, true);
				byteArray = new byte[512000];
				int len = inMs.Read(byteArray, 0, byteArray.Length);
				decomp.Write(byteArray, 0, len);
				decomp.Flush();
				#endregion
				text = Encoding.UTF8.GetString(outMs.ToArray());
			}
            byteArray = null;
			#endregion

			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<EvolutionCardResponse>("EvolutionCard", text, EvolutionCardResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success)
        {
            return UpdateDeck(userCardId, deckId, pos, success, null, null, null);
        }

        /// <summary>
        /// Sends a card, deck and position to /UpdateDeck. Here the card id is a long, so it is
        /// stored as a JSON number, not a string as in the other card calls.
        /// </summary>
        public IEnumerator UpdateDeck(long userCardId, int deckId, int pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/UpdateDeck";
            dataContainer.addDebugLog("/UpdateDeck");
            JsonData args = new JsonData();
            // deck_id and pos are passed through unchecked, and any range rules are left to the
            // server.
            args["user_card_id"] = userCardId;
            args["deck_id"] = deckId;
            args["pos"] = pos;
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region 復号化
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("encText    : " + text);
			byte[] byteArray = null;
			if (text != null)
			{
				byteArray = Convert.FromBase64String(text);
				// The RC4 path is the same as in UpdateCardLock, using shared_key.
				RC4Util.Cipher(ref byteArray, shared_key);
				text = Encoding.UTF8.GetString(byteArray);
			}
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);
			#endregion

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			ParseResponse<UpdateDeckResponse>("UpdateDeck", text, UpdateDeckResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards with null error handler, cancel check and progress callback.
        /// </summary>
        public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success)
        {
            return ExtendCardMax(success, null, null, null);
        }

        /// <summary>
        /// Posts to /ExtendCardMax with an argument object that has no keys set. The response takes
        /// the RC4 path.
        /// </summary>
        public IEnumerator ExtendCardMax(Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null) reportProgress(0.0f);
            string path = "/ExtendCardMax";
            dataContainer.addDebugLog("/ExtendCardMax");
            // args is still created and passed, because PostTextFromWww and the debug-build error
            // message both use it.
            JsonData args = new JsonData();
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
                cryptflag = 1;
            foreach (var item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => { text = x; }, (x) => { errorWWW = x; }))
                yield return item;
            if (reportProgress != null) reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(() => {
            #region 復号化
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("encText    : " + text);
			byte[] byteArray = null;
			if (text != null)
			{
				byteArray = Convert.FromBase64String(text);
				RC4Util.Cipher(ref byteArray, shared_key);
				text = Encoding.UTF8.GetString(byteArray);
			}
			if (dataContainer.EnableVerboseDebugLog) UnityDebug.Log("text      : " + text);
			#endregion

			if (error == null) error = ErrorHandler;
			if (errorWWW != null)
			{
				ThreadUtil.runOnMainThread(() => {
				   UnityDebug.Log("errorText : " + errorWWW.error);
				   error(Connecter.TIMEOUT, DefaultErrorMessage + (UnityDebug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
				});
				#region ログ出力
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
				#endregion
				return;
			}
			// ExtendCardMaxResponse.Parse turns the deciphered text into the value that reaches
			// success.
			ParseResponse<ExtendCardMaxResponse>("ExtendCardMax", text, ExtendCardMaxResponse.Parse, (x) => success(x), error);
			}); // ThreadUtil.runOnWorkerThread
        }

        /// <summary>
        /// Forwards to the six-argument GetUpgradeInfo with null error handler, cancel check and
        /// progress callback, so failures go to ErrorHandler.
        /// </summary>
        public IEnumerator GetUpgradeInfo(string userCardId, Action<GetUpgradeInfoResponse> success)
        {
            return GetUpgradeInfo(userCardId, success, null, null, null);
        }
    }
}

/*
 * Client calls for card evolution info, box gacha unit lists and resets, tower and GP shop lists
 * and purchases, and sparring confirm, chat and quest start, each a POST to BaseUrl plus a fixed
 * path. Every full overload is a coroutine. It reports progress 0, builds a JsonData body and
 * yields the steps of PostTextFromWww, which hands back the body or an ApiWwwError through two
 * capturing lambdas. It then reports 1 and queues a worker-thread job that decodes the Base64
 * reply, reports a transfer error on the main thread or passes the text to ParseResponse. Nothing
 * is sent until the enumerator is iterated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Posts card_id to /GetCardEvoInfo and hands the parsed GetCardEvoInfoResponse to success.
        /// Because this is an iterator method, none of its body runs until the caller starts
        /// stepping the enumerator. The enumerator ends as soon as the decoding job is queued, so
        /// success or error fires after the coroutine completes, not during it.
        /// </summary>
        public IEnumerator GetCardEvoInfo(int cardId, Action<GetCardEvoInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            // Progress is bracketed: 0 here, before the body is built, and 1 only after the
            // transfer loop ends. Any value in between can come only from PostTextFromWww, which
            // is handed the same callback.
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            // The path is captured by the main-thread error lambda, so a debug-build error message
            // can show the full URL.
            var path = "/GetCardEvoInfo";

            // One log entry per call; on a transfer error the error branch appends more lines and
            // saves the log.
            dataContainer.addDebugLog("/GetCardEvoInfo");

            // JSON body sent to the server. For cardId 42, args.ToJson() gives {"card_id":42}, and
            // that same text appears in debug-build error messages.
            var args = new JsonData();
            args["card_id"] = cardId;

            // text and errorWWW are filled only through the two callbacks given to
            // PostTextFromWww. Both start as null, so the job below can tell whether a body, an
            // error, both or neither arrived.
            string text = null;
            ApiWwwError errorWWW = null;

            // The value that reaches PostTextFromWww is 1. The decoding below does not read
            // cryptflag; it always treats a non-null body as Base64 RC4Util output.
            int cryptflag = 0;
            cryptflag = 1;
            // Each step is yielded straight to the caller's coroutine runner.
            // throwIfCancelRequested is passed through unchanged, and this method makes no
            // cancellation check of its own.
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            // Reached only after the last transfer step, so 1 means the transfer is over, not that
            // the reply has been parsed.
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Decoding, logging and parsing run in a job queued with ThreadUtil.runOnWorkerThread.
            // The lambda captures text, errorWWW, error, path and args from this method.
            ThreadUtil.runOnWorkerThread(
                () => {
                // With EnableVerboseDebugLog set, both the raw Base64 body and the decoded text go
                // to Debug.Log.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                // A null text skips decoding. Convert.FromBase64String throws FormatException on
                // malformed input, and that exception leaves the job before either callback runs.
                // Decoding happens before the error check, so a body that arrives alongside an
                // error is still decoded.
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    // Cipher takes the byte array by ref with shared_key, and whatever array it
                    // leaves is then read as UTF-8.
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                // Short overloads pass a null error. It is replaced with this.ErrorHandler here,
                // before either branch can invoke it, and the main-thread lambda sees the
                // replacement because it captures the variable.
                if(error == null)
                {
                    error = ErrorHandler;
                }
                // A transfer error takes priority over any body text, and ParseResponse is then
                // never called. The handler gets TIMEOUT, DefaultErrorMessage and a null third
                // argument. In a debug build the message also gets "\n", BaseUrl +
                // "/GetCardEvoInfo", " {\"card_id\":42}", "\n" and the error text appended.
                if (errorWWW != null)
                {
                        // Only the handler call is queued to the main thread; the debug-log writes
                        // after it stay on the worker thread.
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    // The error text, UserID and EncodedPublicKey are added in that order after
                    // the path line from the start of the call, and saveDebugLog is called once
                    // all three are in.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse receives the endpoint name, the decoded text, the response
                    // type's Parse method and the fallback-resolved error handler. The x =>
                    // success(x) wrapper reads success only when invoked, so a null success fails
                    // at that moment rather than here.
                    ParseResponse<GetCardEvoInfoResponse>("GetCardEvoInfo", text, GetCardEvoInfoResponse.Parse, x => success(x), error);
                }
            }
            );
        }

        /// <summary>
        /// Convenience form: it returns the full overload's enumerator with null error, cancel
        /// check and progress, so failures go to ErrorHandler.
        /// </summary>
        public IEnumerator BoxGachaGetUnitList(int gachaId, Action<BoxGachaGetUnitListResponse> success)
        {
            return BoxGachaGetUnitList(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Same request, decode and parse sequence as GetCardEvoInfo, posting gacha_id to
        /// /BoxGachaGetUnitList and parsing the reply as BoxGachaGetUnitListResponse.
        /// </summary>
        public IEnumerator BoxGachaGetUnitList(int gachaId, Action<BoxGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/BoxGachaGetUnitList";

            dataContainer.addDebugLog("/BoxGachaGetUnitList");

            var args = new JsonData();
            // For gachaId 7 the body is {"gacha_id":7}. No range check is made here, so any int is
            // sent as is.
            args["gacha_id"] = gachaId;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Runs after the enumerator has already finished; the caller learns the outcome only
            // through success or error.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                // Same Base64 and RC4Util decoding as the other encrypted calls; malformed Base64
                // throws inside this job.
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                // On a transfer error the debug-build message shows the gacha_id JSON, e.g.
                // /BoxGachaGetUnitList {"gacha_id":7}.
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Parsed as BoxGachaGetUnitListResponse under the name BoxGachaGetUnitList.
                    ParseResponse<BoxGachaGetUnitListResponse>("BoxGachaGetUnitList", text, BoxGachaGetUnitListResponse.Parse, x => success(x), error);
                }
            }
            );
        }

        /// <summary>
        /// Passes nulls for error, cancel check and progress to the full overload.
        /// </summary>
        public IEnumerator BoxGachaReset(int gachaId, Action<BoxGachaResetResponse> success)
        {
            return BoxGachaReset(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Posts the same gacha_id body as BoxGachaGetUnitList, but to /BoxGachaReset, and parses
        /// the reply as BoxGachaResetResponse. The steps and threading are identical.
        /// </summary>
        public IEnumerator BoxGachaReset(int gachaId, Action<BoxGachaResetResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/BoxGachaReset";

            dataContainer.addDebugLog("/BoxGachaReset");

            var args = new JsonData();
            // Only gacha_id is sent; the server call itself carries no other state from this
            // object.
            args["gacha_id"] = gachaId;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Decoding and dispatch are queued off the main thread, as in every call here.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                // A transfer error skips parsing, so success is never called for a reset that
                // failed in transit.
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // The decoded text is parsed with BoxGachaResetResponse.Parse.
                    ParseResponse<BoxGachaResetResponse>("BoxGachaReset", text, BoxGachaResetResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Forwards to the four-argument overload with null error, cancel check and progress.
        /// </summary>
        public IEnumerator GetTowerShopItemList(Action<GetTowerShopItemListResponse> success)
        {
            return GetTowerShopItemList(success, null, null, null);
        }
        /// <summary>
        /// Unlike most full overloads here, throwIfCancelRequested and reportProgress have no
        /// defaults, so direct callers must pass all four arguments. The reply is RC4Util-decoded
        /// and parsed as GetTowerShopItemListResponse.
        /// </summary>
        public IEnumerator GetTowerShopItemList(Action<GetTowerShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/GetTowerShopItemList";

            dataContainer.addDebugLog("/GetTowerShopItemList");

            // No keys are set, so the request carries no arguments.
            var args = new JsonData();

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Same worker-thread decode, error and parse sequence as the other RC4Util replies.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // The decoded text goes to GetTowerShopItemListResponse.Parse via
                    // ParseResponse.
                    ParseResponse<GetTowerShopItemListResponse>("GetTowerShopItemList", text, GetTowerShopItemListResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Forwards shopId and amount with null error, cancel check and progress.
        /// </summary>
        public IEnumerator BuyTowerShopItem(int shopId, int amount, Action<BuyTowerShopItemResponse> success)
        {
            return BuyTowerShopItem(shopId, amount, success, null, null, null);
        }
        /// <summary>
        /// Posts shop_id and amount to /BuyTowerShopItem and parses the reply as
        /// BuyTowerShopItemResponse. Error handling and threading follow the same sequence as the
        /// other calls.
        /// </summary>
        public IEnumerator BuyTowerShopItem(int shopId, int amount, Action<BuyTowerShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/BuyTowerShopItem";

            dataContainer.addDebugLog("/BuyTowerShopItem");

            var args = new JsonData();
            // For shopId 5 and amount 3 the body holds both keys, shop_id 5 and amount 3. Neither
            // value is checked here, so zero or negative amounts are sent unchanged.
            args["shop_id"] = shopId;
            args["amount"] = amount;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Decoding runs on the worker thread after the transfer steps have all been yielded.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Parsed as BuyTowerShopItemResponse under the name BuyTowerShopItem.
                    ParseResponse<BuyTowerShopItemResponse>("BuyTowerShopItem", text, BuyTowerShopItemResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Returns the full overload's enumerator with null error, cancel check and progress.
        /// </summary>
        public IEnumerator GetGPShopItemList(Action<GetGPShopItemListResponse> success)
        {
            return GetGPShopItemList(success, null, null, null);
        }
        /// <summary>
        /// Posts an empty body to /GetGPShopItemList. The reply is RC4Util-decoded and parsed as
        /// GetGPShopItemListResponse.
        /// </summary>
        public IEnumerator GetGPShopItemList(Action<GetGPShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/GetGPShopItemList";

            dataContainer.addDebugLog("/GetGPShopItemList");

            // Empty argument object; nothing identifies the item list in the request body.
            var args = new JsonData();

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Same decode-then-dispatch job as the other encrypted calls.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    ParseResponse<GetGPShopItemListResponse>("GetGPShopItemList", text, GetGPShopItemListResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Forwards shopId and amount with null error, cancel check and progress.
        /// </summary>
        public IEnumerator BuyGPShopItem(int shopId, int amount, Action<BuyGPShopItemResponse> success)
        {
            return BuyGPShopItem(shopId, amount, success, null, null, null);
        }
        /// <summary>
        /// Same purchase request shape as BuyTowerShopItem, but posted to /BuyGPShopItem and parsed
        /// as BuyGPShopItemResponse.
        /// </summary>
        public IEnumerator BuyGPShopItem(int shopId, int amount, Action<BuyGPShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/BuyGPShopItem";

            dataContainer.addDebugLog("/BuyGPShopItem");

            var args = new JsonData();
            // shop_id and amount are sent as given, with no range check here.
            args["shop_id"] = shopId;
            args["amount"] = amount;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // The worker-thread job decodes the body, then either reports the transfer error or
            // parses.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Parsed with BuyGPShopItemResponse.Parse through ParseResponse.
                    ParseResponse<BuyGPShopItemResponse>("BuyGPShopItem", text, BuyGPShopItemResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Passes nulls for error, cancel check and progress to the four-argument overload.
        /// </summary>
        public IEnumerator ConfirmSparring(Action<ConfirmSparringResponse> success)
        {
            return ConfirmSparring(success, null, null, null);
        }
        /// <summary>
        /// Posts an empty body to /ConfirmSparring. Unlike the RC4Util calls here, the Base64 reply
        /// is inflated as zlib data, and the still-encoded text is never logged. The four-argument
        /// form has no optional parameters.
        /// </summary>
        public IEnumerator ConfirmSparring(Action<ConfirmSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/ConfirmSparring";

            dataContainer.addDebugLog("/ConfirmSparring");

            var args = new JsonData();

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            ThreadUtil.runOnWorkerThread(
                () => {
                    // buffer holds the decoded Base64 bytes first, then is replaced by the read
                    // buffer.
                    byte[] buffer = null;
                    if (text != null)
                    {
                        buffer = Convert.FromBase64String(text);
                        // ms1 reads the compressed bytes and ms2 collects the inflated output.
                        MemoryStream ms1 = new MemoryStream(buffer);
                        MemoryStream ms2 = new MemoryStream();
                        // In Decompress mode, bytes written into the ZlibStream come out inflated
                        // into ms2. The final true leaves ms2 open so ToArray can read it
                        // afterwards.
                        Ionic.Zlib.ZlibStream zs = new Ionic.Zlib.ZlibStream(ms2, Ionic.Zlib.CompressionMode.Decompress, true);

                        // The read buffer is 512000 bytes (1024*500). A single Read call copies at
                        // most that many compressed bytes, so n is the smaller of the payload
                        // length and 512000.
                        buffer = new byte[512000];
                        int n = ms1.Read(buffer, 0, buffer.Length);
                        // Only the n bytes from that one read are inflated.
                        zs.Write(buffer, 0, n);
                        // Flush pushes any inflated bytes still held by the ZlibStream into ms2
                        // before it is read.
                        zs.Flush();

                        // The inflated bytes are read as UTF-8 and replace the Base64 text.
                        text = Encoding.UTF8.GetString(ms2.ToArray());
                    }
                    // Drops the reference to the large buffer once decoding is done; it is also
                    // null when no body arrived.
                    buffer = null;
                    if (dataContainer.EnableVerboseDebugLog)
                    {
                        Debug.Log("text      : " + text);
                    }
                    if(error == null)
                    {
                        error = ErrorHandler;
                    }
                    // Same transfer-error branch as the RC4Util calls: TIMEOUT on the main thread,
                    // then log and save.
                    if (errorWWW != null)
                    {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                        dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                        dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                        dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                        dataContainer.saveDebugLog();
                    }
                    else
                    {
                        // Parsed as ConfirmSparringResponse.
                        ParseResponse<ConfirmSparringResponse>("ConfirmSparring", text, ConfirmSparringResponse.Parse, x => success(x), error);
                    }
                }
            );
        }
        /// <summary>
        /// Forwards offset, limit and message with null error, cancel check and progress.
        /// </summary>
        public IEnumerator SendSparringChat(int offset, int limit, string message, Action<SendSparringChatResponse> success)
        {
            return SendSparringChat(offset, limit, message, success, null, null, null);
        }
        /// <summary>
        /// Posts offset, limit and message to /SendSparringChat and parses the reply as
        /// SendSparringChatResponse. None of the three parameters has a default.
        /// </summary>
        public IEnumerator SendSparringChat(int offset, int limit, string message, Action<SendSparringChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
            {
                reportProgress(0);
            }
            var path = "/SendSparringChat";

            dataContainer.addDebugLog("/SendSparringChat");

            // For offset 0, limit 20 and message "hi", the body holds those three keys. A null
            // message is stored as given.
            var args = new JsonData();
            args["offset"] = offset;
            args["limit"] = limit;
            args["message"] = message;

            string text = null;
            ApiWwwError errorWWW = null;

            // cryptflag stays 0 here, the only call in this group that passes 0, while the reply
            // still goes through the same Base64 and RC4Util decoding as the others.
            int cryptflag = 0;
            foreach (var step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return step;
            }
            if (reportProgress != null)
            {
                reportProgress(1);
            }


            // Decoding, error reporting and parsing follow the same order as the other calls.
            ThreadUtil.runOnWorkerThread(
                () => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }
                if (text != null)
                {
                    byte[] btText = Convert.FromBase64String(text);
                    RC4Util.Cipher(ref btText, shared_key);
                    text = Encoding.UTF8.GetString(btText);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if(error == null)
                {
                    error = ErrorHandler;
                }
                if (errorWWW != null)
                {
                        ThreadUtil.runOnMainThread(
                            () =>
                            {
                                Debug.Log("errorText : " + errorWWW.error);
                                error(TIMEOUT, DefaultErrorMessage +
                                    (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
                                    null, errorWWW);
                            }
                            );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Parsed with SendSparringChatResponse.Parse.
                    ParseResponse<SendSparringChatResponse>("SendSparringChat", text, SendSparringChatResponse.Parse, x => success(x), error);
                }
            }
            );
        }
        /// <summary>
        /// Forwards targetUserId, chatId and cardIds unchanged to the seven-argument overload, with
        /// null error, cancel check and progress.
        /// </summary>
        public IEnumerator SparringStartQuest(long targetUserId, long chatId, IEnumerable<string> cardIds, Action<SparringStartQuestResponse> success)
        {
            return SparringStartQuest(targetUserId, chatId, cardIds, success, null, null, null);
        }
    }
}

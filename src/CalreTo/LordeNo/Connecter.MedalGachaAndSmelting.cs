/*
 * Sends one game-server request per public method and returns the outcome through callbacks. Each
 * full overload builds a JsonData argument object and runs PostTextFromWww inside a coroutine,
 * re-yielding its steps. The response text and any transport error come back through two captured
 * locals. Decoding and dispatch then move to a worker thread. Responses are decoded in one of two
 * ways: Base64 then RC4Util.Cipher with shared_key, or Base64 then zlib inflation. After that,
 * either the error handler runs on the main thread, or ParseResponse gets the text with the
 * endpoint's Parse delegate. Each short overload forwards to its full overload with null for the
 * error handler, cancel check and progress reporter, so ErrorHandler is used instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using LitJson;
using LitJson.CalreTo;

using Ionic.Zip;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// RPCoder用Connecterクラス
    /// </summary>
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        /// <summary> /TutorialSetUserName</summary>
        /// <param name="accountId">[STRING] アカウントID</param>
        /// <param name="name">[STRING] ユーザー名</param>
        public IEnumerator TutorialSetUserName(string accountId, string name
                                               , System.Action<TutorialSetUserNameResponse> success
                                               , RpcoderErrorHandler error
                                               , System.Action throwIfCancelRequested = null
                                               , System.Action<float> reportProgress = null)
        {
            // Progress is reported as 0 before the request is built and as 1 once the transport
            // loop ends. This means 1 arrives before the worker-thread decoding has run and before
            // success or error is called.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/TutorialSetUserName";
            // Only the path goes into the debug log here; the argument values appear later, and
            // only in the debug-build error message.
            dataContainer.addDebugLog("/TutorialSetUserName");

            // 引数を設定
            var args = new JsonData();
            // The snake_case keys are the names the server receives; both values are stored as
            // JSON strings.
            args["account_id"] = accountId;
            args["name"] = name;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            // text and errorWWW are filled by the callbacks handed to PostTextFromWww and read
            // later inside the worker-thread lambda. They must live here, outside both lambdas, so
            // that all of them share the same variables.
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            // Every method here ends with cryptflag at 1; the value is only passed on to
            // PostTextFromWww.
            cryptflag = 1;  // 暗号化

            // PostTextFromWww returns a lazy sequence, so no request runs until the foreach below
            // iterates it. The cancel check and progress reporter are forwarded so the transfer
            // can use them.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            // Re-yielding each step lets the caller's coroutine runner drive the transfer. When
            // this loop finishes, the request is over and the callbacks have set whichever of text
            // and errorWWW applies.
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                // In verbose mode the response is logged as received, before decoding, so the two
                // log lines can be compared.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("encText    : " + text);
                }

                // A null text skips decoding entirely. Otherwise the Base64 body becomes bytes,
                // Cipher transforms them in place with shared_key, and the result is read as
                // UTF-8. Base64 maps 4 characters to 3 bytes, so a 16-character body gives Cipher
                // 12 bytes.
                if (text != null)
                {
                    byte[] buf = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref buf, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(buf);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                // The short overload passes null, so this falls back to ErrorHandler. The
                // reassigned parameter is the one captured below, both for the main-thread call
                // and for ParseResponse.
                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // A transport error wins even if text was also set and decoded; in that case
                // ParseResponse is not called.
                if (errorWWW != null)
                {
                    // The error callback is queued to the main thread. The worker thread carries
                    // on to the debug-log lines without waiting for it.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        // Every transport failure is reported with the TIMEOUT code, whatever its
                        // cause. Debug builds append the full URL, the arguments as JSON, and the
                        // error text. The third argument is always null here.
                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    // The failure, the user ID and the encoded public key are appended to the
                    // debug log, and saveDebugLog writes it out.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Without a transport error, the decoded text goes to ParseResponse with the
                    // endpoint name and the Parse delegate. success is wrapped in a lambda so it
                    // receives the parsed response, and error is passed so ParseResponse can
                    // report through the same handler.
                    this.ParseResponse<TutorialSetUserNameResponse>("TutorialSetUserName"
                                                                    , text
                                                                    , TutorialSetUserNameResponse.Parse
                                                                    , x => success(x)
                                                                    , error);
                }
            });  // ParseJson
        }


        /// <summary> /GetSelectMedalGachaLineup</summary>
        /// <param name="gachaId">[INT] Id</param>
        public IEnumerator GetSelectMedalGachaLineup(int gachaId
                                                     , System.Action<GetSelectMedalGachaLineupResponse> success)
        {
            // Passes null for error, cancel and progress, so ErrorHandler handles failures, no
            // cancel check runs and no progress is reported.
            return this.GetSelectMedalGachaLineup(gachaId, success, null, null, null);
        }

        /// <summary> /GetSelectMedalGachaLineup</summary>
        /// <param name="gachaId">[INT] Id</param>
        public IEnumerator GetSelectMedalGachaLineup(int gachaId
                                                     , System.Action<GetSelectMedalGachaLineupResponse> success
                                                     , RpcoderErrorHandler error
                                                     , System.Action throwIfCancelRequested = null
                                                     , System.Action<float> reportProgress = null)
        {
            // Follows the same request and error path as TutorialSetUserName, but the response is
            // inflated with zlib instead of passing through Cipher.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/GetSelectMedalGachaLineup";
            dataContainer.addDebugLog("/GetSelectMedalGachaLineup");

            // 引数を設定
            var args = new JsonData();
            // gacha_id is sent as a JSON integer.
            args["gacha_id"] = gachaId;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            // The flag is still 1 even though this response is decoded with zlib rather than
            // Cipher; the value only reaches PostTextFromWww.
            cryptflag = 1;  // 暗号化

            // As in TutorialSetUserName, the request runs only while this sequence is iterated by
            // the foreach below.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                // ZLIB->Base64
                byte[] zlibCipher = null;
                // No raw text is logged on this path; only the inflated text is logged further
                // down.
                if (text != null)
                {
                    // The Base64 body becomes the compressed bytes, and ms1 wraps them for
                    // reading.
                    zlibCipher = System.Convert.FromBase64String(text);
                    MemoryStream ms1 = new MemoryStream(zlibCipher);
                    MemoryStream ms2 = new MemoryStream();
                    // In Decompress mode, writing compressed bytes into zs emits inflated bytes
                    // into ms2. The true argument keeps ms2 open so it can still be read after zs
                    // is done.
                    Ionic.Zlib.ZlibStream zs = new Ionic.Zlib.ZlibStream(ms2, Ionic.Zlib.CompressionMode.Decompress, true);
                    zlibCipher = new byte[512000];
                    // The compressed bytes are copied from ms1 into a 512000-byte array with a
                    // single Read call. size is the count actually read: a 300-byte payload gives
                    // size 300, and only those 300 bytes are written to zs.
                    int size = ms1.Read(zlibCipher, 0, zlibCipher.Length);
                    zs.Write(zlibCipher, 0, size);
                    // Flush pushes any pending inflated output into ms2 before ToArray takes a
                    // copy of it.
                    zs.Flush();
                    text = Encoding.UTF8.GetString(ms2.ToArray());
                }
                // Clears the reference to the large buffer once the text is built; on the null
                // path it was never allocated.
                zlibCipher = null;

                // Verbose mode logs the inflated text, or null if no response arrived.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                // With the short overload, error is null here and becomes ErrorHandler.
                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // The transport error is handled exactly as in TutorialSetUserName.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        // The message is DefaultErrorMessage alone in release builds and gains the
                        // URL, arguments and error in debug builds.
                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    // These logs are written on the worker thread, while the callback above is
                    // still queued for the main thread.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // The inflated JSON text and GetSelectMedalGachaLineupResponse.Parse go to
                    // ParseResponse.
                    this.ParseResponse<GetSelectMedalGachaLineupResponse>("GetSelectMedalGachaLineup"
                                                                          , text
                                                                          , GetSelectMedalGachaLineupResponse.Parse
                                                                          , x => success(x)
                                                                          , error);
                }
            });  // ParseJson
        }


        /// <summary> /SelectMedalGachaGetUnitList</summary>
        /// <param name="gachaId">[INT] ガシャID</param>
        public IEnumerator SelectMedalGachaGetUnitList(int gachaId
                                                       , System.Action<SelectMedalGachaGetUnitListResponse> success)
        {
            // Forwards with null for error, cancel and progress; the full overload gives those
            // last two parameters no defaults.
            return this.SelectMedalGachaGetUnitList(gachaId, success, null, null, null);
        }

        /// <summary> /SelectMedalGachaGetUnitList</summary>
        /// <param name="gachaId">[INT] ガシャID</param>
        public IEnumerator SelectMedalGachaGetUnitList(int gachaId
                                                       , System.Action<SelectMedalGachaGetUnitListResponse> success
                                                       , RpcoderErrorHandler error
                                                       , System.Action throwIfCancelRequested
                                                       , System.Action<float> reportProgress)
        {
            // Callers of this overload must pass throwIfCancelRequested and reportProgress
            // explicitly, because neither has a default value.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/SelectGachaGetUnitList";
            // The request path and the debug log use "/SelectGachaGetUnitList", while
            // ParseResponse below receives the name "SelectMedalGachaGetUnitList".
            dataContainer.addDebugLog("/SelectGachaGetUnitList");

            // 引数を設定
            var args = new JsonData();
            // gacha_id is the only argument and is sent as a JSON integer.
            args["gacha_id"] = gachaId;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // The callbacks set text or errorWWW, which the worker-thread lambda reads after this
            // loop ends.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("encText    : " + text);
                }

                // The response uses the Cipher path: Base64 decode, in-place transformation with
                // shared_key, then UTF-8.
                if (text != null)
                {
                    byte[] buf = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref buf, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(buf);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                // Falls back to ErrorHandler when the caller passed null for error.
                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // Any transport error is reported on the main thread and logged, and no parsing
                // happens.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        // Reported with TIMEOUT whatever the underlying failure was.
                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the deciphered text and
                    // SelectMedalGachaGetUnitListResponse.Parse.
                    this.ParseResponse<SelectMedalGachaGetUnitListResponse>("SelectMedalGachaGetUnitList"
                                                                            , text
                                                                            , SelectMedalGachaGetUnitListResponse.Parse
                                                                            , x => success(x)
                                                                            , error);
                }
            });  // ParseJson
        }


        /// <summary> /SelectMedalGachaSetUnitList</summary>
        /// <param name="gachaId">[INT] ガシャID</param>
        /// <param name="cardIds">[ARR] ユニット配列</param>
        /// <param name="isWrite">[BOOL] true:変更要求_変更 false:変更要求_悩む</param>
        public IEnumerator SelectMedalGachaSetUnitList(int gachaId
                                                       , IEnumerable<string> cardIds
                                                       , bool isWrite
                                                       , System.Action<SelectMedalGachaSetUnitListResponse> success)
        {
            // Forwards to the full overload with null for error, cancel and progress.
            return this.SelectMedalGachaSetUnitList(gachaId, cardIds, isWrite, success, null, null, null);
        }

        /// <summary> /SelectMedalGachaSetUnitList</summary>
        /// <param name="gachaId">[INT] ガシャID</param>
        /// <param name="cardIds">[ARR] ユニット配列</param>
        /// <param name="isWrite">[BOOL] true:変更要求_変更 false:変更要求_悩む</param>
        public IEnumerator SelectMedalGachaSetUnitList(int gachaId
                                                       , IEnumerable<string> cardIds
                                                       , bool isWrite
                                                       , System.Action<SelectMedalGachaSetUnitListResponse> success
                                                       , RpcoderErrorHandler error
                                                       , System.Action throwIfCancelRequested = null
                                                       , System.Action<float> reportProgress = null)
        {
            // Uses the same request, Cipher decoding and error path as TutorialSetUserName, with
            // three arguments.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/SelectMedalGachaSetUnitList";
            dataContainer.addDebugLog("/SelectMedalGachaSetUnitList");

            // 引数を設定
            var args = new JsonData();
            args["gacha_id"] = gachaId;
            // card_ids holds whatever the ToJsonData extension produces for cardIds with a null
            // argument; it is built before the request starts.
            args["card_ids"] = cardIds.ToJsonData(null);
            // is_write is sent as a JSON boolean.
            args["is_write"] = isWrite;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // The request body contains gacha_id, card_ids and is_write, built from the args
            // object above.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("encText    : " + text);
                }

                // The response is deciphered with shared_key when text is not null.
                if (text != null)
                {
                    byte[] buf = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref buf, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(buf);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // A transport error stops the flow here: the error is queued to the main thread
                // and written to the debug log.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        // In debug builds the message includes args.ToJson(), so the card ID array
                        // appears in it.
                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the deciphered text and
                    // SelectMedalGachaSetUnitListResponse.Parse.
                    this.ParseResponse<SelectMedalGachaSetUnitListResponse>("SelectMedalGachaSetUnitList"
                                                                            , text
                                                                            , SelectMedalGachaSetUnitListResponse.Parse
                                                                            , x => success(x)
                                                                            , error);
                }
            });  // ParseJson
        }


        /// <summary> /SetGvgTournamentJoin</summary>
        /// <param name="flag">[INT] フラグ参加するときは1、辞退するときは0</param>
        public IEnumerator SetGvgTournamentJoin(int flag
                                                , System.Action<SetGvgTournamentJoinResponse> success)
        {
            // Forwards with null for error, cancel and progress; the full overload needs all five
            // arguments.
            return this.SetGvgTournamentJoin(flag, success, null, null, null);
        }

        /// <summary> /SetGvgTournamentJoin</summary>
        /// <param name="flag">[INT] フラグ参加するときは1、辞退するときは0</param>
        public IEnumerator SetGvgTournamentJoin(int flag
                                                , System.Action<SetGvgTournamentJoinResponse> success
                                                , RpcoderErrorHandler error
                                                , System.Action throwIfCancelRequested
                                                , System.Action<float> reportProgress)
        {
            // As with SelectMedalGachaGetUnitList, the cancel and progress parameters here have no
            // defaults.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/SetGvgTournamentJoin";
            dataContainer.addDebugLog("/SetGvgTournamentJoin");

            // 引数を設定
            var args = new JsonData();
            // flag is sent unchanged as a JSON integer; this code does not check its range.
            args["flag"] = flag;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // The response is handled on the Cipher path below.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("encText    : " + text);
                }

                // Null text skips decoding and goes on to the error check with text still null.
                if (text != null)
                {
                    byte[] buf = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref buf, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(buf);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // Transport errors are dispatched exactly as in the other Cipher-path methods.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the deciphered text and
                    // SetGvgTournamentJoinResponse.Parse.
                    this.ParseResponse<SetGvgTournamentJoinResponse>("SetGvgTournamentJoin"
                                                                     , text
                                                                     , SetGvgTournamentJoinResponse.Parse
                                                                     , x => success(x)
                                                                     , error);
                }
            });  // ParseJson
        }


        /// <summary> /GetSmeltingTop</summary>
        public IEnumerator GetSmeltingTop(System.Action<GetSmeltingTopResponse> success)
        {
            // Forwards with null for error, cancel and progress.
            return this.GetSmeltingTop(success, null, null, null);
        }

        /// <summary> /GetSmeltingTop</summary>
        public IEnumerator GetSmeltingTop(System.Action<GetSmeltingTopResponse> success
                                          , RpcoderErrorHandler error
                                          , System.Action throwIfCancelRequested = null
                                          , System.Action<float> reportProgress = null)
        {
            // This endpoint takes no arguments, but the request, Cipher decoding and error path
            // stay the same.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/GetSmeltingTop";
            dataContainer.addDebugLog("/GetSmeltingTop");

            // 引数を設定
            var args = new JsonData();

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // args has no keys set, yet it is still posted, and in debug builds its ToJson output
            // goes into the error message.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("encText    : " + text);
                }

                // The response is deciphered with shared_key when text is not null.
                if (text != null)
                {
                    byte[] buf = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref buf, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(buf);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // A transport error triggers the TIMEOUT callback on the main thread, followed by
                // the debug-log writes.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the deciphered text and GetSmeltingTopResponse.Parse.
                    this.ParseResponse<GetSmeltingTopResponse>("GetSmeltingTop"
                                                               , text
                                                               , GetSmeltingTopResponse.Parse
                                                               , x => success(x)
                                                               , error);
                }
            });  // ParseJson
        }


        /// <summary> /UseSmeltingItem</summary>
        /// <param name="itemId">[INT] 使用するスリフトアイテムID</param>
        /// <param name="elementType">[INT] 溶かす属性 1:敵鉄 2:治鉄 3:雷鉄 4:闇鉄 5:光鉄</param>
        /// <param name="amount">[INT] 使用する数</param>
        public IEnumerator UseSmeltingItem(int itemId
                                           , int elementType
                                           , int amount
                                           , System.Action<UseSmeltingItemResponse> success)
        {
            // Forwards with null for error, cancel and progress.
            return this.UseSmeltingItem(itemId, elementType, amount, success, null, null, null);
        }

        /// <summary> /UseSmeltingItem</summary>
        /// <param name="itemId">[INT] 使用するスリフトアイテムID</param>
        /// <param name="elementType">[INT] 溶かす属性 1:敵鉄 2:治鉄 3:雷鉄 4:闇鉄 5:光鉄</param>
        /// <param name="amount">[INT] 使用する数</param>
        public IEnumerator UseSmeltingItem(int itemId
                                           , int elementType
                                           , int amount
                                           , System.Action<UseSmeltingItemResponse> success
                                           , RpcoderErrorHandler error
                                           , System.Action throwIfCancelRequested = null
                                           , System.Action<float> reportProgress = null)
        {
            // This method uses the zlib decoding path, like GetSelectMedalGachaLineup.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/UseSmeltingItem";
            dataContainer.addDebugLog("/UseSmeltingItem");

            // 引数を設定
            var args = new JsonData();
            // All three values are sent as JSON integers with no range check here.
            args["item_id"] = itemId;
            args["element_type"] = elementType;
            args["amount"] = amount;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // As in the other methods, the request runs only while the foreach below iterates this
            // sequence.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                // ZLIB->Base64
                byte[] zlibCipher = null;
                // The Base64 body is inflated through zs into ms2 and then read as UTF-8, as in
                // GetSelectMedalGachaLineup.
                if (text != null)
                {
                    zlibCipher = System.Convert.FromBase64String(text);
                    MemoryStream ms1 = new MemoryStream(zlibCipher);
                    MemoryStream ms2 = new MemoryStream();
                    Ionic.Zlib.ZlibStream zs = new Ionic.Zlib.ZlibStream(ms2, Ionic.Zlib.CompressionMode.Decompress, true);
                    // A single Read into this 512000-byte array decides how many compressed bytes
                    // reach zs.
                    zlibCipher = new byte[512000];
                    int size = ms1.Read(zlibCipher, 0, zlibCipher.Length);
                    zs.Write(zlibCipher, 0, size);
                    zs.Flush();
                    text = Encoding.UTF8.GetString(ms2.ToArray());
                }
                zlibCipher = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // A transport error takes precedence over any inflated text.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        // TIMEOUT is used for every transport failure; debug builds append the
                        // URL, arguments and error.
                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the inflated text and UseSmeltingItemResponse.Parse.
                    this.ParseResponse<UseSmeltingItemResponse>("UseSmeltingItem"
                                                                , text
                                                                , UseSmeltingItemResponse.Parse
                                                                , x => success(x)
                                                                , error);
                }
            });  // ParseJson
        }


        /// <summary> /DoFavorite</summary>
        /// <param name="cardId">[INT] カードID</param>
        public IEnumerator DoFavorite(int cardId
                                      , System.Action<DoFavoriteResponse> success)
        {
            // Forwards with null for error, cancel and progress, so ErrorHandler handles failures.
            return this.DoFavorite(cardId, success, null, null, null);
        }

        /// <summary> /DoFavorite</summary>
        /// <param name="cardId">[INT] カードID</param>
        public IEnumerator DoFavorite(int cardId
                                      , System.Action<DoFavoriteResponse> success
                                      , RpcoderErrorHandler error
                                      , System.Action throwIfCancelRequested
                                      , System.Action<float> reportProgress)
        {
            // This method uses the zlib decoding path; callers of this overload must supply all
            // five arguments.
            if (reportProgress != null)
                reportProgress(0F);

            // 送信
            var path = "/DoFavorite";
            dataContainer.addDebugLog("/DoFavorite");

            // 引数を設定
            var args = new JsonData();
            // card_id is sent as a JSON integer.
            args["card_id"] = cardId;

            // リクエスト送信(multipartFormかjsonのどちらを使うか)
            string text = null;  // HTTP レスポンス
            ApiWwwError errorWWW = null;

            // 基本情報的なデータは暗号化
            int cryptflag = 0;
            cryptflag = 1;  // 暗号化

            // The request body contains card_id, built from the args object above.
            var responses = PostTextFromWww(this.BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag
                                            , x => text = x
                                            , x => errorWWW = x);
            foreach (var current in responses)
                yield return current;

            // 終了報告
            if (reportProgress != null)
                reportProgress(1F);

            // パースを開始
            ThreadUtil.runOnWorkerThread(() =>
            {
                // ZLIB->Base64
                byte[] zlibCipher = null;
                // When text is not null, it is Base64-decoded, inflated into ms2 and read as
                // UTF-8.
                if (text != null)
                {
                    zlibCipher = System.Convert.FromBase64String(text);
                    MemoryStream ms1 = new MemoryStream(zlibCipher);
                    MemoryStream ms2 = new MemoryStream();
                    Ionic.Zlib.ZlibStream zs = new Ionic.Zlib.ZlibStream(ms2, Ionic.Zlib.CompressionMode.Decompress, true);
                    // size below is the number of bytes the single Read actually copied into this
                    // buffer.
                    zlibCipher = new byte[512000];
                    int size = ms1.Read(zlibCipher, 0, zlibCipher.Length);
                    zs.Write(zlibCipher, 0, size);
                    zs.Flush();
                    text = Encoding.UTF8.GetString(ms2.ToArray());
                }
                zlibCipher = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    UnityEngine.Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;  // ここに来るとき error は設定されていない

                // A transport error is reported on the main thread and logged, and no parsing
                // happens.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);

                        error(TIMEOUT
                              , this.DefaultErrorMessage
                              + (UnityEngine.Debug.isDebugBuild ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)
                              , null
                              , errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse gets the inflated text and DoFavoriteResponse.Parse.
                    this.ParseResponse<DoFavoriteResponse>("DoFavorite"
                                                           , text
                                                           , DoFavoriteResponse.Parse
                                                           , x => success(x)
                                                           , error);
                }
            });  // ParseJson
        }


        /// <summary> /GetSupportDeck</summary>
        public IEnumerator GetSupportDeck(System.Action<GetSupportDeckResponse> success)
        {
            // Forwards to the four-argument overload with null for error, cancel and progress, so
            // ErrorHandler receives any failure.
            return this.GetSupportDeck(success, null, null, null);
        }
    }  // Connecter
}  // CalreTo.LordeNo

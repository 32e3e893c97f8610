//
// * Request先のServerURLを簡単に変更できるようにしたいので、ここで生成。
// * RpcoderCoreはインポートするとHotUpdateがビルドできなくなるので。。
//
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using System.Text;
using Ionic.Zlib;
using System.Security;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {

        /// <summary>
        /// 攻城戦防衛設定
        /// </summary>
        /// <param name="deckId">デッキID</param>
        /// <param name="success">デッキ変更に成功した場合のデリゲート</param>
        public IEnumerator SetGvgDeck(int deckId
            , System.Action<SetGvgDeckResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested
            , System.Action<float> reportProgress)
        {
            // Progress is 0 before the request and 1 once every post step has been yielded; the
            // reporter is also handed to PostTextFromWww for the steps in between.
            if (reportProgress != null)
                reportProgress(0);

            // path is joined to BaseUrl for the request and reused in the debug-build error text,
            // while the log line below repeats the same literal, so renaming the endpoint means
            // changing both.
            var path = "/SetGvgDeck";

            dataContainer.addDebugLog("/SetGvgDeck");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // deckId is sent unchanged; nothing here checks that such a deck exists.
            args["deck_id"] = deckId;//デッキID


            // Set by the two callbacks passed to PostTextFromWww and read only after the loop
            // ends.
            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            // The 0 above is always overwritten, so 1 is the flag sent on every call.
            cryptflag = 1;//置き換え
            // The resulting steps are re-yielded by the loop below, which lets the caller's
            // coroutine runner drive the request and the cancel check.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                // Verbose mode logs the still-encrypted Base64 body; the key is printed only as a
                // fixed placeholder.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                    Debug.Log("shared_key : (hidden)");
                }

                // A null text skips deciphering; otherwise the body is Base64-decoded and
                // RC4-deciphered with shared_key.
                if (text != null)
                {

                    // Base64デコード
                    var b64dedtext = Convert.FromBase64String(text);
                    // 復号化
                    LitJson.CalreTo.RC4Util.Cipher(ref b64dedtext, shared_key);
                    // The deciphered bytes are read as UTF-8 and replace the encrypted text that
                    // ParseResponse later receives.
                    text = Encoding.UTF8.GetString(b64dedtext);

                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // Falls back to ErrorHandler before either branch uses error, so a null from the
                // short overload never reaches a call.
                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // For deckId 3 in a debug build the message is DefaultErrorMessage, a newline,
                    // BaseUrl + "/SetGvgDeck", a space, the args JSON holding deck_id 3, a newline
                    // and the raw error; release builds show DefaultErrorMessage alone.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    // Written on the worker thread, possibly before the main-thread handler has
                    // run; saveDebugLog stores the endpoint, error, user ID and encoded public
                    // key.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Ends the delegate so a failed request never reaches ParseResponse, even if
                    // some body text arrived.
                    return;
                }
                // Responseを取得
                ParseResponse("SetGvgDeck", text
                    , SetGvgDeckResponse.Parse
                    , x =>
                    {
                        // Invoked from the ParseResponse callback; a null success would throw
                        // here.
                        success(x);
                    }
                    , error);
            });

        }

        /// <summary>
        /// 攻城戦メッセージ設定
        /// </summary>
        /// <param name="gvgMessage">メッセージ 全角36文字まで Emojiが利用できます</param>
        /// <param name="success">メッセージ設定に成功した場合のデリゲート</param>
        public IEnumerator SetGvgMessage(string gvgMessage
            , System.Action<SetGvgMessageResponse> success)
        {
            // Passes null for the error handler, cancel check and progress reporter, so errors
            // reach ErrorHandler.
            return SetGvgMessage(gvgMessage, success, null, null, null);
        }

        public IEnumerator SetGvgMessage(string gvgMessage
            , System.Action<SetGvgMessageResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested
            , System.Action<float> reportProgress)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/SetGvgMessage";

            dataContainer.addDebugLog("/SetGvgMessage");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // The text is sent exactly as given; the 36 full-width character limit is not checked
            // here, so longer or empty messages reach the server unchanged.
            args["gvg_message"] = gvgMessage;//メッセージ 全角36文字まで Emojiが利用できます


            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // Same post pattern as SetGvgDeck: the callbacks fill text or errorWWW while the loop
            // below yields each step.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                // Only the encrypted Base64 body is logged before deciphering.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                    Debug.Log("shared_key : (hidden)");
                }

                // RC4 is symmetric, so the same Cipher call and shared_key decipher the reply in
                // place.
                if (text != null)
                {

                    // Base64デコード
                    var b64dedtext = Convert.FromBase64String(text);
                    // 復号化
                    LitJson.CalreTo.RC4Util.Cipher(ref b64dedtext, shared_key);
                    text = Encoding.UTF8.GetString(b64dedtext);

                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // The fallback must come before the error branch, since the main-thread delegate
                // calls error directly.
                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // TIMEOUT is reported for any ApiWwwError; in debug builds the message also
                    // shows the gvg_message JSON argument.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    // The failure is logged with the user ID and encoded public key and then
                    // saved.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Without this return the code would go on to parse a failed reply.
                    return;
                }
                // Responseを取得
                ParseResponse("SetGvgMessage", text
                    , SetGvgMessageResponse.Parse
                    , x =>
                    {
                        success(x);
                    }
                    , error);
            });

        }

        /// <summary>
        /// 攻城戦スキル使用
        /// </summary>
        /// <param name="gvgSkillId">スキルID</param>
        /// <param name="success">スキル使用に成功した場合のデリゲート</param>
        public IEnumerator UseGvgSkill(int gvgSkillId
            , System.Action<UseGvgSkillResponse> success)
        {
            // Only gvgSkillId and success are supplied; the other three arguments are null.
            return UseGvgSkill(gvgSkillId, success, null, null, null);
        }

        public IEnumerator UseGvgSkill(int gvgSkillId
            , System.Action<UseGvgSkillResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested
            , System.Action<float> reportProgress)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/UseGvgSkill";

            dataContainer.addDebugLog("/UseGvgSkill");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // gvgSkillId is sent as given under gvg_skill_id; the client does not check it.
            args["gvg_skill_id"] = gvgSkillId;//スキルID


            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // Each step is re-yielded below; throwIfCancelRequested travels with the request, so
            // cancellation is checked inside PostTextFromWww.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                // Verbose logging prints the encrypted body first and the deciphered text after
                // the RC4 step.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                    Debug.Log("shared_key : (hidden)");
                }

                // Reply decoding is Base64 then RC4, the same as SetGvgDeck and SetGvgMessage, and
                // unlike the compressed endpoints further down.
                if (text != null)
                {

                    // Base64デコード
                    var b64dedtext = Convert.FromBase64String(text);
                    // 復号化
                    LitJson.CalreTo.RC4Util.Cipher(ref b64dedtext, shared_key);
                    text = Encoding.UTF8.GetString(b64dedtext);

                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // ErrorHandler replaces a null error so both the failure path and ParseResponse
                // get a usable handler.
                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // The main-thread delegate captures path, args and errorWWW, so the message is
                    // built when it runs, not when it is queued.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Stops here on failure, so ParseResponse runs only for replies without an
                    // ApiWwwError.
                    return;
                }
                // Responseを取得
                ParseResponse("UseGvgSkill", text
                    , UseGvgSkillResponse.Parse
                    , x =>
                    {
                        success(x);
                    }
                    , error);
            });
        }

        /// <summary>
        /// 制圧戦用CityData取得
        /// </summary>
        public IEnumerator GetWorldCity(int worldChapterId
            , System.Action<GetWorldCityResponse> success)
        {
            // Calls the full overload with a null error handler, cancel check and progress
            // reporter.
            return GetWorldCity(worldChapterId, success, null, null, null);
        }

        /// <summary>
        /// The cancel check and progress reporter default to null here, so a call can stop after
        /// error.
        /// </summary>
        public IEnumerator GetWorldCity(int worldChapterId
            , System.Action<GetWorldCityResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested = null
            , System.Action<float> reportProgress = null)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/GetWorldCity";

            dataContainer.addDebugLog("/GetWorldCity");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // worldChapterId goes out unchanged as world_chapter_id.
            args["world_chapter_id"] = worldChapterId;//章ID


            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // text receives the Base64 body and errorWWW any transport failure; only these two
            // values are read after the loop.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                // This reply is compressed, not RC4-enciphered: Base64 is undone, then the bytes
                // are inflated by zlib into outms, and shared_key is not used.
                byte[] array = null;
                if (text != null)
                {

                    // Base64デコード
                    array = Convert.FromBase64String(text);

                    //ungzip
                    MemoryStream inms = new MemoryStream(array);
                    MemoryStream outms = new MemoryStream();
                    // A decompressing ZlibStream turns bytes written to it into inflated output in
                    // outms; leaveOpen true stops it from closing outms.
                    ZlibStream gzs = new ZlibStream(outms, Ionic.Zlib.CompressionMode.Decompress, true);
                    // 512 * 1000 = 512000 bytes, the most the single Read below takes from inms; a
                    // 40000-byte payload gives readCount 40000.
                    array = new byte[512 * 1000];
                    int readCount = inms.Read(array, 0, array.Length);
                    gzs.Write(array, 0, readCount);
                    // Flush moves inflated bytes still held in the zlib stream into outms before
                    // ToArray reads them.
                    gzs.Flush();
                    // The inflated bytes are read as UTF-8 and replace the Base64 text.
                    text = Encoding.UTF8.GetString(outms.ToArray());

                }
                // Drops the buffer reference; array is not read again.
                array = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // Any transport failure is reported as TIMEOUT on the main thread, with the
                    // world_chapter_id JSON in debug-build messages.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Skips ParseResponse after a failure.
                    return;
                }
                // Responseを取得
                ParseResponse("GetWorldCity", text
                    , GetWorldCityResponse.Parse
                    , x =>
                    {
                        success(x);
                    }
                    , error);
            });
        }

        /// <summary>
        /// 制圧戦用AreaData取得
        /// </summary>
        public IEnumerator GetWorldArea(int worldChapterId
            , int worldCityId
            , System.Action<GetWorldAreaResponse> success)
        {
            // Forwards both IDs with a null error handler, cancel check and progress reporter.
            return GetWorldArea(worldChapterId, worldCityId, success, null, null, null);
        }

        public IEnumerator GetWorldArea(int worldChapterId
            , int worldCityId
            , System.Action<GetWorldAreaResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested = null
            , System.Action<float> reportProgress = null)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/GetWorldArea";

            dataContainer.addDebugLog("/GetWorldArea");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // Both IDs are sent unchanged; the client does not check that the city belongs to the
            // chapter.
            args["world_chapter_id"] = worldChapterId;//章ID
            args["world_city_id"] = worldCityId;//City ID


            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // The post runs as a sequence of steps re-yielded to the caller's coroutine runner.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                byte[] array = null;
                // Uses the same Base64-then-zlib decoding as GetWorldCity, skipped when no body
                // arrived.
                if (text != null)
                {

                    // Base64デコード
                    array = Convert.FromBase64String(text);

                    //ungzip
                    MemoryStream inms = new MemoryStream(array);
                    MemoryStream outms = new MemoryStream();
                    ZlibStream gzs = new ZlibStream(outms, Ionic.Zlib.CompressionMode.Decompress, true);
                    // The buffer holds 512000 bytes; readCount is what the single Read copied from
                    // the decoded payload.
                    array = new byte[512 * 1000];
                    int readCount = inms.Read(array, 0, array.Length);
                    gzs.Write(array, 0, readCount);
                    // Flush must come before ToArray, or inflated bytes still held by the zlib
                    // stream would be missing from outms.
                    gzs.Flush();
                    text = Encoding.UTF8.GetString(outms.ToArray());

                }
                array = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // ErrorHandler stands in for a null error before either branch runs.
                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // Debug builds add BaseUrl + "/GetWorldArea", the JSON with both IDs and the
                    // raw error to DefaultErrorMessage.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Failed requests stop here and are never parsed.
                    return;
                }
                // Responseを取得
                ParseResponse("GetWorldArea", text
                    , GetWorldAreaResponse.Parse
                    , x =>
                    {
                        success(x);
                    }
                    , error);
            });
        }

        /// <summary>
        /// 選王戦用トップ情報【JSON:GetHeroUpgradeQuestTop】
        /// </summary>
        public IEnumerator GetHeroUpgradeQuestTop(System.Action<GetHeroUpgradeQuestTopResponse> success)
        {
            // Takes no request arguments; the other hooks are passed as null.
            return GetHeroUpgradeQuestTop(success, null, null, null);
        }

        public IEnumerator GetHeroUpgradeQuestTop(System.Action<GetHeroUpgradeQuestTopResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested = null
            , System.Action<float> reportProgress = null)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/GetHeroUpgradeQuestTop";

            dataContainer.addDebugLog("/GetHeroUpgradeQuestTop");

            // リクエストパラメーターのセット
            var args = new JsonData();



            // args stays empty yet is still posted; only text and errorWWW carry the outcome back
            // from the post.
            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // The steps are re-yielded below; the coroutine finishes before the worker delegate
            // has decoded anything.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                byte[] array = null;
                // The reply is compressed: Base64 decode, then zlib inflate into outms.
                if (text != null)
                {

                    // Base64デコード
                    array = Convert.FromBase64String(text);

                    //ungzip
                    MemoryStream inms = new MemoryStream(array);
                    MemoryStream outms = new MemoryStream();
                    ZlibStream gzs = new ZlibStream(outms, Ionic.Zlib.CompressionMode.Decompress, true);
                    // One Read of at most 512000 bytes moves the payload into the buffer for the
                    // zlib write.
                    array = new byte[512 * 1000];
                    int readCount = inms.Read(array, 0, array.Length);
                    gzs.Write(array, 0, readCount);
                    // Flush completes the inflated output in outms before it is turned into a
                    // string.
                    gzs.Flush();
                    text = Encoding.UTF8.GetString(outms.ToArray());

                }
                array = null;

                // Verbose logging here shows only the inflated text, since the compressed body is
                // not printed.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // The error callback runs on the main thread with TIMEOUT; the log lines below
                    // are saved from the worker.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Return keeps the failure from reaching ParseResponse.
                    return;
                }
                // Responseを取得
                ParseResponse("GetHeroUpgradeQuestTop", text
                    , GetHeroUpgradeQuestTopResponse.Parse
                    , x =>
                    {
                        success(x);
                    }
                    , error);
            });
        }
        /// <summary>
        /// デイリートップ（指定した曜日）【JSON:GetDailyQuestTop】
        /// </summary>
        public IEnumerator GetDailyQuestTop(int week
            , System.Action<GetDailyQuestTopResponse> success)
        {
            // Forwards week with the error handler, cancel check and progress reporter left null.
            return GetDailyQuestTop(week, success, null, null, null);
        }

        public IEnumerator GetDailyQuestTop(int week
            , System.Action<GetDailyQuestTopResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested = null
            , System.Action<float> reportProgress = null)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/GetDailyQuestTop";

            dataContainer.addDebugLog("/GetDailyQuestTop");

            // リクエストパラメーターのセット
            var args = new JsonData();

            // week is sent as the given integer; no range check happens here, so any value reaches
            // the server unchanged.
            args["week"] = week;//曜日ID


            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // The callbacks capture the Base64 body or the ApiWwwError while each step is yielded.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                byte[] array = null;
                // Decoding follows the zlib path; text stays null when no body arrived.
                if (text != null)
                {

                    // Base64デコード
                    array = Convert.FromBase64String(text);

                    //ungzip
                    MemoryStream inms = new MemoryStream(array);
                    MemoryStream outms = new MemoryStream();
                    ZlibStream gzs = new ZlibStream(outms, Ionic.Zlib.CompressionMode.Decompress, true);
                    array = new byte[512 * 1000];
                    // readCount is at most 512000, the buffer size set just above.
                    int readCount = inms.Read(array, 0, array.Length);
                    gzs.Write(array, 0, readCount);
                    gzs.Flush();
                    text = Encoding.UTF8.GetString(outms.ToArray());

                }
                array = null;

                // Logs the inflated UTF-8 text only when verbose logging is on.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // For week 3 in a debug build, the message carries BaseUrl +
                        // "/GetDailyQuestTop", the args JSON with week 3 and the raw error after
                        // DefaultErrorMessage.
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Ends the delegate after the failure has been logged and saved.
                    return;
                }
                // Responseを取得
                ParseResponse("GetDailyQuestTop", text
                    , GetDailyQuestTopResponse.Parse
                    , x =>
                    {
                        // success receives the result built by GetDailyQuestTopResponse.Parse and
                        // must not be null.
                        success(x);
                    }
                    , error);
            });
        }

        /// <summary>
        /// 7大王戦用
        /// </summary>
        public IEnumerator GetEventDailyQuestTop(System.Action<GetEventDailyQuestTopResponse> success)
        {
            // Takes no arguments; only success is supplied.
            return GetEventDailyQuestTop(success, null, null, null);
        }

        /// <summary>
        /// The cancel check and progress reporter default to null, as in GetDailyQuestTop and
        /// GetHeroUpgradeQuestTop.
        /// </summary>
        public IEnumerator GetEventDailyQuestTop(System.Action<GetEventDailyQuestTopResponse> success
            , RpcoderErrorHandler error
            , System.Action throwIfCancelRequested = null
            , System.Action<float> reportProgress = null)
        {

            if (reportProgress != null)
                reportProgress(0);

            var path = "/GetEventDailyQuestTop";

            dataContainer.addDebugLog("/GetEventDailyQuestTop");

            // リクエストパラメーターのセット
            var args = new JsonData();



            // args is empty; text and errorWWW start null and are set by the callbacks.
            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            cryptflag = 1;//置き換え

            // Re-yielding the steps below keeps the request on the caller's coroutine; decoding
            // happens later on a worker thread.
            var post = PostTextFromWww(BaseUrl + path
                                      , args
                                      , throwIfCancelRequested
                                      , reportProgress
                                      , cryptflag
                                      , x => text = x
                                      , x => errorWWW = x);
            foreach (var x in post)
            {
                yield return x;
            }

            // プログレス
            if (reportProgress != null)
                reportProgress(1.0f);

            // リクエストエラーのチェック
            // 復号化及び JSONのオブジェクト化及びパースはマルチスレッド
            ThreadUtil.runOnWorkerThread(() =>
            {

                byte[] array = null;
                // Base64 then zlib, as for GetDailyQuestTop; skipped when text is null.
                if (text != null)
                {

                    // Base64デコード
                    array = Convert.FromBase64String(text);

                    //ungzip
                    MemoryStream inms = new MemoryStream(array);
                    MemoryStream outms = new MemoryStream();
                    ZlibStream gzs = new ZlibStream(outms, Ionic.Zlib.CompressionMode.Decompress, true);
                    array = new byte[512 * 1000];
                    // The single Read copies up to 512000 bytes of decoded payload into the
                    // buffer.
                    int readCount = inms.Read(array, 0, array.Length);
                    gzs.Write(array, 0, readCount);
                    gzs.Flush();
                    text = Encoding.UTF8.GetString(outms.ToArray());

                }
                array = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    // Only the inflated text is logged; there is no encrypted-body log on this
                    // path.
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = this.ErrorHandler;

                // エラーチェック
                if (errorWWW != null)
                {
                    // The main-thread handler gets TIMEOUT for every transport failure, with the
                    // URL, args JSON and raw error appended only in debug builds.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(Connecter.TIMEOUT, this.DefaultErrorMessage + ((Debug.isDebugBuild) ? "\n" + this.BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);

                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                    // Return skips ParseResponse for a failed request.
                    return;
                }
                // Responseを取得
                ParseResponse("GetEventDailyQuestTop", text
                    , GetEventDailyQuestTopResponse.Parse
                    , x =>
                    {
                        // Called with the parsed GetEventDailyQuestTopResponse.
                        success(x);
                    }
                    , error);
            });
        }

        /// <summary>
        /// 追加クエスト用【JSON:GetEventExtraTop】
        /// </summary>
        public IEnumerator GetEventExtraTop(System.Action<GetEventExtraTopResponse> success)
        {
            // Passes null for the error handler, cancel check and progress reporter.
            return GetEventExtraTop(success, null, null, null);
        }
    }
}

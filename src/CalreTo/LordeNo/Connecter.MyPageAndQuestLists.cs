/*
 * Wraps a set of server calls as Unity coroutines that share one pattern. Each method builds a
 * JsonData argument object and runs PostTextFromWww against BaseUrl plus the endpoint path,
 * yielding each of its steps to the caller. Two callbacks capture either the response text or an
 * ApiWwwError into locals. After the request, a worker-thread job decodes the body: some endpoints
 * use base64 plus zlib inflation, others use base64 plus RC4Util.Cipher with shared_key. The job
 * then either sends a failure to the error handler on the main thread and saves the debug log, or
 * passes the text to ParseResponse. The short overloads pass null for the error handler,
 * cancellation and progress.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
using System.IO;
using Ionic.Zlib;


namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        #region Responses

        /// <summary>
        /// Requests a named layout and decodes a zlib-compressed body. The caller must drive the
        /// enumerator to its end, for example with StartCoroutine, because the decode and callback
        /// job is only scheduled after the request loop finishes.
        /// </summary>
        public IEnumerator GetLayoutXml(string xmlName, Action<GetLayoutXmlResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            // Progress starts at 0 before anything is sent, so a progress bar resets even if the
            // request fails at once.
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetLayoutXml";

            // The endpoint is logged before the request, so a saved debug log shows which call was
            // in flight when an error was recorded.
            dataContainer.addDebugLog("/GetLayoutXml");

            var args = new JsonData();
            // The key must match the server's field name exactly; the parameter's C# name is not
            // used on the wire.
            args["xml_name"] = xmlName;

            // These locals are captured by the lambdas below. PostTextFromWww writes into them
            // through the callbacks, and the worker job later reads their final values.
            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            // The flag is always 1 when it reaches PostTextFromWww; what that value selects is
            // decided inside that method.
            cryptflag = 1;

            // Each item is re-yielded so the caller's coroutine waits as long as the request does.
            // The cancel and progress delegates are passed down unchanged, so any cancellation
            // happens inside this loop.
            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            // Progress is reported as 1 whether the request produced text or an error, because the
            // loop ends either way.
            if (reportProgress != null) reportProgress(1f);

            // Decoding and parsing run off the main thread, and the coroutine returns straight
            // after scheduling them. Success or error is therefore delivered later, not before the
            // enumerator ends.
            ThreadUtil.runOnWorkerThread(() =>
            {
                var comp_text_ = default(byte[]);

                // Text stays null when the request failed, so decoding is skipped and only the
                // error branch below can run.
                if (null != text)
                {
                    // The body arrives as base64. An invalid string makes FromBase64String throw
                    // inside the worker job, before any callback is reached.
                    comp_text_ = Convert.FromBase64String(text);
                    var cInput = new MemoryStream(comp_text_);
                    var textData = new MemoryStream();

                    // The ZlibStream wraps the output stream. Writing compressed bytes into it
                    // writes inflated bytes into textData. The leaveOpen argument of true keeps
                    // textData usable after the zlib stream is done with it.
                    var compStream = new ZlibStream(textData, CompressionMode.Decompress, true);

                    // The array is reused as a copy buffer of 512000 bytes. The decoded base64
                    // bytes are already held by cInput, so losing this reference to them changes
                    // nothing.
                    comp_text_ = new byte[512000];

                    // MemoryStream.Read returns the smaller of the bytes left and the count asked
                    // for. For a 1200-byte decoded payload, size is 1200 and the whole payload
                    // goes into the zlib stream in one Write.
                    var size = cInput.Read(comp_text_, 0, comp_text_.Length);
                    compStream.Write(comp_text_, 0, size);
                    // Flush pushes pending inflated output into textData, so the ToArray call
                    // below sees it.
                    compStream.Flush();
                    // The inflated bytes are read as UTF-8 and replace the base64 text in the
                    // captured variable that ParseResponse receives.
                    text = Encoding.UTF8.GetString(textData.ToArray());
                }

                // The buffer reference is dropped so the array can be collected before parsing
                // starts.
                comp_text_ = null;

                // The decoded text is printed only when verbose logging is on in dataContainer.
                // Note that this method logs only after decoding, not the raw body.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // A null handler from the short overload is replaced with the class-wide
                // ErrorHandler here, so the error branch always has a delegate to call.
                if (null == error) error = ErrorHandler;

                // A recorded ApiWwwError takes priority. In that case text is normally null, and
                // nothing is passed to ParseResponse.
                if (errorWWW != null)
                {
                    // Only the user-facing error callback is moved to the main thread. The
                    // debug-log writes below stay on the worker thread and may run before the
                    // callback does.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Every transport failure is reported with the TIMEOUT code. In debug
                        // builds the message also carries the URL, the JSON arguments and the raw
                        // error text; in release builds it is DefaultErrorMessage alone. The third
                        // argument is always null.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });

                    // The error, the user ID and the encoded public key are added to the debug log
                    // so a saved log can be matched to a user.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    // The accumulated log is persisted at the end of each failure, so earlier
                    // entries such as the endpoint name are kept with it.
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // ParseResponse receives the endpoint name, the decoded text and this response
                    // type's Parse. Success is wrapped without a null check, so success must be
                    // non-null whenever ParseResponse invokes it.
                    ParseResponse("GetLayoutXml", text, GetLayoutXmlResponse.Parse, x => success(x), error);
                }
            });
            // Ends the coroutine right after the worker job is queued; the caller cannot wait on
            // the result by yielding on this enumerator.
            yield break;
        }

        /// <summary>
        /// Passes null for the error handler, cancellation and progress. The full overload then
        /// falls back to ErrorHandler.
        /// </summary>
        public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success)
        {
            return ReadFullBanner(bannerId, success, null, null, null);
        }

        /// <summary>
        /// Fetches one banner by ID. Unlike the compressed endpoints, its body is base64 text that
        /// is deciphered with shared_key rather than inflated.
        /// </summary>
        public IEnumerator ReadFullBanner(int bannerId, Action<ReadFullBannerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/ReadFullBanner";

            dataContainer.addDebugLog("/ReadFullBanner");

            var args = new JsonData();
            // Sent as a JSON number under banner_id.
            args["banner_id"] = bannerId;

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            // The request step is the same as in the other methods: text or errorWWW is set
            // through the callbacks, and the caller's coroutine waits on each yielded step.
            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                // In verbose mode the still-encrypted base64 body is logged first, then the plain
                // text further down, so both forms appear in the log.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }

                if (null != text)
                {
                    // The base64 string is first turned into bytes, which then become the cipher's
                    // input.
                    var data = Convert.FromBase64String(text);
                    // RC4Util.Cipher takes the array by ref with shared_key and works on the bytes
                    // this method then decodes. shared_key must already be set by the time this
                    // worker job runs.
                    RC4Util.Cipher(ref data, shared_key);

                    // The deciphered bytes are read as UTF-8 JSON for
                    // ReadFullBannerResponse.Parse.
                    text = Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // Same fallback to ErrorHandler as in the other methods, applied on the worker
                // thread before the branch.
                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // The banner ID appears in the debug-build message only through
                        // args.ToJson().
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Only reached when no transport error was recorded. Any parse failure is left
                    // to ParseResponse together with the handler chosen above.
                    ParseResponse("ReadFullBanner", text, ReadFullBannerResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form with no error, cancellation or progress delegates.
        /// </summary>
        public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success)
        {
            return GetMyPage(devicetype, success, null, null, null);
        }

        /// <summary>
        /// Requests the my-page data. The device type number is sent as given; its meaning is
        /// defined by the server.
        /// </summary>
        public IEnumerator GetMyPage(int devicetype, Action<GetMyPageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetMyPage";

            dataContainer.addDebugLog("/GetMyPage");

            var args = new JsonData();
            // Posted under devicetype as a JSON number.
            args["devicetype"] = devicetype;

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            // Cancellation and progress come from the caller; the cipher path follows once the
            // loop ends.
            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }

                if (null != text)
                {
                    var data = Convert.FromBase64String(text);
                    // Deciphers the decoded bytes in place with the same shared_key as the other
                    // encrypted endpoints in this class.
                    RC4Util.Cipher(ref data, shared_key);

                    text = Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // An error here carries the devicetype argument in debug builds, through
                        // the serialized args.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Hands the plain text to GetMyPageResponse.Parse through ParseResponse.
                    ParseResponse("GetMyPage", text, GetMyPageResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form; the handler falls back to ErrorHandler in the full overload.
        /// </summary>
        public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success)
        {
            return GetUserLimitList(devicetype, success, null, null, null);
        }

        /// <summary>
        /// Same request shape as GetMyPage, with a single devicetype field, but against its own
        /// path and response type.
        /// </summary>
        public IEnumerator GetUserLimitList(int devicetype, Action<GetUserLimitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetUserLimitList";

            dataContainer.addDebugLog("/GetUserLimitList");

            var args = new JsonData();
            // The integer is sent unchanged under devicetype.
            args["devicetype"] = devicetype;

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }

                if (null != text)
                {
                    var data = Convert.FromBase64String(text);
                    // Encrypted-body path: base64 decode first, then the cipher with shared_key,
                    // then UTF-8 decode.
                    RC4Util.Cipher(ref data, shared_key);

                    text = Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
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
                    // On success the text goes to GetUserLimitListResponse.Parse; ParseResponse
                    // decides whether success is reached.
                    ParseResponse("GetUserLimitList", text, GetUserLimitListResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form that forwards the target user ID with null handlers.
        /// </summary>
        public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success)
        {
            return GetProfile(targetUserId, success, null, null, null);
        }

        /// <summary>
        /// Loads another user's profile. The ID is a long, so values larger than the int range
        /// reach the JSON intact.
        /// </summary>
        public IEnumerator GetProfile(long targetUserId, Action<GetProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetProfile";

            dataContainer.addDebugLog("/GetProfile");

            var args = new JsonData();
            // Sent under target_user_id; the key name must match the server.
            args["target_user_id"] = targetUserId;

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }

                if (null != text)
                {
                    var data = Convert.FromBase64String(text);
                    // The same in-place cipher as the other encrypted endpoints; if text is null,
                    // this whole block is skipped.
                    RC4Util.Cipher(ref data, shared_key);

                    text = Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // In debug builds the target user ID appears in the error message through
                        // the serialized args.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }
                else
                {
                    // Routes the deciphered JSON to GetProfileResponse.Parse.
                    ParseResponse("GetProfile", text, GetProfileResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form; the same null defaults as the other short overloads.
        /// </summary>
        public IEnumerator GetLeaderCardDetail(long targetUserId, int status, Action<GetLeaderCardDetailResponse> success)
        {
            return GetLeaderCardDetail(targetUserId, status, success, null, null, null);
        }

        /// <summary>
        /// Requests leader card detail for a user. It is the only method here that sends two
        /// fields.
        /// </summary>
        public IEnumerator GetLeaderCardDetail(long targetUserId, int status, Action<GetLeaderCardDetailResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetLeaderCardDetail";

            dataContainer.addDebugLog("/GetLeaderCardDetail");

            var args = new JsonData();
            args["target_user_id"] = targetUserId;
            // The status integer is sent beside target_user_id in the same JSON object; its values
            // are defined by the server.
            args["status"] = status;

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + text);
                }

                if (null != text)
                {
                    var data = Convert.FromBase64String(text);
                    // Deciphers the base64-decoded body with shared_key before the UTF-8 decode on
                    // the next statement.
                    RC4Util.Cipher(ref data, shared_key);

                    text = Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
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
                    // Parsed with GetLeaderCardDetailResponse.Parse once no transport error has
                    // been recorded.
                    ParseResponse("GetLeaderCardDetail", text, GetLeaderCardDetailResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form with no arguments besides the success callback.
        /// </summary>
        public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success)
        {
            return GetQuestListCompress(success, null, null, null);
        }

        /// <summary>
        /// Fetches the quest list with a zlib-compressed body and no request fields, so only the
        /// empty JsonData is posted.
        /// </summary>
        public IEnumerator GetQuestListCompress(Action<GetQuestListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetQuestListCompress";

            dataContainer.addDebugLog("/GetQuestListCompress");

            // No keys are set. The object is still passed, and it is serialized into the
            // debug-build error message.
            var args = new JsonData();

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                // Compressed-body path, as in GetLayoutXml: base64 decode, inflate through
                // ZlibStream into a MemoryStream, then UTF-8.
                var comp_text_ = default(byte[]);

                if (null != text)
                {
                    comp_text_ = Convert.FromBase64String(text);
                    var cInput = new MemoryStream(comp_text_);
                    var textData = new MemoryStream();

                    var compStream = new ZlibStream(textData, CompressionMode.Decompress, true);

                    // Copy buffer of 512000 bytes. One Read moves at most that many bytes into the
                    // zlib stream.
                    comp_text_ = new byte[512000];

                    var size = cInput.Read(comp_text_, 0, comp_text_.Length);
                    compStream.Write(comp_text_, 0, size);
                    compStream.Flush();
                    // textData stays usable here because the ZlibStream was opened with leaveOpen
                    // set to true.
                    text = Encoding.UTF8.GetString(textData.ToArray());
                }

                comp_text_ = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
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
                    // The inflated JSON goes to GetQuestListCompressResponse.Parse.
                    ParseResponse("GetQuestListCompress", text, GetQuestListCompressResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form passing only the success callback.
        /// </summary>
        public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success)
        {
            return GetNormalQuestList(success, null, null, null);
        }

        /// <summary>
        /// Normal quest list: an empty request, with the body inflated with zlib rather than
        /// deciphered.
        /// </summary>
        public IEnumerator GetNormalQuestList(Action<GetNormalQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetNormalQuestList";

            dataContainer.addDebugLog("/GetNormalQuestList");

            // Empty argument object, as for the other list endpoints in this file.
            var args = new JsonData();

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                var comp_text_ = default(byte[]);

                if (null != text)
                {
                    comp_text_ = Convert.FromBase64String(text);
                    var cInput = new MemoryStream(comp_text_);
                    var textData = new MemoryStream();

                    var compStream = new ZlibStream(textData, CompressionMode.Decompress, true);

                    comp_text_ = new byte[512000];

                    // One Read of up to 512000 bytes. For a 3000-byte decoded payload, size is
                    // 3000 and the single Write below takes it all.
                    var size = cInput.Read(comp_text_, 0, comp_text_.Length);
                    compStream.Write(comp_text_, 0, size);
                    compStream.Flush();
                    text = Encoding.UTF8.GetString(textData.ToArray());
                }

                comp_text_ = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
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
                    // Parsed with GetNormalQuestListResponse.Parse when no error was recorded.
                    ParseResponse("GetNormalQuestList", text, GetNormalQuestListResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form; the error handler falls back to ErrorHandler later.
        /// </summary>
        public IEnumerator GetEventList(Action<GetEventListResponse> success)
        {
            return GetEventList(success, null, null, null);
        }

        /// <summary>
        /// Event list: an empty request with a zlib-compressed body, handled like the other
        /// compressed endpoints.
        /// </summary>
        public IEnumerator GetEventList(Action<GetEventListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null) reportProgress(0f);
            var path = "/GetEventList";

            dataContainer.addDebugLog("/GetEventList");

            var args = new JsonData();

            var text = default(string);
            var errorWWW = default(ApiWwwError);

            int cryptflag = 0;
            cryptflag = 1;

            foreach (var current in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return current;
            }

            if (reportProgress != null) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() =>
            {
                var comp_text_ = default(byte[]);

                if (null != text)
                {
                    comp_text_ = Convert.FromBase64String(text);
                    var cInput = new MemoryStream(comp_text_);
                    var textData = new MemoryStream();

                    // The decompress-mode stream writes inflated output into textData, which stays
                    // open after because of the leaveOpen argument.
                    var compStream = new ZlibStream(textData, CompressionMode.Decompress, true);

                    comp_text_ = new byte[512000];

                    var size = cInput.Read(comp_text_, 0, comp_text_.Length);
                    compStream.Write(comp_text_, 0, size);
                    compStream.Flush();
                    // The UTF-8 text overwrites the base64 string held in the captured variable.
                    text = Encoding.UTF8.GetString(textData.ToArray());
                }

                comp_text_ = null;

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (null == error) error = ErrorHandler;

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // A failed event-list request reports the TIMEOUT code like every other
                        // endpoint here, whatever the underlying error was.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }
                else
                {
                    // On success the text is passed to GetEventListResponse.Parse.
                    ParseResponse("GetEventList", text, GetEventListResponse.Parse, x => success(x), error);
                }
            });
            yield break;
        }

        /// <summary>
        /// Short form passing null for the error handler, cancellation and progress.
        /// </summary>
        public IEnumerator GetQuestNovelList(Action<GetQuestNovelListResponse> success)
        {
            // Returns the full overload's enumerator without starting it; the caller still has to
            // run it as a coroutine.
            return GetQuestNovelList(success, null, null, null);
        }

        #endregion
    }
}

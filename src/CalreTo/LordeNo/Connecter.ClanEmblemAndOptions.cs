/*
 * Client calls for the clan emblem, notification, message limit, icon navi, battle speed, push
 * device and test data endpoints, each written as a Unity coroutine that posts a JSON argument
 * object and hands a parsed response to a callback. Every full overload follows the same path: it
 * reports progress 0, builds args and sets cryptflag, then passes on the yields of
 * PostTextFromWww, whose callbacks fill responseText or errorWWW. It then reports progress 1 and
 * moves to a worker thread. There the body is decoded (Base64 then RC4 with shared_key for
 * encrypted calls, Base64 then zlib for the emblem list, raw text for AddTestData), and either the
 * error handler runs on the main thread or ParseResponse builds the typed result for success.
 * Short overloads pass null for the error handler, the cancel check and the progress callback, so
 * ErrorHandler becomes the default and progress reports are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LitJson;
using LitJson.CalreTo;
using Ionic.Zlib;
using System.Linq;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		// public methods
        public IEnumerator GetOtherClanEmblemList(long clanId, Action<GetOtherClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            // Progress is reported in three stages: 0 here before anything else, intermediate
            // values only from PostTextFromWww, and 1 once the transfer ends, which is before the
            // body is decoded or parsed. Because the method is an iterator, even this first report
            // waits until the caller first advances the enumerator.
            if (reportProgress != null)
                reportProgress(0);
            // path is kept in a local so the same string builds the URL and the debug-build error
            // text. The debug log entry records every call made, whether or not it later succeeds.
            var path = "/GetOtherClanEmblemList";
            dataContainer.addDebugLog("/GetOtherClanEmblemList");
            JsonData args = new JsonData();
			// The request body is a JSON object keyed by snake_case names; for example, clanId 42
			// becomes {"clan_id":42}.
			args["clan_id"] = clanId;
			// Both locals are written only through the callbacks passed to PostTextFromWww and are
			// read later by the worker lambda, which captures them. If both are still null, the
			// request produced neither text nor error, and ParseResponse receives null.
			string responseText = null;
			ApiWwwError errorWWW = null;

			// Bit 1 of cryptflag is the encrypt request: 0 |= 1 yields 1, which PostTextFromWww
			// receives together with the arguments.
			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															// Each value yielded by PostTextFromWww is passed
															// straight up, so a caller such as StartCoroutine
															// waits on the same steps as the request itself; the
															// code after the loop runs only when that enumerator
															// finishes.
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            // Decoding and parsing run on a worker thread, so the coroutine ends right after
            // scheduling this lambda. The caller learns the outcome only through success or error,
            // never from the enumerator.
            ThreadUtil.runOnWorkerThread(() =>
            {
                byte[] enc = null;
                if (responseText != null)
                {
                    // Unlike the other calls here, this body is treated as Base64 text of
                    // zlib-compressed bytes. FromBase64String throws FormatException on text that
                    // is not valid Base64, and it does so inside the worker callback, before the
                    // error check below.
                    enc = Convert.FromBase64String(responseText);
                    MemoryStream decm = new MemoryStream(enc);
                    MemoryStream arc = new MemoryStream();
                    // Writing compressed bytes to this stream in Decompress mode pushes the
                    // inflated bytes into arc; the true flag leaves arc open when the ZlibStream
                    // is disposed.
                    Ionic.Zlib.ZlibStream deflator = new ZlibStream(arc, CompressionMode.Decompress, true);
                    enc = new byte[512000];
                    // One Read copies the decoded bytes into the 512000-byte buffer, up to its
                    // length, and cnt is how many were copied. Only those cnt bytes are passed to
                    // the decompressor.
                    var cnt = decm.Read(enc, 0, enc.Length);
                    deflator.Write(enc, 0, cnt);
                    // Flush pushes any inflated bytes still held inside the ZlibStream into arc
                    // before arc is read.
                    deflator.Flush();
                    // arc.ToArray() copies all the inflated bytes, which are read as UTF-8 JSON
                    // text for ParseResponse.
                    responseText = System.Text.Encoding.UTF8.GetString(arc.ToArray());
                }
                // Clearing enc drops the lambda's reference to the buffer before the error check
                // and parse.
                enc = null;
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                // The fallback is chosen inside the worker lambda, so a null handler becomes
                // ErrorHandler for both the transport error path and ParseResponse. Every short
                // overload passes such a null.
                if (error == null)
                    error = ErrorHandler;
                // A transport error takes priority: when errorWWW is set, the text is not parsed
                // even if responseText was also set and decoded.
                if (errorWWW != null)
                {
                    // The handler call is posted to the main thread, while the debug log lines
                    // below run on the worker at once, so their order relative to the handler is
                    // not fixed.
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Every transport failure is reported with the TIMEOUT code. In release
                        // builds the message is DefaultErrorMessage alone. In debug builds it also
                        // carries a newline, the full URL, a space, the args JSON, another newline
                        // and errorWWW.error.
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    // These entries are added before saveDebugLog, so the saved log holds the
                    // error text next to the user id and the encoded public key.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<GetOtherClanEmblemListResponse>("GetOtherClanEmblemList", responseText, GetOtherClanEmblemListResponse.Parse, x =>
                    {
                        // success is invoked without a null check, so a non-null success callback
                        // is a precondition. It receives the object built by
                        // GetOtherClanEmblemListResponse.Parse.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator SetClanEmblem(int clanEmblemId, Action<SetClanEmblemResponse> success)
        {
            // Returns the full overload's enumerator unchanged, and nothing runs until the caller
            // iterates it. The nulls make error fall back to ErrorHandler, skip all progress
            // reports and pass no cancel check to PostTextFromWww.
            return SetClanEmblem(clanEmblemId, success, null, null, null);
        }

        public IEnumerator SetClanEmblem(int clanEmblemId, Action<SetClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/SetClanEmblem";
            dataContainer.addDebugLog("/SetClanEmblem");
            JsonData args = new JsonData();
			// For example, clanEmblemId 7 is sent as {"clan_emblem_id":7}.
			args["clan_emblem_id"] = clanEmblemId;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// With bit 1 set, the response below is expected as Base64 of RC4 bytes under
			// shared_key.
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            ThreadUtil.runOnWorkerThread(() =>
            {
                // With verbose logging on, the still-encoded Base64 body is logged first and the
                // decoded text after it, so both forms appear for one call.
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // Decoding runs in three steps: Base64 to bytes, then RC4Util.Cipher over
                    // those bytes in place (hence ref) with shared_key, then UTF-8 to text. A null
                    // responseText skips all three and stays null.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                // Same handler fallback as above; it is done before the error branch so that both
                // branches get a non-null handler.
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Transport errors keep the TIMEOUT code here too, whatever the underlying
                        // failure was.
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<SetClanEmblemResponse>("SetClanEmblem", responseText, SetClanEmblemResponse.Parse, x =>
                    {
                        // Receives the SetClanEmblemResponse built by ParseResponse, which is also
                        // given error as its handler.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator UpdateNewClanEmblem(IEnumerable<string> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success)
        {
            // Same defaults as the short SetClanEmblem overload: no error handler, no cancel
            // check, no progress.
            return UpdateNewClanEmblem(clanEmblemIds, success, null, null, null);
        }

        public IEnumerator UpdateNewClanEmblem(IEnumerable<string> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/UpdateNewClanEmblem";
            dataContainer.addDebugLog("/UpdateNewClanEmblem");
            JsonData args = new JsonData();
			// The string sequence is converted by ToJsonData and stored as one value; for example,
			// ids "3" and "5" go under clan_emblem_ids as a list.
			args["clan_emblem_ids"] = clanEmblemIds.ToJsonData();
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// Encrypted call, so the response is decoded with shared_key on the worker.
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            // Same worker-side flow as SetClanEmblem: log, decode, choose the handler, then report
            // the error or parse the text.
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // shared_key is read when this lambda runs on the worker thread, so its value
                    // at that moment is used, not its value when the request started.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                // A set errorWWW skips parsing entirely, so success is never called for a failed
                // transfer.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<UpdateNewClanEmblemResponse>("UpdateNewClanEmblem", responseText, UpdateNewClanEmblemResponse.Parse, x =>
                    {
                        // Invoked with the parsed UpdateNewClanEmblemResponse.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator SetNotification(int pushType, int flag, Action<SetNotificationResponse> success)
        {
            // The short overload keeps the pushType, flag order and leaves the rest null.
            return SetNotification(pushType, flag, success, null, null, null);
        }

        public IEnumerator SetNotification(int pushType, int flag, Action<SetNotificationResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/SetNotification";
            dataContainer.addDebugLog("/SetNotification");
            JsonData args = new JsonData();
			// pushType and flag are sent as two separate ints; for example, SetNotification(2, 1,
			// ...) posts {"push_type":2,"flag":1}.
			args["push_type"] = pushType;
			args["flag"] = flag;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            // From here on, the flow is identical to the other encrypted calls.
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // A body that is not valid Base64 throws FormatException here on the worker,
                    // before the handler is chosen.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // The request JSON in debug builds shows the push_type and flag that were
                        // sent.
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<SetNotificationResponse>("SetNotification", responseText, SetNotificationResponse.Parse, x =>
                    {
                        success(x);
                    }, error);
            });
        }

        public IEnumerator SetMessageLimit(int pushType, int flag, Action<SetMessageLimitResponse> success)
        {
            // Same defaults as the other short overloads.
            return SetMessageLimit(pushType, flag, success, null, null, null);
        }

        public IEnumerator SetMessageLimit(int pushType, int flag, Action<SetMessageLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/SetMessageLimit";
            dataContainer.addDebugLog("/SetMessageLimit");
            JsonData args = new JsonData();
			// Takes the same push_type and flag pair as SetNotification, but posts it to
			// /SetMessageLimit and parses SetMessageLimitResponse.
			args["push_type"] = pushType;
			args["flag"] = flag;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            // The worker decodes, logs and dispatches exactly as in SetNotification.
            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<SetMessageLimitResponse>("SetMessageLimit", responseText, SetMessageLimitResponse.Parse, x =>
                    {
                        // Receives the SetMessageLimitResponse built by ParseResponse.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator SetIconNavi(int iconNaviId, Action<SetIconNaviResponse> success)
        {
            // Delegates with null error, cancel check and progress.
            return SetIconNavi(iconNaviId, success, null, null, null);
        }

        public IEnumerator SetIconNavi(int iconNaviId, Action<SetIconNaviResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/SetIconNavi";
            dataContainer.addDebugLog("/SetIconNavi");
            JsonData args = new JsonData();
			// iconNaviId is sent under icon_navi_id; for example, 5 becomes {"icon_navi_id":5}.
			args["icon_navi_id"] = iconNaviId;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // Same Base64, then RC4, then UTF-8 order as the other encrypted calls; with
                    // any other order the text would not decode.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<SetIconNaviResponse>("SetIconNavi", responseText, SetIconNaviResponse.Parse, x =>
                    {
                        // Receives the parsed SetIconNaviResponse.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator SetBattleSpeed(int value, Action<SetBattleSpeedResponse> success)
        {
            // Delegates with null error, cancel check and progress.
            return SetBattleSpeed(value, success, null, null, null);
        }

        public IEnumerator SetBattleSpeed(int value, Action<SetBattleSpeedResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/SetBattleSpeed";
            dataContainer.addDebugLog("/SetBattleSpeed");
            JsonData args = new JsonData();
			// The int is sent as-is under value, with no range check on the client.
			args["value"] = value;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // The body is decoded with shared_key exactly as in the calls above.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<SetBattleSpeedResponse>("SetBattleSpeed", responseText, SetBattleSpeedResponse.Parse, x =>
                    {
                        // Receives the parsed SetBattleSpeedResponse.
                        success(x);
                    }, error);
            });
        }

        public IEnumerator RegistPushDevice(string objectId, int devicetype, Action<RegistPushDeviceResponse> success)
        {
            // Delegates with null error, cancel check and progress, keeping the objectId,
            // devicetype order.
            return RegistPushDevice(objectId, devicetype, success, null, null, null);
        }

        public IEnumerator RegistPushDevice(string objectId, int devicetype, Action<RegistPushDeviceResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/RegistPushDevice";
            dataContainer.addDebugLog("/RegistPushDevice");
            JsonData args = new JsonData();
			// objectId and devicetype go in as object_id and devicetype; for example, ("abc", 1)
			// posts {"object_id":"abc","devicetype":1}.
			args["object_id"] = objectId;
			args["devicetype"] = devicetype;
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			cryptflag |= 1;			// encrypt = true
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            ThreadUtil.runOnWorkerThread(() =>
            {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + responseText);
                }
                if (responseText != null)
                {
                    // Decoding follows the same order as the other encrypted calls.
                    byte[] dstr = Convert.FromBase64String(responseText);
                    LitJson.CalreTo.RC4Util.Cipher(ref dstr, shared_key);
                    responseText = System.Text.Encoding.UTF8.GetString(dstr);
                }
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    // Logs the same user id and public key entries as every other failing call.
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<RegistPushDeviceResponse>("RegistPushDevice", responseText, RegistPushDeviceResponse.Parse, x =>
                    {
                        success(x);
                    }, error);
            });
        }

        public IEnumerator AddTestData(Action<AddTestDataResponse> success)
        {
            // Takes only success and delegates with the three nulls.
            return AddTestData(success, null, null, null);
        }

        public IEnumerator AddTestData(Action<AddTestDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/AddTestData";
            dataContainer.addDebugLog("/AddTestData");
            // args gets no keys, so the empty JsonData is what gets posted.
            JsonData args = new JsonData();
			string responseText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// 0 |= 0 leaves cryptflag at 0, so the request is sent unencrypted and the worker
			// below uses responseText as received, with no Base64 or RC4 step.
			cryptflag |= 0;			// encrypt = false
															foreach (var w in
				PostTextFromWww(
					BaseUrl + path,
					args,
					throwIfCancelRequested,
					reportProgress,
					cryptflag,
					x => responseText = x,
					x => errorWWW = x))
				yield return w;
            if (reportProgress != null)
                reportProgress(1);

            ThreadUtil.runOnWorkerThread(() =>
            {
                // Only the plain text is logged, because there is no encoded form to show.
                if (dataContainer.EnableVerboseDebugLog)
                    Debug.Log("text      : " + responseText);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() =>
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Error reporting matches the encrypted calls: TIMEOUT code, with extra
                        // detail only in debug builds.
                        error(TIMEOUT, (DefaultErrorMessage +
                            (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty)), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    ParseResponse<AddTestDataResponse>("AddTestData", responseText, AddTestDataResponse.Parse, x =>
                    {
                        // Receives the parsed AddTestDataResponse.
                        success(x);
                    }, error);
            });
        }
        /// <summary>
        /// Same pattern as the other short overloads: the four-argument AddTestBadgeData overload
        /// gets null for error, the cancel check and progress, and its enumerator is returned
        /// without running.
        /// </summary>
        public IEnumerator AddTestBadgeData(Action<AddTestBadgeDataResponse> success)
        {
            return AddTestBadgeData(success, null, null, null);
        }
    }
}

/*
 * Client calls for debug, test-data, payment and scratch endpoints, each one a coroutine that
 * posts a JSON argument object to BaseUrl plus a fixed path and hands the parsed reply to a
 * callback. Every call runs in the same order: report progress 0, build args, pass on each object
 * yielded by PostTextFromWww, report progress 1, then move to a worker thread to decode, log and
 * parse. The text and errorWWW locals are filled by the callbacks given to PostTextFromWww and are
 * read only after its loop ends. Transport errors reach the error handler on the main thread with
 * code TIMEOUT. Replies from endpoints sent with cryptflag 1 are Base64-decoded and run through
 * RC4Util.Cipher with shared_key before parsing.
 */
namespace CalreTo.LordeNo
{

    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {

        /// <summary>
        /// Posts an empty argument object and parses the reply as AddTestBadgeDataResponse. success
        /// runs only when the transport reports no error and ParseResponse calls its callback. A
        /// null error argument falls back to ErrorHandler inside the worker step.
        /// </summary>
        public System.Collections.IEnumerator AddTestBadgeData(System.Action<AddTestBadgeDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            // Progress is pinned by this method to 0 at the start and 1 after the transfer; any
            // values in between come only from what PostTextFromWww passes to reportProgress. A
            // null reportProgress is skipped here and handed on unchanged.
            if( reportProgress != null ) reportProgress(0f);

            // path is kept apart from BaseUrl so the debug-build error message can repeat the full
            // URL, for example BaseUrl + "/AddTestBadgeData".
            string path = "/AddTestBadgeData";
            dataContainer.addDebugLog("/AddTestBadgeData");
            // An empty JsonData is still built because it is both the request body and the
            // args.ToJson() text in the debug-build error message.
            LitJson.JsonData args = new LitJson.JsonData();

            // Both stay null until PostTextFromWww calls the matching setter lambda; the worker
            // step tells failure from success only by errorWWW being non-null.
            string text = null;
            ApiWwwError errorWWW = null;

            // Left at 0, and this endpoint's reply is read as plain text with no Base64 or cipher
            // step.
            int cryptflag = 0;

            // Each object PostTextFromWww yields is passed up unchanged, so the coroutine that
            // runs this method waits on the request; the loop ends when the transfer is over,
            // whether it failed or not.
            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            // Logging and parsing run off the main thread; only the error callback is sent back to
            // the main thread through runOnMainThread.
            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                // Reassigning the captured error parameter here means callers that pass null still
                // have failures reported through ErrorHandler.
                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        // Every transport failure is reported as TIMEOUT whatever errorWWW.error
                        // says. In a debug build the message is DefaultErrorMessage, a newline,
                        // the full URL, a space, the JSON args, another newline and the raw error;
                        // otherwise it is DefaultErrorMessage alone.
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    // These lines run on the worker thread and may run before or after the queued
                    // main-thread callback; saveDebugLog comes last so the saved log holds the
                    // error line and the UID and PUB_KEY lines.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // ParseResponse receives the endpoint name, the raw text and the response
                    // type's Parse method; success is wrapped in a lambda that ParseResponse calls
                    // with the parsed object, and error is passed on so ParseResponse can report
                    // failures through it too.
                    ParseResponse<AddTestBadgeDataResponse>(
                        "AddTestBadgeData", text, AddTestBadgeDataResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form: error, cancellation and progress are all null, so failures go to
        /// ErrorHandler and no progress is reported.
        /// </summary>
        public System.Collections.IEnumerator GetDebugData(System.Action<GetDebugDataResponse> success)
        {
            return GetDebugData(success, null, null, null);
        }

        /// <summary>
        /// Same flow as AddTestBadgeData, except that the reply is Base64 text holding
        /// zlib-compressed data, which is inflated to UTF-8 before logging and parsing.
        /// </summary>
        public System.Collections.IEnumerator GetDebugData(System.Action<GetDebugDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/GetDebugData";
            dataContainer.addDebugLog("/GetDebugData");
            LitJson.JsonData args = new LitJson.JsonData();

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                {
                    // This block runs before the errorWWW check and does work only when text was
                    // set; after a transport error text is expected to be null and the block is
                    // skipped.
                    byte[] byts = null;
                    if (text != null)
                    {
                        // The reply text is decoded from Base64 into the compressed bytes, which
                        // ms then reads from.
                        byts = System.Convert.FromBase64String(text);

                        System.IO.MemoryStream ms = new System.IO.MemoryStream(byts);
                        System.IO.MemoryStream msOut = new System.IO.MemoryStream();
                        // The ZlibStream in Decompress mode writes inflated bytes into msOut; the
                        // final true leaves msOut open so its contents can still be read after the
                        // zlib stream is done.
                        Ionic.Zlib.ZlibStream zlibStream = new Ionic.Zlib.ZlibStream(msOut, Ionic.Zlib.CompressionMode.Decompress, true);

                        // The compressed bytes are read from ms into a 1024 * 500 byte buffer,
                        // written into the decompressing stream, and Flush pushes the inflated
                        // output into msOut.
                        byts = new byte[1024 * 500];
                        int rc = ms.Read(byts, 0, byts.Length);
                        zlibStream.Write(byts, 0, rc);
                        zlibStream.Flush();

                        // msOut now holds the inflated bytes, which are read as UTF-8 and replace
                        // text, so the logging and ParseResponse below see the plain reply.
                        text = System.Text.Encoding.UTF8.GetString(msOut.ToArray());
                    }
                    // The local is cleared once the inflated text is in hand; only text is used
                    // from here on.
                    byts = null;}

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                // The same null fallback as the other endpoints, applied after the decompression
                // step.
                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the inflated text as GetDebugDataResponse.
                    ParseResponse<GetDebugDataResponse>(
                        "GetDebugData", text, GetDebugDataResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of EditDebugData; the four edit values go into the request and error,
        /// cancellation and progress are null.
        /// </summary>
        public System.Collections.IEnumerator EditDebugData(int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, System.Action<EditDebugDataResponse> success)
        {
            return EditDebugData(debugEditType, debugEditValue1, debugEditValue2, debugEditValue3, success, null, null, null);
        }

        /// <summary>
        /// Sends one edit type and up to three string values to the server and parses the reply as
        /// EditDebugDataResponse, reading the reply as plain text.
        /// </summary>
        public System.Collections.IEnumerator EditDebugData(int debugEditType, string debugEditValue1, string debugEditValue2, string debugEditValue3, System.Action<EditDebugDataResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/EditDebugData";
            dataContainer.addDebugLog("/EditDebugData");
            LitJson.JsonData args = new LitJson.JsonData();
            // Request keys are snake_case while the parameters are camelCase; for example type 2
            // with values "a", "b", "c" gives
            // {"debug_edit_type":2,"debug_edit_value1":"a","debug_edit_value2":"b","debug_edit_value3":"c"}.
            args["debug_edit_type"] = debugEditType;
            args["debug_edit_value1"] = debugEditValue1;
            args["debug_edit_value2"] = debugEditValue2;
            args["debug_edit_value3"] = debugEditValue3;

            string text = null;
            ApiWwwError errorWWW = null;

            // Left at 0, so no Base64 or cipher step is done on the reply.
            int cryptflag = 0;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the plain reply as EditDebugDataResponse.
                    ParseResponse<EditDebugDataResponse>(
                        "EditDebugData", text, EditDebugDataResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of CreateDummyUser with null error, cancellation and progress arguments.
        /// </summary>
        public System.Collections.IEnumerator CreateDummyUser(System.Action<CreateDummyUserResponse> success)
        {
            return CreateDummyUser(success, null, null, null);
        }

        /// <summary>
        /// Posts an empty argument object and parses the plain reply as CreateDummyUserResponse.
        /// </summary>
        public System.Collections.IEnumerator CreateDummyUser(System.Action<CreateDummyUserResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/CreateDummyUser";
            dataContainer.addDebugLog("/CreateDummyUser");
            LitJson.JsonData args = new LitJson.JsonData();

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the plain reply as CreateDummyUserResponse; success runs only through
                    // ParseResponse.
                    ParseResponse<CreateDummyUserResponse>(
                        "CreateDummyUser", text, CreateDummyUserResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of GetPaymentItemList; deviceType is passed through with null error,
        /// cancellation and progress.
        /// </summary>
        public System.Collections.IEnumerator GetPaymentItemList(int deviceType, System.Action<GetPaymentItemListResponse> success)
        {
            return GetPaymentItemList(deviceType, success, null, null, null);
        }

        /// <summary>
        /// Requests the payment item list for one device type; this is the first endpoint here
        /// whose reply is ciphered.
        /// </summary>
        public System.Collections.IEnumerator GetPaymentItemList(int deviceType, System.Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/GetPaymentItemList";
            dataContainer.addDebugLog("/GetPaymentItemList");
            LitJson.JsonData args = new LitJson.JsonData();
            // deviceType is sent as given under device_type; no check on its range is done here.
            args["device_type"] = deviceType;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            // Set to 1 after starting at 0; the endpoints that pass 1 are the same ones whose
            // reply is Base64-decoded and ciphered with shared_key below.
            cryptflag = 1;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                // The raw reply is logged under encText before decoding and again under text
                // after, so both forms show when verbose logging is on.
                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("encText    : " + text);
                // The guard skips decoding when the transfer failed and text was never set, so the
                // errorWWW branch still runs.
                if (text != null) {
                    byte[] byts = System.Convert.FromBase64String(text);
                    // Cipher rewrites the byte array in place through ref using shared_key; the
                    // cipher is symmetric, so the same key the server used must be in shared_key
                    // for the bytes to become readable UTF-8.
                    LitJson.CalreTo.RC4Util.Cipher(ref byts, shared_key);
                    // The deciphered bytes are read as UTF-8 and replace text, so the parse below
                    // sees the plain reply.
                    text = System.Text.Encoding.UTF8.GetString(byts);
                }

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the deciphered text as GetPaymentItemListResponse.
                    ParseResponse<GetPaymentItemListResponse>(
                        "GetPaymentItemList", text, GetPaymentItemListResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of PaymentIOS with null error, cancellation and progress arguments.
        /// </summary>
        public System.Collections.IEnumerator PaymentIOS(string productId, string receipt, System.Action<PaymentIOSResponse> success)
        {
            return PaymentIOS(productId, receipt, success, null, null, null);
        }

        /// <summary>
        /// Sends an iOS product id and receipt string and parses the deciphered reply as
        /// PaymentIOSResponse.
        /// </summary>
        public System.Collections.IEnumerator PaymentIOS(string productId, string receipt, System.Action<PaymentIOSResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/PaymentIOS";
            dataContainer.addDebugLog("/PaymentIOS");
            LitJson.JsonData args = new LitJson.JsonData();
            // Both strings are sent as given under product_id and receipt.
            args["product_id"] = productId;
            args["receipt"] = receipt;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            // Set to 1, so the reply is Base64-decoded and ciphered with shared_key before
            // parsing.
            cryptflag = 1;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("encText    : " + text);
                // Same decode as in GetPaymentItemList, skipped when text is null.
                if (text != null) {
                    byte[] byts = System.Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref byts, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(byts);
                }

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the deciphered text as PaymentIOSResponse.
                    ParseResponse<PaymentIOSResponse>(
                        "PaymentIOS", text, PaymentIOSResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of PaymentAndroid with null error, cancellation and progress arguments.
        /// </summary>
        public System.Collections.IEnumerator PaymentAndroid(string sku, string orderId, string purchase, System.Action<PaymentAndroidResponse> success)
        {
            return PaymentAndroid(sku, orderId, purchase, success, null, null, null);
        }

        /// <summary>
        /// Sends an Android sku, order id and purchase string and parses the deciphered reply as
        /// PaymentAndroidResponse.
        /// </summary>
        public System.Collections.IEnumerator PaymentAndroid(string sku, string orderId, string purchase, System.Action<PaymentAndroidResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/PaymentAndroid";
            dataContainer.addDebugLog("/PaymentAndroid");
            LitJson.JsonData args = new LitJson.JsonData();
            args["sku"] = sku;
            // Unlike the snake_case keys used elsewhere, orderId is sent in camelCase, so the key
            // text must stay as written for the request body to keep this shape.
            args["orderId"] = orderId;
            args["purchase"] = purchase;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            // Set to 1, pairing this call with the decode step in the worker lambda.
            cryptflag = 1;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("encText    : " + text);
                // Same decode as in GetPaymentItemList, skipped when text is null.
                if (text != null) {
                    byte[] byts = System.Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref byts, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(byts);
                }

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the deciphered text as PaymentAndroidResponse.
                    ParseResponse<PaymentAndroidResponse>(
                        "PaymentAndroid", text, PaymentAndroidResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of GetScratchList; gachaId is passed through with null error, cancellation
        /// and progress.
        /// </summary>
        public System.Collections.IEnumerator GetScratchList(int gachaId, System.Action<GetScratchListResponse> success)
        {
            return GetScratchList(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Requests the scratch list for one gacha id and parses the deciphered reply as
        /// GetScratchListResponse.
        /// </summary>
        public System.Collections.IEnumerator GetScratchList(int gachaId, System.Action<GetScratchListResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/GetScratchList";
            dataContainer.addDebugLog("/GetScratchList");
            LitJson.JsonData args = new LitJson.JsonData();
            // gachaId is sent as given under gacha_id.
            args["gacha_id"] = gachaId;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            // Set to 1, so the reply is decoded with shared_key.
            cryptflag = 1;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("encText    : " + text);
                // Same decode as in GetPaymentItemList, skipped when text is null.
                if (text != null) {
                    byte[] byts = System.Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref byts, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(byts);
                }

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the deciphered text as GetScratchListResponse.
                    ParseResponse<GetScratchListResponse>(
                        "GetScratchList", text, GetScratchListResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of ResetScratch; gachaId is passed through with null error, cancellation and
        /// progress.
        /// </summary>
        public System.Collections.IEnumerator ResetScratch(int gachaId, System.Action<ResetScratchResponse> success)
        {
            return ResetScratch(gachaId, success, null, null, null);
        }

        /// <summary>
        /// Sends one gacha id under gacha_id and parses the deciphered reply as
        /// ResetScratchResponse, in the same flow as GetScratchList.
        /// </summary>
        public System.Collections.IEnumerator ResetScratch(int gachaId, System.Action<ResetScratchResponse> success, RpcoderErrorHandler error, System.Action throwIfCancelRequested, System.Action<float> reportProgress)
        {
            if( reportProgress != null ) reportProgress(0f);

            string path = "/ResetScratch";
            dataContainer.addDebugLog("/ResetScratch");
            LitJson.JsonData args = new LitJson.JsonData();
            args["gacha_id"] = gachaId;

            string text = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;

            // Set to 1, so the reply is decoded with shared_key.
            cryptflag = 1;

            foreach (object res in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x))
            {
                yield return res;
            }
            if( reportProgress != null ) reportProgress(1f);

            ThreadUtil.runOnWorkerThread(() => {

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("encText    : " + text);
                // Same decode as in GetPaymentItemList, skipped when text is null.
                if (text != null) {
                    byte[] byts = System.Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref byts, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(byts);
                }

                if (dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : " + text);

                if (error == null) error = ErrorHandler;
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(() => {
                        UnityEngine.Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage +
                                    (UnityEngine.Debug.isDebugBuild ? "\n" + BaseUrl + path +" "+ args.ToJson() +"\n"+ errorWWW.error : string.Empty),
                                    null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID="+dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();

                } else {
                    // Parses the deciphered text as ResetScratchResponse.
                    ParseResponse<ResetScratchResponse>(
                        "ResetScratch", text, ResetScratchResponse.Parse,
                        x => {
                            success(x);
                        }, error);
                }
            });
        }
        /// <summary>
        /// Short form of SetScratchedPos; gachaId, scratchPannelId and pos are passed on with null
        /// error, cancellation and progress arguments to the seven-argument overload.
        /// </summary>
        public System.Collections.IEnumerator SetScratchedPos(int gachaId, int scratchPannelId, int pos, System.Action<SetScratchedPosResponse> success)
        {
            return SetScratchedPos(gachaId, scratchPannelId, pos, success, null, null, null);
        }
    }

}

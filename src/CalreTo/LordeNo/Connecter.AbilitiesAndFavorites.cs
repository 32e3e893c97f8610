/*
 * Sends the ability, campaign, serial-code and favorite-user requests to the server as coroutines
 * and hands each parsed reply to a success callback. Every full overload builds a JsonData
 * argument object and steps through PostTextFromWww with BaseUrl plus its path and a cryptflag of
 * 1. Two callbacks capture either the reply text or an ApiWwwError. The rest runs on a worker
 * thread. The ability calls Base64-decode the reply and zlib-inflate it, while the campaign,
 * serial and favorite calls Base64-decode it and pass it through Cipher with shared_key. Then
 * either the error handler is raised on the main thread or ParseResponse turns the text into the
 * typed response. The short overloads only fill in null error, cancel and progress arguments.
 */
namespace CalreTo.LordeNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using LitJson;

    using Ionic.Zlib;

    using System.Text;

    using UnityEngine;


    public partial class Connecter:ConnecterInterface , IResponseRaiser
    {
    #region POST
        // Get the list of abilities owned
        public IEnumerator GetAbilityList(
            Action<GetAbilityListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            // Progress is bracketed: 0 is reported before the request and 1 after PostTextFromWww
            // finishes. Any values in between come from PostTextFromWww, which receives the same
            // callback.
            if (reportProgress != null)
                reportProgress(0);
            // The path is both appended to BaseUrl for the request and reused in the debug-build
            // error message, so the two always name the same endpoint.
            var path = "/GetAbilityList";
            // Every request writes its path to the dataContainer debug log before sending, so a
            // saved log shows which call came before a failure.
            dataContainer.addDebugLog("/GetAbilityList");
            // GetAbilityList fills in no keys, so the argument object is sent without parameters.
            var args = new JsonData();
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            // cryptflag is always 1 by the time it reaches PostTextFromWww; what the flag selects
            // is decided there.
            cryptflag = 1;
            // Each value yielded by PostTextFromWww is passed up unchanged, so whatever drives
            // this coroutine waits on the same steps. The two lambdas store the reply text or the
            // transport error in locals that the worker-thread code reads after the loop ends.
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            // Decoding and parsing move off the main thread. Nothing is yielded after this call,
            // so the coroutine ends at once and the result arrives later only through success or
            // error.
            ThreadUtil.runOnWorkerThread(() => 
            {
                {
                    byte[] z = null;
                    // A null text skips decoding and reaches the error branch or ParseResponse
                    // still null.
                    if (text != null)
                    {
                        // The reply is Base64 text of zlib-compressed bytes. It is decoded, the
                        // bytes are written into a ZlibStream in decompress mode, and the inflated
                        // bytes gathered in dest are read back as UTF-8.
                        z = Convert.FromBase64String(text);
                        var src = new MemoryStream(z);
                        var dest = new MemoryStream();
                        // The ZlibStream writes its inflated output into dest, and the true
                        // argument keeps dest open when the ZlibStream is closed.
                        var ds = new ZlibStream(dest, Ionic.Zlib.CompressionMode.Decompress, true);
                        z = new byte[512000];
                        // One Read copies up to 512000 decoded bytes into the fresh buffer, and
                        // exactly the returned count a is written to the decompressor. For
                        // example, a 1200-byte decoded reply gives a = 1200, and all 1200 bytes
                        // are inflated.
                        int a = src.Read(z, 0, z.Length);
                        ds.Write(z, 0, a);
                        // Flush pushes pending inflated bytes into dest before dest.ToArray reads
                        // them.
                        ds.Flush();
                        text = Encoding.UTF8.GetString(dest.ToArray());
                    }
                    // Clearing z drops the reference to the 512000-byte buffer once decoding is
                    // done.
                    z = null;
                }
                // The decoded reply is logged only while EnableVerboseDebugLog is set.
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                // When the caller passed no handler, error is replaced by the shared ErrorHandler,
                // so both the transport-error branch and ParseResponse always get one. The short
                // overloads always rely on this fallback.
                if (error == null)
                    error = ErrorHandler;
                // A transport error takes precedence over any decoded text: when errorWWW is set,
                // ParseResponse is skipped and success is never called.
                if (errorWWW != null)
                {
                    // The error callback is posted to the main thread, while the debug-log writes
                    // below stay on the worker thread.
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Every transport error is reported with the TIMEOUT code. In a debug
                        // build the message also carries the URL, the argument JSON and the raw
                        // error text; in other builds it is DefaultErrorMessage alone.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    // The error text, the user ID and the encoded public key are appended to the
                    // debug log, and the log is then saved.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<GetAbilityListResponse>("GetAbilityList", text, GetAbilityListResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        /// <summary>
        /// Returns the enumerator of the full overload without running anything. Because that
        /// overload is an iterator method, no request starts until the returned IEnumerator is
        /// stepped.
        /// </summary>
        public IEnumerator GetCompositionAbility(
                long cardAbilityId,
                Action<GetCompositionAbilityResponse> success)
        {
            return GetCompositionAbility(cardAbilityId, success, null, null, null);
        }

        public IEnumerator GetCompositionAbility(
                long cardAbilityId,
                Action<GetCompositionAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/GetCompositionAbility";
            dataContainer.addDebugLog("/GetCompositionAbility");
            var args = new JsonData();
            // The ability ID is sent under card_ability_id; for cardAbilityId 42 the argument JSON
            // is {"card_ability_id":42}.
            args["card_ability_id"] = cardAbilityId;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            // As in GetAbilityList, the reply is zlib-inflated here rather than passed through
            // Cipher, so this call expects a compressed reply.
            ThreadUtil.runOnWorkerThread(() => 
            {
                {
                    byte[] z = null;
                    if (text != null)
                    {
                        z = Convert.FromBase64String(text);
                        var src = new MemoryStream(z);
                        var dest = new MemoryStream();
                        var ds = new ZlibStream(dest, Ionic.Zlib.CompressionMode.Decompress, true);
                        z = new byte[512000];
                        int a = src.Read(z, 0, z.Length);
                        ds.Write(z, 0, a);
                        ds.Flush();
                        text = Encoding.UTF8.GetString(dest.ToArray());
                    }
                    z = null;
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // For example, a debug-build failure here yields DefaultErrorMessage, a
                        // newline, BaseUrl + "/GetCompositionAbility", a space,
                        // {"card_ability_id":42}, a newline and errorWWW.error.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<GetCompositionAbilityResponse>("GetCompositionAbility", text, GetCompositionAbilityResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        public IEnumerator CompositionAbility(
                long cardAbilityId,
                int numItem,
                Action<CompositionAbilityResponse> success)
        {
            // Callers of this overload get the shared ErrorHandler for failures and no
            // cancellation hook or progress reporting.
            return CompositionAbility(cardAbilityId, numItem, success, null, null, null);
        }

        public IEnumerator CompositionAbility(
                long cardAbilityId,
                int numItem,
                Action<CompositionAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/CompositionAbility";
            dataContainer.addDebugLog("/CompositionAbility");
            var args = new JsonData();
            args["card_ability_id"] = cardAbilityId;
            // num_item goes out exactly as given. With cardAbilityId 42 and numItem 3 the body is
            // {"card_ability_id":42,"num_item":3}.
            args["num_item"] = numItem;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            ThreadUtil.runOnWorkerThread(() => 
            {
                {
                    byte[] z = null;
                    if (text != null)
                    {
                        z = Convert.FromBase64String(text);
                        var src = new MemoryStream(z);
                        var dest = new MemoryStream();
                        var ds = new ZlibStream(dest, Ionic.Zlib.CompressionMode.Decompress, true);
                        z = new byte[512000];
                        int a = src.Read(z, 0, z.Length);
                        ds.Write(z, 0, a);
                        ds.Flush();
                        text = Encoding.UTF8.GetString(dest.ToArray());
                    }
                    z = null;
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                // Decoding runs before this check, so a non-null text is inflated even when
                // errorWWW is set; that text is then dropped along with the success path.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<CompositionAbilityResponse>("CompositionAbility", text, CompositionAbilityResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        public IEnumerator EquipAbility(
                bool equipflg,
                long cardAbilityId,
                long userCardId,
                Action<EquipAbilityResponse> success)
        {
            return EquipAbility(equipflg, cardAbilityId, userCardId, success, null, null, null);
        }

        public IEnumerator EquipAbility(
                bool equipflg,
                long cardAbilityId,
                long userCardId,
                Action<EquipAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/EquipAbility";
            dataContainer.addDebugLog("/EquipAbility");
            var args = new JsonData();
            // equipflg is sent as a JSON boolean alongside both IDs, so one endpoint serves both
            // values of the flag. For example, true, 42 and 7 give
            // {"equipflg":true,"card_ability_id":42,"user_card_id":7}.
            args["equipflg"] = equipflg;
            args["card_ability_id"] = cardAbilityId;
            args["user_card_id"] = userCardId;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            // EquipAbility is the last call in this group to inflate a zlib reply. The calls from
            // GetCampaignList onward use the Cipher path instead.
            ThreadUtil.runOnWorkerThread(() => 
            {
                {
                    byte[] z = null;
                    if (text != null)
                    {
                        z = Convert.FromBase64String(text);
                        var src = new MemoryStream(z);
                        var dest = new MemoryStream();
                        var ds = new ZlibStream(dest, Ionic.Zlib.CompressionMode.Decompress, true);
                        z = new byte[512000];
                        int a = src.Read(z, 0, z.Length);
                        ds.Write(z, 0, a);
                        ds.Flush();
                        text = Encoding.UTF8.GetString(dest.ToArray());
                    }
                    z = null;
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<EquipAbilityResponse>("EquipAbility", text, EquipAbilityResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        // Retrieve information about the campaign
        public IEnumerator GetCampaignList(
            Action<GetCampaignListResponse> success)
        {
            return GetCampaignList(success, null, null, null);
        }

        // Retrieve information about the campaign
        public IEnumerator GetCampaignList(
            Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/GetCampaignList";
            dataContainer.addDebugLog("/GetCampaignList");
            var args = new JsonData();
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            // From here on the reply is not compressed: it is Base64-decoded and then deciphered
            // with shared_key.
            ThreadUtil.runOnWorkerThread(() => 
            {
                    // In verbose mode the still-encoded reply is logged before decoding, and the
                    // plain text is logged after it, so both forms can be compared.
                    if (dataContainer.EnableVerboseDebugLog) Debug.Log("encText    : " + text);
                if (text != null)
                {
                    var t = Convert.FromBase64String(text);
                    // Cipher works in place on t through ref, using shared_key. The resulting
                    // bytes are read as UTF-8 and replace text. For example, a 20-character
                    // unpadded Base64 reply decodes to 15 bytes, giving at most 15 characters of
                    // JSON.
                    LitJson.CalreTo.RC4Util.Cipher(ref t, shared_key);
                    text = Encoding.UTF8.GetString(t);
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<GetCampaignListResponse>("GetCampaignList", text, GetCampaignListResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        // Please enter the serial number URL
        public IEnumerator UseSerialCode(
                int campaignId,
                string serialCode,
                Action<UseSerialCodeResponse> success)
        {
            // Like every short overload here, this one forwards null for error, cancellation and
            // progress.
            return UseSerialCode(campaignId, serialCode, success, null, null, null);
        }

        // Please enter the serial number URL
        public IEnumerator UseSerialCode(
                int campaignId,
                string serialCode,
                Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/UseSerialCode";
            dataContainer.addDebugLog("/UseSerialCode");
            var args = new JsonData();
            args["campaign_id"] = campaignId;
            // The serial code string is sent unchanged under serial_code next to campaign_id. For
            // example, campaignId 5 and "ABC" give {"campaign_id":5,"serial_code":"ABC"}.
            args["serial_code"] = serialCode;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            ThreadUtil.runOnWorkerThread(() => 
            {
                    if (dataContainer.EnableVerboseDebugLog) Debug.Log("encText    : " + text);
                if (text != null)
                {
                    var t = Convert.FromBase64String(text);
                    // shared_key is read when this lambda runs on the worker thread, not when the
                    // request was built, so the key in effect at decode time is the one used.
                    LitJson.CalreTo.RC4Util.Cipher(ref t, shared_key);
                    text = Encoding.UTF8.GetString(t);
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<UseSerialCodeResponse>("UseSerialCode", text, UseSerialCodeResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        // Fetch a Favorite user list.
        public IEnumerator GetFavoriteUserList(
            Action<GetFavoriteUserListResponse> success)
        {
            return GetFavoriteUserList(success, null, null, null);
        }

        // Fetch a Favorite user list.
        public IEnumerator GetFavoriteUserList(
            Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/GetFavoriteUserList";
            dataContainer.addDebugLog("/GetFavoriteUserList");
            // No parameters are sent for this call.
            var args = new JsonData();
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            ThreadUtil.runOnWorkerThread(() => 
            {
                    if (dataContainer.EnableVerboseDebugLog) Debug.Log("encText    : " + text);
                // A null text skips this block, so Convert.FromBase64String is never called with
                // null.
                if (text != null)
                {
                    var t = Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref t, shared_key);
                    text = Encoding.UTF8.GetString(t);
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<GetFavoriteUserListResponse>("GetFavoriteUserList", text, GetFavoriteUserListResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        // Add a Favorite user.
        public IEnumerator AddFavoriteUser(
            long targetUserId,
            Action<AddFavoriteUserResponse> success)
        {
            return AddFavoriteUser(targetUserId, success, null, null, null);
        }

        // Add a Favorite user.
        public IEnumerator AddFavoriteUser(
            long targetUserId,
            Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/AddFavoriteUser";
            dataContainer.addDebugLog("/AddFavoriteUser");
            var args = new JsonData();
            // target_user_id names the user to add, and RemoveFavoriteUser uses the same key.
            args["target_user_id"] = targetUserId;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            ThreadUtil.runOnWorkerThread(() => 
            {
                    if (dataContainer.EnableVerboseDebugLog) Debug.Log("encText    : " + text);
                if (text != null)
                {
                    var t = Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref t, shared_key);
                    text = Encoding.UTF8.GetString(t);
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        // In a debug build with targetUserId 42, the message ends with BaseUrl +
                        // "/AddFavoriteUser", a space, {"target_user_id":42}, a newline and the
                        // raw error.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<AddFavoriteUserResponse>("AddFavoriteUser", text, AddFavoriteUserResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }

        // Users have removed the Favorites.
        public IEnumerator RemoveFavoriteUser(
            long targetUserId,
            Action<RemoveFavoriteUserResponse> success)
        {
            return RemoveFavoriteUser(targetUserId, success, null, null, null);
        }

        // Users have removed the Favorites.
        public IEnumerator RemoveFavoriteUser(
            long targetUserId,
            Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {
            if (reportProgress != null)
                reportProgress(0);
            var path = "/RemoveFavoriteUser";
            dataContainer.addDebugLog("/RemoveFavoriteUser");
            var args = new JsonData();
            // The argument shape matches AddFavoriteUser exactly; only the endpoint path tells the
            // two requests apart.
            args["target_user_id"] = targetUserId;
            string text = null;
            ApiWwwError errorWWW = null;
            var cryptflag = 0;
            cryptflag = 1;
            foreach (var x in this.PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, (x) => {
                text = x;
            }, (x) => {
                errorWWW = x;
            })) yield return x;
            if (reportProgress != null)
                reportProgress(1);
            ThreadUtil.runOnWorkerThread(() => 
            {
                    if (dataContainer.EnableVerboseDebugLog) Debug.Log("encText    : " + text);
                if (text != null)
                {
                    var t = Convert.FromBase64String(text);
                    LitJson.CalreTo.RC4Util.Cipher(ref t, shared_key);
                    text = Encoding.UTF8.GetString(t);
                }
                if (dataContainer.EnableVerboseDebugLog) Debug.Log("text      : " + text);
                if (error == null)
                    error = ErrorHandler;
                // As in every call here, a transport error goes to error on the main thread and
                // the debug log is saved. Only the branch without errorWWW reaches ParseResponse.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => 
                    {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    }
                    );
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                    this.ParseResponse<RemoveFavoriteUserResponse>("RemoveFavoriteUser", text, RemoveFavoriteUserResponse.Parse, (x) => 
                {
                    success(x);
                }
                   , error);
            }
            );
        }
        #endregion POST
    }
}

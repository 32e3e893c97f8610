/*
 * Wraps the card-upgrade and chat endpoints. Each public method builds a JSON argument object and
 * posts it to BaseUrl plus a fixed path through PostTextFromWww, re-yielding that call's items so
 * the caller can drive the request as a coroutine. It then handles the reply on a worker thread.
 * Most replies are Base64-decoded and passed through RC4Util.Cipher with shared_key, while
 * UpgradeCard inflates a zlib payload instead. A transport error is reported to the error callback
 * on the main thread and appended to dataContainer's debug log; otherwise the text, the endpoint
 * name, the response type's Parse function and the success callback go to ParseResponse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using LitJson;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LitJson.CalreTo;
using Ionic.Zlib;
using System.IO;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser {

        /// <summary>
        /// Requests upgrade information for one user card. Progress is reported as 0 before the
        /// request and 1 once PostTextFromWww has finished. Success and error callbacks are always
        /// invoked from the worker-thread stage, or from the main thread for transport errors,
        /// never directly from this coroutine's body.
        /// </summary>
        public IEnumerator GetUpgradeInfo(string userCardId, Action<GetUpgradeInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {

            // reportProgress is optional, so every progress call is guarded; PostTextFromWww also
            // receives it and may report values in between.
            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            // path is kept in a local because the error message built later repeats BaseUrl + path
            // for debug builds.
            string path = "/GetUpgradeInfo";
            dataContainer.addDebugLog("/GetUpgradeInfo");

            JsonData args = new JsonData();
            // The single argument is sent under the key user_card_id; the JSON object is also
            // echoed into the debug-build error message.
            args["user_card_id"] = userCardId;

            string encText = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
			// This endpoint passes 1 as cryptflag to PostTextFromWww, as do UpgradeCard and the
			// chat room create, update and delete calls; the chat room, list and send calls pass
			// 0.
			cryptflag = 1;
			// The two lambdas store PostTextFromWww's outputs in the captured locals encText and
			// errorWWW, which the worker-thread stage reads after this loop has drained every
			// yielded item.
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // Everything below, including decoding and parsing, runs off the main thread; only the
            // error callback is marshalled back with runOnMainThread.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    // Only whether shared_key is empty is logged, never its value, even with
                    // verbose logging on.
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                // A null encText leaves text null, and that null is still handed to ParseResponse
                // when no transport error was recorded.
                if (encText != null)
                {
                    // Convert.FromBase64String throws FormatException on malformed input; nothing
                    // here catches it, so it propagates inside the worker-thread action.
                    byte[] bin = Convert.FromBase64String(encText);
                    // Cipher takes bin by ref and rewrites it with shared_key before the bytes are
                    // read as UTF-8, so the same array is reused rather than copied here.
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                // A null error callback, which the shorter overloads always pass, is replaced by
                // the instance's ErrorHandler before either branch can use it.
                if (error == null)
                {
                    error = ErrorHandler;
                }

                // Decoding above still ran even when a transport error was captured; the error
                // branch ignores text and reports only errorWWW.
                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
                        Debug.Log("errorText : " + errorWWW.error);
                        // Always reports the TIMEOUT code whatever errorWWW contains. In a debug
                        // build, for a card id of 42 the message gains a line with the URL and
                        // {"user_card_id":"42"} followed by a line with errorWWW.error; release
                        // builds get DefaultErrorMessage alone.
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    // These log writes happen on the worker thread, so they may complete before or
                    // after the main-thread error callback runs; saveDebugLog persists them after
                    // the user id and encoded public key are appended.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                }
                else
                {
                    // The endpoint name, raw text, GetUpgradeInfoResponse.Parse and a wrapper
                    // around success are passed on; parsing and the choice between success and
                    // error are done by ParseResponse.
                    ParseResponse("GetUpgradeInfo", text, GetUpgradeInfoResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload: passes null for error, cancellation and progress, so failures fall
        /// back to ErrorHandler.
        /// </summary>
        public IEnumerator UpgradeCard(string userCardId, Action<UpgradeCardResponse> success)
        {
            return UpgradeCard(userCardId, success, null, null, null);
        }

        /// <summary>
        /// Same request flow as GetUpgradeInfo, but the reply is zlib-compressed rather than run
        /// through RC4Util.Cipher, and no encText or shared_key verbose log is written.
        /// </summary>
        public IEnumerator UpgradeCard(string userCardId, Action<UpgradeCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/UpgradeCard";
            dataContainer.addDebugLog("/UpgradeCard");

            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;

            string encText = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // The decoded JSON is produced on the worker thread; only the error callback is moved
            // back to the main thread.
            ThreadUtil.runOnWorkerThread(() => {
                string text = null;
                byte[] bin = null;
                if (encText != null)
                {
                    // The Base64 text decodes to zlib-compressed bytes, which become the input
                    // stream below.
                    bin = Convert.FromBase64String(encText);

                    // The compressed bytes are read from memoryStreamIn1; the inflated bytes are
                    // collected in memoryStreamOut1.
                    MemoryStream memoryStreamIn1 = new MemoryStream(bin);
					MemoryStream memoryStreamOut1 = new MemoryStream();
					// With CompressionMode.Decompress, bytes written to the ZlibStream are
					// inflated and written to memoryStreamOut1; the final true keeps that output
					// stream open if the zlib stream is closed.
					ZlibStream zipStream1 = new ZlibStream(memoryStreamOut1, CompressionMode.Decompress, true);
					// bin is reassigned to a fresh 512000-byte buffer; the compressed array stays
					// reachable only through memoryStreamIn1.
					bin = new byte[512000];

					// A single Read copies at most 512000 bytes of compressed input, and read is
					// the count actually copied, for example 1200 for a 1200-byte payload.
					var read = memoryStreamIn1.Read(bin, 0, bin.Length);
					// Only the first read bytes of the buffer are pushed through the inflater, so
					// the unused tail of the 512000-byte array is never fed in.
					zipStream1.Write(bin, 0, read);
					// Flush pushes any pending inflated output into memoryStreamOut1 before its
					// contents are taken.
					zipStream1.Flush();

					// ToArray returns all bytes inflated so far, decoded as UTF-8; with encText
					// null this block is skipped and text stays null.
					text = Encoding.UTF8.GetString(memoryStreamOut1.ToArray ());
				}
                // Dropping the reference lets the 512000-byte buffer be collected before parsing.
                bin = null;
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with UpgradeCardResponse.Parse; the same error-branch and
                    // ParseResponse handling as GetUpgradeInfo applies.
                    ParseResponse("UpgradeCard", text, UpgradeCardResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload forwarding all filter and paging arguments with null error,
        /// cancellation and progress.
        /// </summary>
        public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success)
        {
            return GetChatRoom(chatGetType, keyword, roomId, offset, limit, iconTalk, iconFriend, iconQuestion, iconRequest, success, null, null, null);
        }

        /// <summary>
        /// Fetches chat rooms filtered by get type, keyword, room id and the four icon flags, paged
        /// by offset and limit. The reply is Base64 and RC4Util-processed like GetUpgradeInfo.
        /// </summary>
        public IEnumerator GetChatRoom(int chatGetType, string keyword, string roomId, int offset, int limit, bool iconTalk, bool iconFriend, bool iconQuestion, bool iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/GetChatRoom";
            dataContainer.addDebugLog("/GetChatRoom");

            // Each argument becomes one JSON field under its snake_case key; the booleans are sent
            // as JSON booleans and a null keyword or roomId is still set on its key.
            JsonData args = new JsonData();
            args["chat_get_type"] = chatGetType;
            args["keyword"] = keyword;
            args["room_id"] = roomId;
            args["offset"] = offset;
            args["limit"] = limit;
            args["icon_talk"] = iconTalk;
            args["icon_friend"] = iconFriend;
            args["icon_question"] = iconQuestion;
            args["icon_request"] = iconRequest;

            string encText = null;
            ApiWwwError errorWWW = null;
            // cryptflag stays 0 for this endpoint; it is the only value PostTextFromWww gets here.
            int cryptflag = 0;
			// The request and every yielded item belong to the calling coroutine; encText and
			// errorWWW are only read after this loop ends.
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // Although the request is sent with cryptflag 0, the reply is still Base64-decoded and
            // passed through RC4Util.Cipher with shared_key.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with GetChatRoomResponse.Parse through ParseResponse.
                    ParseResponse("GetChatRoom", text, GetChatRoomResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload passing null for error, cancellation and progress.
        /// </summary>
        public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success)
        {
            return GetChatList(chatType, chatGetType, chatId, roomId, offset, limit, success, null, null, null);
        }

        /// <summary>
        /// Fetches chat entries for a room, selected by chat type and get type and anchored at
        /// chatId, with offset and limit paging. The decode and error flow matches GetChatRoom.
        /// </summary>
        public IEnumerator GetChatList(int chatType, int chatGetType, long chatId, string roomId, int offset, int limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/GetChatList";
            dataContainer.addDebugLog("/GetChatList");

            JsonData args = new JsonData();
            args["chat_type"] = chatType;
            args["chat_get_type"] = chatGetType;
            // chatId is a long and is stored in the JSON object as such, unlike the int arguments
            // around it.
            args["chat_id"] = chatId;
            args["room_id"] = roomId;
            args["offset"] = offset;
            args["limit"] = limit;

            string encText = null;
            ApiWwwError errorWWW = null;
            // cryptflag stays 0, as for GetChatRoom and SendChat.
            int cryptflag = 0;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // Worker-thread stage: log, Base64-decode, run RC4Util.Cipher with shared_key, then
            // either report errorWWW or parse.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with GetChatListResponse.Parse through ParseResponse.
                    ParseResponse("GetChatList", text, GetChatListResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload passing null for error, cancellation and progress.
        /// </summary>
        public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, int stampId, Action<SendChatResponse> success)
        {
            return SendChat(chatType, roomId, offset, limit, message, stampId, success, null, null, null);
        }

        /// <summary>
        /// Posts a chat message or stamp to a room; offset and limit are sent with it, and the
        /// reply is decoded like GetChatRoom.
        /// </summary>
        public IEnumerator SendChat(int chatType, string roomId, int offset, int limit, string message, int stampId, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/SendChat";
            dataContainer.addDebugLog("/SendChat");

            JsonData args = new JsonData();
            args["chat_type"] = chatType;
            args["room_id"] = roomId;
            args["offset"] = offset;
            args["limit"] = limit;
            // message and stampId are both always sent; this method does not check that either one
            // is empty or zero.
            args["message"] = message;
            args["stamp_id"] = stampId;

            string encText = null;
            ApiWwwError errorWWW = null;
            // cryptflag stays 0 for this endpoint as well.
            int cryptflag = 0;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // The reply follows the same Base64 and RC4Util.Cipher path with shared_key as the
            // other chat calls.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with SendChatResponse.Parse through ParseResponse.
                    ParseResponse("SendChat", text, SendChatResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload passing null for error, cancellation and progress.
        /// </summary>
        public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success)
        {
            return CreateChatRoom(name, info, type, success, null, null, null);
        }

        /// <summary>
        /// Creates a chat room from name, info and type. The request uses cryptflag 1, and the
        /// reply is Base64-decoded and run through RC4Util.Cipher.
        /// </summary>
        public IEnumerator CreateChatRoom(string name, string info, int type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/CreateChatRoom";
            dataContainer.addDebugLog("/CreateChatRoom");

            JsonData args = new JsonData();
            args["name"] = name;
            args["info"] = info;
            args["type"] = type;

            string encText = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
			// cryptflag is set to 1 here, matching the update and delete room calls.
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // Decoding, logging and error routing are the same as in GetUpgradeInfo.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with CreateChatRoomResponse.Parse through ParseResponse.
                    ParseResponse("CreateChatRoom", text, CreateChatRoomResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload passing null for error, cancellation and progress.
        /// </summary>
        public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success)
        {
            return UpdateChatRoom(roomId, name, info, type, success, null, null, null);
        }

        /// <summary>
        /// Updates the room identified by roomId with a new name, info and type; flow and decoding
        /// match CreateChatRoom.
        /// </summary>
        public IEnumerator UpdateChatRoom(string roomId, string name, string info, int type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/UpdateChatRoom";
            dataContainer.addDebugLog("/UpdateChatRoom");

            JsonData args = new JsonData();
            // room_id is sent alongside the same name, info and type fields that CreateChatRoom
            // uses.
            args["room_id"] = roomId;
            args["name"] = name;
            args["info"] = info;
            args["type"] = type;

            string encText = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
			// cryptflag 1, as for CreateChatRoom.
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // Worker-thread stage: Base64-decode, run RC4Util.Cipher with shared_key, then report
            // errorWWW or parse.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with UpdateChatRoomResponse.Parse through ParseResponse.
                    ParseResponse("UpdateChatRoom", text, UpdateChatRoomResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload passing null for error, cancellation and progress.
        /// </summary>
        public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success)
        {
            return DeleteChatRoom(roomId, success, null, null, null);
        }

        /// <summary>
        /// Deletes the room identified by roomId, using cryptflag 1 and the same reply decoding as
        /// CreateChatRoom.
        /// </summary>
        public IEnumerator DeleteChatRoom(string roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {

            if (reportProgress != null)
            {
                reportProgress(0f);
            }

            string path = "/DeleteChatRoom";
            dataContainer.addDebugLog("/DeleteChatRoom");

            JsonData args = new JsonData();
            args["room_id"] = roomId;

            string encText = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
			// cryptflag 1, as for the other room-changing calls.
			cryptflag = 1;
			foreach (object item in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x, x => errorWWW = x))
			{
				yield return item;
			}

            if (reportProgress != null)
            {
                reportProgress(1f);
            }

            // When errorWWW is set, the error callback receives TIMEOUT on the main thread and the
            // debug log is saved; otherwise the decoded text is parsed.
            ThreadUtil.runOnWorkerThread(() => {
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("encText    : " + encText);
                    Debug.Log("shared_key : " + (string.IsNullOrEmpty(shared_key) ? "(none)" : "(set)"));
                }
                string text = null;
                if (encText != null)
                {
                    byte[] bin = Convert.FromBase64String(encText);
                    RC4Util.Cipher(ref bin, shared_key);
                    text = Encoding.UTF8.GetString(bin);
                }
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                {
                    error = ErrorHandler;
                }

                if (errorWWW != null)
                {
                    ThreadUtil.runOnMainThread(() => {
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
                    // Parsed with DeleteChatRoomResponse.Parse through ParseResponse.
                    ParseResponse("DeleteChatRoom", text, DeleteChatRoomResponse.Parse, x => success(x), error);
                }
            });
        }

        /// <summary>
        /// Convenience overload that forwards the clan and room flags with null error, cancellation
        /// and progress arguments.
        /// </summary>
        public IEnumerator GetChatBalloon(bool clan, bool room, Action<GetChatBalloonResponse> success)
        {
            return GetChatBalloon(clan, room, success, null, null, null);
        }


    }
}

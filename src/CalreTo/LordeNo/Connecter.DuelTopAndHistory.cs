/*
 * Client-side calls to a set of server endpoints, each written as a coroutine that posts a JSON
 * argument object and hands the reply to callbacks. Every full overload follows one path: it
 * reports progress 0, builds the args, drains PostTextFromWww while re-yielding its items, and
 * reports progress 1. Then, on a worker thread, it turns the Base64 reply back into JSON text and
 * either sends a failure to the error handler on the main thread or passes the text to
 * ParseResponse with that endpoint's Parse method. Replies are decoded in one of two ways, fixed
 * per method: Base64 then zlib inflate, or Base64 then RC4Util.Cipher with shared_key. The short
 * overloads only forward with null error, cancel and progress arguments, and a null error handler
 * is later replaced by ErrorHandler.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using System.Net.Security;
using LitJson.CalreTo;
using Ionic.Zlib;

namespace CalreTo.LordeNo
{

	public partial class Connecter : ConnecterInterface, IResponseRaiser {

        /// <summary>
        /// 端末のトークンを元に各種情報を取得する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
		public System.Collections.IEnumerator CheckDeviceToken(
            
            string deviceId,
			Action<CheckDeviceTokenResponse> success,
			RpcoderErrorHandler error,
			Action throwIfCancelRequested,
			Action<float> reportProgress
			
		) {
			
			// This method sends the bounds 0 and 1 itself; any value in between can only come from
			// PostTextFromWww, which gets the same delegate.
			if (reportProgress != null) {
				reportProgress (0f);
			}
			
			// The path is appended to BaseUrl for the request and reused in the debug-build error
			// text, so both always name the same endpoint.
			const string path = "/CheckDeviceToken";
			// The endpoint is recorded in the debug log before any network work, so a saved log
			// shows which request was in flight.
			dataContainer.addDebugLog ("/CheckDeviceToken");
			LitJson.JsonData args = new LitJson.JsonData();
            // The JSON key is the field name sent on the wire, so it must stay fixed even if the
            // C# parameter is renamed.
            args["device_id"] = deviceId;

            // text and errorWWW are filled by the callbacks handed to PostTextFromWww while it is
            // enumerated and are read only after the loop ends. If neither callback fires, both
            // stay null and the else branch passes a null text to ParseResponse.
            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            // PostTextFromWww always receives 1 as cryptflag; the initial 0 is overwritten before
            // use.
            cryptflag = 1;

            // Each item is re-yielded so the Unity coroutine runner waits on it;
            // throwIfCancelRequested and reportProgress are only passed along here.
            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            // Progress 1 marks the end of the transfer loop and comes before the reply is decoded
            // or parsed.
            if (reportProgress != null) {
                reportProgress(1f);
            }

            // Decoding, logging and dispatch run in a closure given to
            // ThreadUtil.runOnWorkerThread that captures text, errorWWW, error, args and path. The
            // enumerator yields no result value, so the caller learns the outcome only through
            // success or error.
            ThreadUtil.runOnWorkerThread(() => {

                if (text != null)
                {
                    // This endpoint's reply is Base64 text wrapping zlib-compressed bytes. They
                    // are decoded here, fed into a decompressing ZlibStream, and the inflated
                    // bytes collect in output.
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    // The third argument true leaves output open after the zlib stream, so
                    // output.ToArray() below can still read the inflated bytes.
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    // bArr is replaced by a 512000-byte scratch buffer and filled by a single
                    // Read, so at most 512000 decoded bytes are written to the zlib stream.
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    // Flush pushes the pending inflated data into output before it is read and
                    // decoded as UTF-8 JSON text.
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }
                                
                // On the zlib path, verbose logging shows only the inflated text, never the Base64
                // wire form.
                if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				// Assigning to the captured error parameter makes ErrorHandler the handler for
				// both the failure branch and ParseResponse when the caller passed null.
				if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					// Only the error callback goes through runOnMainThread, and every transport
					// failure gets the TIMEOUT code with null as the third argument. The message
					// is DefaultErrorMessage alone in a release build; in a debug build it gains
					// the URL, the args JSON and the raw error text.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    // The debug-log writes stay on the worker thread. They record the error,
                    // dataContainer.UserID and the encoded public key, then saveDebugLog is
                    // called, so each failed call leaves a trace.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // success is wrapped in a lambda, so the delegate is dereferenced only if
                    // ParseResponse invokes it. The string names the endpoint for ParseResponse,
                    // and CheckDeviceTokenResponse.Parse turns the text into the typed response.
                    ParseResponse<CheckDeviceTokenResponse> (
						   "CheckDeviceToken",
                            text,
						CheckDeviceTokenResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
		}//CheckDeviceToken

        /// <summary>
        /// メッセージを全て削除する。
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DeleteMessageAll(
            string userId,
            Action<DeleteMessageAllResponse> success
        ) {

            // Passes null for error, cancellation and progress, so failures fall back to
            // ErrorHandler and this method reports no progress.
            return DeleteMessageAll(userId, success, null, null, null);
        }

        /// <summary>
        /// The request flow is the same as in CheckDeviceToken. It differs only in sending user_id
        /// and in decrypting the reply with RC4 instead of inflating it.
        /// </summary>
        public System.Collections.IEnumerator DeleteMessageAll(
            string userId,
            Action<DeleteMessageAllResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/DeleteMessageAll";
            dataContainer.addDebugLog ("/DeleteMessageAll");
            LitJson.JsonData args = new LitJson.JsonData();
            // userId goes out under user_id exactly as given, with no check here.
            args["user_id"] = userId;
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            // The transfer loop is the same as in CheckDeviceToken, with text and errorWWW set
            // through the callbacks.
            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {

				// On the RC4 path the raw Base64 reply is logged before decryption, and the
				// decrypted text is logged again below.
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
                }

				if (text != null) {

					// RC4Util.Cipher changes bArr in place through ref with shared_key. The key
					// must match the one used to encrypt the reply, or the UTF-8 bytes read next
					// are not the expected JSON.
					var bArr = Convert.FromBase64String (text);
					LitJson.CalreTo.RC4Util.Cipher (ref bArr, shared_key);
					text = Encoding.UTF8.GetString(bArr);

				}
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                // A null error is replaced only after decryption, but before both the failure and
                // the parse branches use it.
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					// Transport failures are handled as in CheckDeviceToken: the error callback
					// goes to the main thread with TIMEOUT, and the debug log is written and saved
					// on the worker thread.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The decrypted text goes to ParseResponse with
                    // DeleteMessageAllResponse.Parse, and success is invoked only through the
                    // wrapping lambda.
                    ParseResponse<DeleteMessageAllResponse> (
						   "DeleteMessageAll",
                            text,
						DeleteMessageAllResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//DeleteMessageAll

        /// <summary>
        /// メッセージのステータスを設定
        /// </summary>
        /// <param name="messageId">メッセージID</param>
        /// <param name="statusId">ステータスID</param>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator SetMessageStatus(
            string messageId,
            string statusId,
            Action<SetMessageStatusResponse> success
        ) {

            // Forwards with null error, cancellation and progress, like the other short overloads.
            return SetMessageStatus(messageId, statusId, success, null, null, null);
        }

        /// <summary>
        /// In this overload cancellation and progress default to null, but error has no default and
        /// must be passed, even if it is null.
        /// </summary>
        public System.Collections.IEnumerator SetMessageStatus(
            string messageId,
            string statusId,
            Action<SetMessageStatusResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested = null,
            Action<float> reportProgress = null
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/SetMessageStatus";
            dataContainer.addDebugLog ("/SetMessageStatus");
            LitJson.JsonData args = new LitJson.JsonData();
            // Both ids travel as strings under message_id and status_id; neither value is checked
            // before sending.
            args["message_id"] = messageId;
			args["status_id"] = statusId;
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            // The endpoint is posted with cryptflag 1 and the same callback pair as the other
            // calls.
            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + text);
                }

				// The decode is the same as in DeleteMessageAll: Base64 to bytes, RC4 in place
				// with shared_key, then UTF-8.
				if (text != null) {

					var bArr = Convert.FromBase64String (text);
					LitJson.CalreTo.RC4Util.Cipher (ref bArr, shared_key);
					text = Encoding.UTF8.GetString(bArr);

				}
                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					// A failure is sent to the error callback on the main thread with TIMEOUT, so
					// callers cannot tell transport failure kinds apart by code.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The parse uses SetMessageStatusResponse.Parse; a null text from a silent
                    // transfer reaches it unchanged.
                    ParseResponse<SetMessageStatusResponse> (
						   "SetMessageStatus",
                            text,
						SetMessageStatusResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//SetMessageStatus

        /// <summary>
        /// 総合ランキングを取得
        /// </summary>
        /// <param name="tab">Tab</param>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator GetTotalStatusRanking(
            int tab,
            Action<GetTotalStatusRankingResponse> success
        ) {

            // Forwards with null error, cancellation and progress, so a null error ends up as
            // ErrorHandler.
            return GetTotalStatusRanking(tab, success, null, null, null);
        }

        public System.Collections.IEnumerator GetTotalStatusRanking(
            int tab,
            Action<GetTotalStatusRankingResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested,
            Action<float> reportProgress
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/GetTotalStatusRanking";
            dataContainer.addDebugLog ("/GetTotalStatusRanking");
			LitJson.JsonData args = new LitJson.JsonData();
			// tab is stored as an int, so it is serialized as a JSON number rather than a string.
			args["tab"] = tab;

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {


                // Ranking replies take the zlib path, with the same single read of at most 512000
                // decoded bytes as CheckDeviceToken.
                if (text != null)
                {
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					// The debug-build message includes args.ToJson(), so the tab value sent
					// appears in the error text.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The inflated text is handed to ParseResponse with
                    // GetTotalStatusRankingResponse.Parse.
                    ParseResponse<GetTotalStatusRankingResponse> (
						   "GetTotalStatusRanking",
                            text,
						GetTotalStatusRankingResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//GetTotalStatusRanking

        /// <summary>
        /// 対戦トップ情報を取得
        /// </summary>
        /// <param name="fromMainmenu">0:起動時、1:メインメニュー遷移時</param>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DuelGetTop(
            int fromMainmenu,
            Action<DuelGetTopResponse> success
        ) {

            // Forwards fromMainmenu unchanged and passes null for error, cancellation and
            // progress.
            return DuelGetTop(fromMainmenu, success, null, null, null);
        }

        public System.Collections.IEnumerator DuelGetTop(
            int fromMainmenu,
            Action<DuelGetTopResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested = null,
            Action<float> reportProgress = null
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/DuelGetTop";
            dataContainer.addDebugLog ("/DuelGetTop");
            LitJson.JsonData args = new LitJson.JsonData();
            // fromMainmenu is sent as a JSON number under from_mainmenu.
            args["from_mainmenu"] = fromMainmenu;
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {


                // The top-screen reply is inflated from Base64 zlib data, in the same way as
                // CheckDeviceToken.
                if (text != null)
                {
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					// Failures reach the error callback on the main thread; the error text logged
					// there is the same one written to the debug log below.
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // DuelGetTopResponse.Parse gets the inflated text; success runs only if
                    // ParseResponse calls the wrapping lambda.
                    ParseResponse<DuelGetTopResponse> (
						   "DuelGetTop",
                            text,
						DuelGetTopResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//DuelGetTop

        /// <summary>
        /// 対戦相手を変更する。
        /// </summary>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DuelChangeEnemy(
            Action<DuelChangeEnemyResponse> success
        ) {

            // Forwards with null error, cancellation and progress, so the error callback falls
            // back to ErrorHandler.
            return DuelChangeEnemy(success, null, null, null);
        }

        public System.Collections.IEnumerator DuelChangeEnemy(
            Action<DuelChangeEnemyResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested = null,
            Action<float> reportProgress = null
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/DuelChangeEnemy";
            dataContainer.addDebugLog ("/DuelChangeEnemy");
            // No fields are set, so args stays an empty JsonData. It is still passed to
            // PostTextFromWww and appears in the debug-build error text.
            LitJson.JsonData args = new LitJson.JsonData();
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {


                // The reply is decoded on the zlib path, with one Read of up to 512000 bytes into
                // the inflater.
                if (text != null)
                {
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The inflated text is parsed with DuelChangeEnemyResponse.Parse.
                    ParseResponse<DuelChangeEnemyResponse> (
						   "DuelChangeEnemy",
                            text,
						DuelChangeEnemyResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//DuelChangeEnemy

        /// <summary>
        /// 対戦報酬および連勝ボーナス受け取り
        /// </summary>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DuelReceiveKeepReward(
            Action<DuelReceiveKeepRewardResponse> success
        ) {

            // Forwards with null error, cancellation and progress.
            return DuelReceiveKeepReward(success, null, null, null);
        }

        public System.Collections.IEnumerator DuelReceiveKeepReward(
            Action<DuelReceiveKeepRewardResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested = null,
            Action<float> reportProgress = null
            
        ) {

            if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/DuelReceiveKeepReward";
            dataContainer.addDebugLog ("/DuelReceiveKeepReward");
            // This request has no arguments, so an empty args object is posted.
            LitJson.JsonData args = new LitJson.JsonData();
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {


                // The reward reply is decoded with Base64 and zlib inflate, not RC4.
                if (text != null)
                {
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The parse uses DuelReceiveKeepRewardResponse.Parse, and it runs only when
                    // errorWWW is null.
                    ParseResponse<DuelReceiveKeepRewardResponse> (
						   "DuelReceiveKeepReward",
                            text,
						DuelReceiveKeepRewardResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//DuelReceiveKeepReward

        /// <summary>
        /// 対戦履歴が取得できます
        /// </summary>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DuelGetHistory(
            Action<DuelGetHistoryResponse> success
        ) {

            // Forwards with null error, cancellation and progress, so this method sends no
            // progress callbacks.
            return DuelGetHistory(success, null, null, null);
        }

        public System.Collections.IEnumerator DuelGetHistory(
            Action<DuelGetHistoryResponse> success,
            RpcoderErrorHandler error,
            Action throwIfCancelRequested = null,
            Action<float> reportProgress = null
            
        ) {

			// The progress bounds are the same as in the other calls: 0 before the post and 1
			// after the transfer loop.
			if (reportProgress != null) {
                reportProgress(0f);
            }
            
            const string path = "/DuelGetHistory";
            dataContainer.addDebugLog ("/DuelGetHistory");
            // This request also posts no fields, only an empty args object.
            LitJson.JsonData args = new LitJson.JsonData();
			

            string text = null;
			ApiWwwError errorWWW = null;

            var cryptflag = 0;

            cryptflag = 1;

            foreach (var w in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) {
				
				yield return w;
			}

            if (reportProgress != null) {
                reportProgress(1f);
            }

            ThreadUtil.runOnWorkerThread(() => {


                // History replies take the zlib path, so the 512000-byte single read limits how
                // much compressed data is inflated.
                if (text != null)
                {
                    var bArr = Convert.FromBase64String(text);
                    var input = new MemoryStream(bArr);
                    var output = new MemoryStream();
                    var zlib = new ZlibStream(output, CompressionMode.Decompress, true);
                    bArr = new byte[512000];
                    int read = input.Read(bArr, 0, bArr.Length);
                    zlib.Write(bArr, 0, read);
                    zlib.Flush();
                    text = Encoding.UTF8.GetString(output.ToArray());
                }

                if (dataContainer.EnableVerboseDebugLog)
                {
                    Debug.Log("text      : " + text);
                }
                if (error == null) {
					error = ErrorHandler;
				}
				
				//通信失敗
				if(errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log ("errorText : " + errorWWW.error);
						//必要な場合はこの後に解析を挟んでどれかのエラー
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);				
					});
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog ();
				}else{
                    // The inflated history text is parsed with DuelGetHistoryResponse.Parse.
                    ParseResponse<DuelGetHistoryResponse> (
						   "DuelGetHistory",
                            text,
						DuelGetHistoryResponse.Parse,
						x => success(x),
						error
					);
				}
				
			
			});
			
        }//DuelGetHistory

        /// <summary>
        /// 対戦イベント画面用履歴を取得
        /// </summary>
        /// <param name="success">Success.</param>
        public System.Collections.IEnumerator DuelGetEventHistory(
            Action<DuelGetEventHistoryResponse> success
        ) {
			
			// Forwards to the full overload with null error, cancellation and progress, like every
			// other short overload here.
			return DuelGetEventHistory (success, null, null, null);
		}

	}//Connecter
}//namespace

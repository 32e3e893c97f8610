/*
 * Sends battle, quest-clear and support-buff requests to the server, with one coroutine per
 * endpoint, all built the same way. Each method fills a JsonData with its arguments and yields
 * every step of PostTextFromWww on BaseUrl plus the endpoint path. Two callbacks collect the reply
 * text or an ApiWwwError. A worker-thread delegate then decodes the Base64 body, either inflating
 * it with zlib or deciphering it with RC4 and shared_key depending on the endpoint. It then either
 * reports the failure through the error handler on the main thread or hands the text to
 * ParseResponse with the response type's Parse method. Short overloads pass null for the error
 * handler, cancel check and progress reporter.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using CalreTo.LordeNo;
using Ionic.Zlib;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
    public partial class Connecter : ConnecterInterface, IResponseRaiser {

        //---------------------------------------------------
        //LordeNo固有Client-Server通信処理
        //---------------------------------------------------


		/**
		 * クエストを開始します
		 * @link	/api/StartArenaQuest
		 * cryptflag 1
		 * @param   action       行動ID 1:再戦 2:次へ 3:上へ
		 * @param   element_id   行動時選択ID
		 * @param   deck
		 * @param   support_id   ブースト選択ユーザーのuser_id
		 * @param   boost_mode   ブースト種別
		 */
        public IEnumerator StartArenaQuest(int action, long elementId, int deck, string supportId, int boostMode, Action<StartArenaQuestResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            // The same reporter is also handed to PostTextFromWww, so the request itself can
            // report further values between this 0 and the 1 after the loop.
            if (reportProgress != null)
				reportProgress(0.0f);
			// ディレクトリ(URL) ファイル名が格納される変数
			string path = "/StartArenaQuest";
			// ログ追加
			dataContainer.addDebugLog(path);

            // Each key is the server-side field name and is sent with its value unchanged; the
            // client checks none of them, so for example action 4 or a null supportId reaches the
            // server as given.
            JsonData args = new JsonData();
			args["action"] = action;
			args["element_id"] = elementId;
			args["deck"] = deck;
			args["support_id"] = supportId;
			args["boost_mode"] = boostMode;
			

            // text and errorWWW start as null and are filled during the request through the two
            // callbacks below, so they are read only after the loop has finished yielding.
            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            // The initial 0 is always overwritten, so this method passes 1 to PostTextFromWww on
            // every call.
            cryptflag = 1;
            // Re-yielding each step lets the caller's coroutine runner drive the request;
            // cancellation is left to throwIfCancelRequested inside PostTextFromWww, and nothing
            // below runs until the steps are exhausted.
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            // The coroutine ends right after scheduling this delegate, so success or error fires
            // after the enumerator has finished; callers must wait for a callback rather than for
            // the coroutine.
            ThreadUtil.runOnWorkerThread(delegate {
                byte[] data = null;
                // When no body arrived there is nothing to decode, and text stays null for the
                // checks below.
                if (text != null) {
                    // This endpoint's reply is Base64 of zlib-compressed UTF-8: Base64 is undone
                    // first, then the compressed bytes are inflated into uncompStr.
                    data = System.Convert.FromBase64String(text);
                    MemoryStream _compfs = new MemoryStream(data);
                    MemoryStream uncompStr = new MemoryStream();
                    // In decompress mode, bytes written to the ZlibStream come out inflated in
                    // uncompStr; leaveOpen true keeps the zlib stream from closing uncompStr.
                    ZlibStream decompressionStream = new ZlibStream(uncompStr, CompressionMode.Decompress, true);
                    // The input is copied with one Read into a 512000-byte buffer, so count is the
                    // number of compressed bytes taken, at most 512000; for a 3000-byte payload
                    // count is 3000.
                    data = new byte[512000];
                    int count = _compfs.Read(data, 0, data.Length);

                    decompressionStream.Write(data, 0, count);
                    // Flush pushes inflated bytes still held inside the zlib stream into uncompStr
                    // before ToArray reads it.
                    decompressionStream.Flush();

                    text = Encoding.UTF8.GetString(uncompStr.ToArray());
                }
                // Releases the buffer reference before logging and parsing; data is not used
                // again.
                data = null;

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                // A null handler, as passed by the short overloads, is replaced by ErrorHandler;
                // the assignment changes the captured parameter, so the main-thread delegate below
                // calls the replacement.
                if (error == null)
                    error = ErrorHandler;

				// A transport error takes priority over any body: the handler is called on the
				// main thread with TIMEOUT for every kind of ApiWwwError, and only debug builds
				// append the URL, the JSON arguments and the raw error text to
				// DefaultErrorMessage.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					// These writes happen on the worker thread, possibly before the main-thread
					// handler runs, and saveDebugLog stores the endpoint path, error, user ID and
					// encoded public key logged for this call.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// ParseResponse gets the endpoint name and StartArenaQuestResponse.Parse to
					// build the typed result; success is invoked directly inside the lambda, so it
					// must not be null.
					ParseResponse("StartArenaQuest", text, StartArenaQuestResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

		/**
		 * クエストを終了します
		 * @link	/api/ClearGvgQuest
		 * cryptflag 1
		 * @param   clear_time            経過時間
		 * @param   num_killed_goblin     ゴブリン倒した数
		 * @param   num_killed_skeleton   スケルトン倒した数
		 * @param   num_killed_armor      アーマー倒した数
		 * @param   num_killed_by_kill    ゴブリンキラー倒した数
		 * @param   num_skill_chain_max   スキルチェイン最大
		 * @param   hp_total              消費したHPの合計
		 */
		public IEnumerator ClearGvgQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int hpTotal, Action<ClearGvgQuestResponse> success) {
			// Passes null for the error handler, cancel check and progress reporter, so failures
			// go to ErrorHandler and no progress is reported.
			return ClearGvgQuest(clearTime, numKilledGoblin, numKilledSkeleton, numKilledArmor, numKilledByKill, numSkillChainMax, hpTotal, success, null, null, null);
		}

		public IEnumerator ClearGvgQuest(int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int hpTotal, Action<ClearGvgQuestResponse> success,
			RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null)
				reportProgress(0.0f);
			// ディレクトリ(URL) ファイル名が格納される変数
			string path = "/ClearGvgQuest";
			// ログ追加
			dataContainer.addDebugLog(path);

			// The seven counters are sent under their server field names exactly as given;
			// renaming a key has to match the server, since nothing here maps names.
			JsonData args = new JsonData();
			args["clear_time"] = clearTime;
			args["num_killed_goblin"] = numKilledGoblin;
			args["num_killed_skeleton"] = numKilledSkeleton;
			args["num_killed_armor"] = numKilledArmor;
			args["num_killed_by_kill"] = numKilledByKill;
			args["num_skill_chain_max"] = numSkillChainMax;
			args["hp_total"] = hpTotal;
			

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
				text = x;
			}, x => {
				errorWWW = x;
			})) {
				yield return step;
			}

			if (reportProgress != null)
				reportProgress(1.0f);

			// Uses the same Base64-then-zlib decoding as StartArenaQuest, so a change to the reply
			// format must be made in both.
			ThreadUtil.runOnWorkerThread(delegate {
				byte[] data = null;
				if (text != null) {
					data = System.Convert.FromBase64String(text);
					MemoryStream _compfs = new MemoryStream(data);
					MemoryStream uncompStr = new MemoryStream();
					ZlibStream decompressionStream = new ZlibStream(uncompStr, CompressionMode.Decompress, true);
					// 512000 bytes caps what the single Read below copies from the decoded
					// payload.
					data = new byte[512000];
					int count = _compfs.Read(data, 0, data.Length);

					decompressionStream.Write(data, 0, count);
					decompressionStream.Flush();

					text = Encoding.UTF8.GetString(uncompStr.ToArray());
				}
				data = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}

				if (error == null)
					error = ErrorHandler;

				// On a transport failure ParseResponse is skipped entirely, because the else
				// branch holds the only call to it.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// The name "ClearGvgQuest" and ClearGvgQuestResponse.Parse must stay paired
					// with the endpoint path above.
					ParseResponse("ClearGvgQuest", text, ClearGvgQuestResponse.Parse, x => {
						success(x);
					}, error);
				}
			});
		}

        /**
         * クエストを終了します
         * @link	/api/ClearGvgQuestEx
         * cryptflag 1
         * @param   clear_time            経過時間
         * @param   hp_total              消費したHPの合計
         * @param   damage                与ダメージ
         */
        public IEnumerator ClearGvgQuestEx(int clearTime, int hpTotal, int damage, Action<ClearGvgQuestExResponse> success) {
            // Error handling falls back to ErrorHandler, and no cancel check or progress reporting
            // takes place.
            return ClearGvgQuestEx(clearTime, hpTotal, damage, success, null, null, null);
        }

        public IEnumerator ClearGvgQuestEx(int clearTime, int hpTotal, int damage, Action<ClearGvgQuestExResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            if (reportProgress != null)
                reportProgress(0.0f);
            // ディレクトリ(URL) ファイル名が格納される変数
            string path = "/ClearGvgQuestEx";
            // ログ追加
            dataContainer.addDebugLog(path);

            JsonData args = new JsonData();
            args["clear_time"] = clearTime;
            args["hp_total"] = hpTotal;
            // damage is an int like the other two fields, so totals above int.MaxValue
            // (2147483647) cannot be passed through this call.
            args["damage"] = damage;
            

            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            cryptflag = 1;
            // The callbacks write text and errorWWW during the request; only after the last step
            // do the checks below read them.
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(delegate {
                byte[] data = null;
                if (text != null) {
                    data = System.Convert.FromBase64String(text);
                    MemoryStream _compfs = new MemoryStream(data);
                    MemoryStream uncompStr = new MemoryStream();
                    ZlibStream decompressionStream = new ZlibStream(uncompStr, CompressionMode.Decompress, true);
                    // The compressed payload is read in one call of up to 512000 bytes before
                    // being fed to the zlib stream.
                    data = new byte[512000];
                    int count = _compfs.Read(data, 0, data.Length);

                    decompressionStream.Write(data, 0, count);
                    decompressionStream.Flush();

                    text = Encoding.UTF8.GetString(uncompStr.ToArray());
                }
                data = null;

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = ErrorHandler;

                // Debug builds add BaseUrl + "/ClearGvgQuestEx", the args JSON and the raw error
                // to the message; release builds show DefaultErrorMessage alone.
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(delegate {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                } else {
                    // Runs only when errorWWW is null, with any received text already inflated to
                    // UTF-8.
                    ParseResponse("ClearGvgQuestEx", text, ClearGvgQuestExResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

        /**
         * 支援バフの抽選を行います
         * @link	/api/CheerForGvg
         * cryptflag 1
         */
        public IEnumerator CheerForGvg(Action<CheerForGvgResponse> success) {
            // Needs no arguments, so only success is supplied and the rest default to null.
            return CheerForGvg(success, null, null, null);
        }

        public IEnumerator CheerForGvg(Action<CheerForGvgResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            if (reportProgress != null)
				reportProgress(0f);
            // ディレクトリ(URL) ファイル名が格納される変数
            string path = "/CheerForGvg";
            // ログ追加
            dataContainer.addDebugLog(path);

            // Nothing is added, yet this empty JsonData is still posted and still printed in
            // debug-build error messages.
            JsonData args = new JsonData();
            

            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            cryptflag = 1;
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            // Unlike the quest-clear endpoints, this reply is not compressed; it is Base64 of
            // RC4-enciphered UTF-8 and is deciphered with shared_key.
            ThreadUtil.runOnWorkerThread(delegate {
                // encText is the raw Base64 body, logged before it is deciphered.
                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("encText    : " + text);
                }

                if (text != null) {
                    byte[] data = System.Convert.FromBase64String(text);
                    // data is passed by ref and holds the deciphered bytes afterwards; with a key
                    // that does not match the server's, RC4 yields garbled bytes rather than an
                    // exception here.
                    RC4Util.Cipher(ref data, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = ErrorHandler;

                // Error reporting matches the other endpoints: a TIMEOUT code and a main-thread
                // callback, after which the debug log is saved from this worker thread.
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(delegate {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                } else {
                    // Receives the deciphered UTF-8 text; if no body arrived and no error was set,
                    // text is still null here.
                    ParseResponse("CheerForGvg", text, CheerForGvgResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

        /**
         * 支援バフの抽選を行います（複数）
         * @link	/api/CheerForGvgMulti
         * cryptflag 1
         * @param   count    抽選回数
         */
        public IEnumerator CheerForGvgMulti(int count, Action<CheerForGvgMultiResponse> success) {
            // Passes null for the error handler, cancel check and progress reporter.
            return CheerForGvgMulti(count, success, null, null, null);
        }

        public IEnumerator CheerForGvgMulti(int count, Action<CheerForGvgMultiResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            if (reportProgress != null)
                reportProgress(0.0f);
            // ディレクトリ(URL) ファイル名が格納される変数
            string path = "/CheerForGvgMulti";
            // ログ追加
            dataContainer.addDebugLog(path);

            JsonData args = new JsonData();
            // count goes to the server as given; a value of 0 or below is not rejected on the
            // client.
            args["count"] = count;
            

            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            cryptflag = 1;
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(delegate {
                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("encText    : " + text);
                }

                // Same Base64-then-RC4 path as CheerForGvg, deciphered in place with shared_key.
                if (text != null) {
                    byte[] data = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref data, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = ErrorHandler;

                // Any ApiWwwError is reported as TIMEOUT regardless of its cause, so callers can't
                // tell kinds of failure apart from the code.
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(delegate {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                } else {
                    // Passes the deciphered text and CheerForGvgMultiResponse.Parse to
                    // ParseResponse.
                    ParseResponse("CheerForGvgMulti", text, CheerForGvgMultiResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

		/**
		 * 支援しろメール送信
		 * @link	/api/AnswerForGvgSupport
		 * cryptflag 1
		 * @param   chat_id   メッセージID
		 */
		public IEnumerator AnswerForGvgSupport(long chatId, Action<AnswerForGvgSupportResponse> success) {
			// Sends chatId with the error handler and the two optional delegates all null.
			return AnswerForGvgSupport(chatId, success, null, null, null);
		}

		/// <summary>
		/// Here the cancel check and progress reporter default to null, so a caller may stop after
		/// the error argument; several neighbouring full overloads require them.
		/// </summary>
		public IEnumerator AnswerForGvgSupport(long chatId, Action<AnswerForGvgSupportResponse> success,
			RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
			if (reportProgress != null)
				reportProgress(0.0f);
			// ディレクトリ(URL) ファイル名が格納される変数
			string path = "/AnswerForGvgSupport";
			// ログ追加
			dataContainer.addDebugLog(path);

			JsonData args = new JsonData();
			// chatId is a long and is sent unchanged under chat_id.
			args["chat_id"] = chatId;
			

			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
			cryptflag = 1;
			foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
				text = x;
			}, x => {
				errorWWW = x;
			})) {
				yield return step;
			}

			if (reportProgress != null)
				reportProgress(1.0f);

			ThreadUtil.runOnWorkerThread(delegate {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
				}

				// Decoding is RC4 over Base64, so shared_key must be the key the server enciphered
				// this reply with.
				if (text != null) {
					byte[] data = System.Convert.FromBase64String(text);
					RC4Util.Cipher(ref data, shared_key);
					text = System.Text.Encoding.UTF8.GetString(data);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}

				if (error == null)
					error = ErrorHandler;

				// After the handler is queued, the failure is logged and the user ID and encoded
				// public key are saved to the debug log.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// Success only follows a reply with no ApiWwwError.
					ParseResponse("AnswerForGvgSupport", text, AnswerForGvgSupportResponse.Parse, x => {
						success(x);
					}, error);
				}
			});
		}

        /**
         * 支援バフを取得
         * @link	/api/GetGvgSupportAnswer
         * cryptflag 1
         * @param   chat_id           メッセージID
         * @param   last_check_date   最終確認日
         */
        public IEnumerator GetGvgSupportAnswer(long chatId, string lastCheckDate, Action<GetGvgSupportAnswerResponse> success) {
            // Forwards chatId and lastCheckDate, leaving error handling to ErrorHandler.
            return GetGvgSupportAnswer(chatId, lastCheckDate, success, null, null, null);
        }

        public IEnumerator GetGvgSupportAnswer(long chatId, string lastCheckDate, Action<GetGvgSupportAnswerResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            if (reportProgress != null)
                reportProgress(0f);
            // ディレクトリ(URL) ファイル名が格納される変数
            string path = "/GetGvgSupportAnswer";
            // ログ追加
            dataContainer.addDebugLog(path);

            JsonData args = new JsonData();
            args["chat_id"] = chatId;
            // lastCheckDate is sent as the string given, with no parsing or format check here.
            args["last_check_date"] = lastCheckDate;
            

            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            cryptflag = 1;
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(delegate {
                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("encText    : " + text);
                }

                // The RC4 step overwrites data in place before it is read as UTF-8 text.
                if (text != null) {
                    byte[] data = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref data, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = ErrorHandler;

                // The TIMEOUT callback is queued to the main thread, while the debug log lines
                // below are written straight away on this worker.
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(delegate {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                } else {
                    ParseResponse("GetGvgSupportAnswer", text, GetGvgSupportAnswerResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

        /**
         * 今日のスケジュールを返します
         * @link	/api/GetGvgTodaySchedule
         * cryptflag 1
         */
        public IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success) {
            // Calls the full overload with only success set.
            return GetGvgTodaySchedule(success, null, null, null);
        }

        public IEnumerator GetGvgTodaySchedule(Action<GetGvgTodayScheduleResponse> success,
            RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
            if (reportProgress != null)
                reportProgress(0.0f);
            // ディレクトリ(URL) ファイル名が格納される変数
            string path = "/GetGvgTodaySchedule";
            // ログ追加
            dataContainer.addDebugLog(path);

            // Left empty because the endpoint takes no parameters, but args is still needed for
            // the post and the debug message.
            JsonData args = new JsonData();
            

            string text = null;
            ApiWwwError errorWWW = null;
            int cryptflag = 0;
            cryptflag = 1;
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => {
                text = x;
            }, x => {
                errorWWW = x;
            })) {
                yield return step;
            }

            if (reportProgress != null)
                reportProgress(1.0f);

            ThreadUtil.runOnWorkerThread(delegate {
                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("encText    : " + text);
                }

                // Base64 is undone before RC4; an invalid Base64 body makes FromBase64String throw
                // a FormatException inside this worker delegate.
                if (text != null) {
                    byte[] data = System.Convert.FromBase64String(text);
                    RC4Util.Cipher(ref data, shared_key);
                    text = System.Text.Encoding.UTF8.GetString(data);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log("text      : " + text);
                }

                if (error == null)
                    error = ErrorHandler;

                // For each finished request, exactly one of the error branch and the ParseResponse
                // branch runs.
                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread(delegate {
                        Debug.Log("errorText : " + errorWWW.error);
                        error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), null, errorWWW);
                    });
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
                    dataContainer.saveDebugLog();
                } else {
                    ParseResponse("GetGvgTodaySchedule", text, GetGvgTodayScheduleResponse.Parse, x => {
                        success(x);
                    }, error);
                }
            });
        }

        /// <summary>
        /// Forwards to the five-argument SetGvgDeck, passing null for the error handler, cancel
        /// check and progress reporter.
        /// </summary>
        public IEnumerator SetGvgDeck(int deckId, Action<SetGvgDeckResponse> success) {
            return SetGvgDeck(deckId, success, null, null, null);
        }
    }
}

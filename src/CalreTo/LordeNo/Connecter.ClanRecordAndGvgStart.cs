/*
 * Client-side request methods for clan and GvG server endpoints, each running as a Unity coroutine
 * that posts JSON arguments to BaseUrl plus an endpoint path. Each full overload reports progress
 * 0 and then 1, and drives PostTextFromWww step by step so the caller's coroutine waits on the
 * network. The callbacks capture either response text or an ApiWwwError, and the rest of the work
 * is handed to a worker thread. There the body is restored: base64-decoded and passed through
 * RC4Util.Cipher with shared_key for most endpoints, or zlib-inflated for GetGvgTopEx and
 * StartGvgQuest. It is then handed to ParseResponse, unless a transport error occurred, in which
 * case the error handler runs on the main thread and dataContainer's debug log is written and
 * saved. Short overloads forward with null error, cancel and progress arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using LitJson;
using System.Security.Cryptography;
using AES = System.Security.Cryptography.RijndaelManaged;
using System.IO;
using UnityEngine;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
        /// <summary>
        /// Posts clan_id and answer to /AnswerScout, then decodes the response on a worker thread
        /// and passes it to ParseResponse with AnswerScoutResponse.Parse. Unlike the other
        /// endpoints here, only the full overload with error, cancel and progress arguments
        /// appears. The enumerator does nothing until a coroutine runner iterates it.
        /// </summary>
        public IEnumerator AnswerScout(String clanId, int answer, Action<AnswerScoutResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			// Progress is reported as 0 before any network work, so a progress bar starts from
			// empty even if the request fails immediately.
			if (reportProgress != null) {
				reportProgress(0);
			}

			// The same path string is appended to BaseUrl for the request and repeated in the
			// debug-build error message, so both always name the same endpoint.
			String path = "/AnswerScout";
			dataContainer.addDebugLog("/AnswerScout");

            // The keys are the field names the server receives; clanId "abc" with answer 1 gives
            // the JSON object {"clan_id":"abc","answer":1}.
            JsonData args = new JsonData();
            args["clan_id"] = clanId;
            args["answer"] = answer;
            
            // Only one of these is expected to be set by the callbacks below: text on success,
            // errorWWW on failure. Both start null so the later checks can tell which path ran.
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			// Every request in this file posts with cryptflag 1, and in this method the response
			// body is then treated as base64 text that must go through RC4Util.Cipher.
			cryptflag = 1;

            // Each step yielded by PostTextFromWww is passed straight up, so the outer coroutine
            // suspends exactly as the request does. The text and errorWWW lambdas run before this
            // loop ends, which is why the locals are read only after it.
            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			// Progress 1 is reported once the request loop finishes, whether it produced text or
			// an error; it does not wait for decoding or parsing.
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            // Decoding and parsing run on a worker thread; the coroutine ends right after
            // scheduling this, so success or error may fire after the enumerator has finished.
            ThreadUtil.runOnWorkerThread(() =>
            {
				// With verbose logging on, only whether shared_key is empty is printed, not the
				// key itself.
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				// A null text is left null and still reaches ParseResponse if no errorWWW was set.
				// Otherwise the base64 body becomes bytes, RC4Util.Cipher rewrites them in place
				// with shared_key, and the result is read as UTF-8.
				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				// The fallback is assigned before the main-thread lambda and ParseResponse capture
				// error, so both see ErrorHandler when the caller passed null.
				if (error == null) {
					error = this.ErrorHandler;
				}
				// A transport error takes priority over any text received. It is always reported
				// with the TIMEOUT code, whatever errorWWW.error says.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// In a debug build the message is DefaultErrorMessage followed by a
						// newline, the full URL, the argument JSON, another newline and the
						// transport error; in other builds it is DefaultErrorMessage alone. The
						// third argument is always null.
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					// These entries are queued on the worker thread while the handler runs on the
					// main thread, so the two may interleave. saveDebugLog comes last so the
					// ERROR, UID and PUB_KEY lines are included in what is saved.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// ParseResponse receives the endpoint name, the decoded text and the type's
					// Parse delegate. The parsed object goes to success through the wrapping
					// lambda, and failures go to error.
					this.ParseResponse<AnswerScoutResponse>("AnswerScout", text, AnswerScoutResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Convenience overload: with null error, cancel and progress, errors fall back to
        /// ErrorHandler, no cancellation check is passed on and no progress is reported. It returns
        /// the full overload's enumerator without iterating it.
        /// </summary>
        public IEnumerator RemoveClanMember(String targetUserId, int forceFlag, Action<RemoveClanMemberResponse> success)
        {
            return this.RemoveClanMember(targetUserId, forceFlag, success, null, null, null);
        }

        /// <summary>
        /// Posts target_user_id and force_flag to /RemoveClanMember. The request, decode and error
        /// pipeline is the same as AnswerScout, ending in RemoveClanMemberResponse.Parse.
        /// </summary>
        public IEnumerator RemoveClanMember(String targetUserId, int forceFlag, Action<RemoveClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/RemoveClanMember";
			dataContainer.addDebugLog("/RemoveClanMember");

            JsonData args = new JsonData();
            args["target_user_id"] = targetUserId;
            args["force_flag"] = forceFlag;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			// As in every method here, cryptflag ends up as 1 before the post.
			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				// Base64 decoding and the in-place cipher with shared_key must both succeed before
				// the UTF-8 text can be parsed.
				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				// Transport failures reach the caller only through error, never through success.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					this.ParseResponse<RemoveClanMemberResponse>("RemoveClanMember", text, RemoveClanMemberResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full UpdateClanCp overload with null error, cancellation and progress
        /// arguments, so ErrorHandler is used on failure.
        /// </summary>
        public IEnumerator UpdateClanCp(String clanId, int addCp, Action<UpdateClanCpResponse> success)
        {
            return this.UpdateClanCp(clanId, addCp, success, null, null, null);
        }

        /// <summary>
        /// Sends clan_id and add_cp to /UpdateClanCp and parses the decoded reply with
        /// UpdateClanCpResponse.Parse, following the same steps as AnswerScout.
        /// </summary>
        public IEnumerator UpdateClanCp(String clanId, int addCp, Action<UpdateClanCpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/UpdateClanCp";
			dataContainer.addDebugLog("/UpdateClanCp");

            JsonData args = new JsonData();
            args["clan_id"] = clanId;
            // addCp goes into the JSON unchanged; no range check is made on the client.
            args["add_cp"] = addCp;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				// As elsewhere, any errorWWW is reported with the TIMEOUT code and the debug log
				// is saved.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					this.ParseResponse<UpdateClanCpResponse>("UpdateClanCp", text, UpdateClanCpResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full UpdateClanWinlose overload with the three optional arguments set to
        /// null.
        /// </summary>
        public IEnumerator UpdateClanWinlose(String clanId, int addWin, int addLose, Action<UpdateClanWinloseResponse> success)
        {
            return this.UpdateClanWinlose(clanId, addWin, addLose, success, null, null, null);
        }

        /// <summary>
        /// Posts clan_id, add_win and add_lose to /UpdateClanWinlose and parses with
        /// UpdateClanWinloseResponse.Parse. For clanId "c1", addWin 2 and addLose 0 the body is
        /// {"clan_id":"c1","add_win":2,"add_lose":0}.
        /// </summary>
        public IEnumerator UpdateClanWinlose(String clanId, int addWin, int addLose, Action<UpdateClanWinloseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/UpdateClanWinlose";
			dataContainer.addDebugLog("/UpdateClanWinlose");

            JsonData args = new JsonData();
            args["clan_id"] = clanId;
            args["add_win"] = addWin;
            args["add_lose"] = addLose;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				// This is the same base64 and RC4Util.Cipher decode with shared_key used for the
				// other encrypted replies.
				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					this.ParseResponse<UpdateClanWinloseResponse>("UpdateClanWinlose", text, UpdateClanWinloseResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full UpdateClanPrevRank overload with null error, cancellation and
        /// progress arguments.
        /// </summary>
        public IEnumerator UpdateClanPrevRank(String clanId, int prevRank, Action<UpdateClanPrevRankResponse> success)
        {
            return this.UpdateClanPrevRank(clanId, prevRank, success, null, null, null);
        }

        /// <summary>
        /// Sends clan_id and prev_rank to /UpdateClanPrevRank, with the same request, decode and
        /// dispatch steps as AnswerScout, ending in UpdateClanPrevRankResponse.Parse.
        /// </summary>
        public IEnumerator UpdateClanPrevRank(String clanId, int prevRank, Action<UpdateClanPrevRankResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/UpdateClanPrevRank";
			dataContainer.addDebugLog("/UpdateClanPrevRank");

            JsonData args = new JsonData();
            args["clan_id"] = clanId;
            args["prev_rank"] = prevRank;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// The string "UpdateClanPrevRank" passed here matches the path without its
					// leading slash, as in every method in this file.
					this.ParseResponse<UpdateClanPrevRankResponse>("UpdateClanPrevRank", text, UpdateClanPrevRankResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full GetGvgTopPre overload with the optional arguments set to null.
        /// </summary>
        public IEnumerator GetGvgTopPre(Action<GetGvgTopPreResponse> success)
        {
            return this.GetGvgTopPre(success, null, null, null);
        }

        /// <summary>
        /// Calls /GetGvgTopPre with no request fields; the reply goes through the base64 and cipher
        /// decode before GetGvgTopPreResponse.Parse.
        /// </summary>
        public IEnumerator GetGvgTopPre(Action<GetGvgTopPreResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/GetGvgTopPre";
			dataContainer.addDebugLog("/GetGvgTopPre");

            // The JsonData is created but no keys are set, because this endpoint takes no
            // arguments.
            JsonData args = new JsonData();
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("encText    : " + text);
					Debug.Log("shared_key : " + (String.IsNullOrEmpty(shared_key) ? "unset" : "set"));
				}

				if (text != null) {
					byte[] textByte = Convert.FromBase64String(text);
					RC4Util.Cipher(ref textByte, shared_key);

					text = Encoding.UTF8.GetString(textByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					this.ParseResponse<GetGvgTopPreResponse>("GetGvgTopPre", text, GetGvgTopPreResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full GetGvgTopEx overload with null error, cancellation and progress
        /// arguments.
        /// </summary>
        public IEnumerator GetGvgTopEx(int forceUpdate, Action<GetGvgTopExResponse> success)
        {
            return this.GetGvgTopEx(forceUpdate, success, null, null, null);
        }

        /// <summary>
        /// Posts force_update to /GetGvgTopEx. Unlike the methods above, it inflates the base64
        /// reply with zlib instead of applying RC4Util.Cipher, so shared_key is not used and no
        /// encText line is logged.
        /// </summary>
        public IEnumerator GetGvgTopEx(int forceUpdate, Action<GetGvgTopExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/GetGvgTopEx";
			dataContainer.addDebugLog("/GetGvgTopEx");

            JsonData args = new JsonData();
            args["force_update"] = forceUpdate;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				// The zlib path runs only when text is non-null; a null text goes on to the error
				// check and ParseResponse unchanged.
				byte[] zipData = null;

				if (text != null) {
					zipData = Convert.FromBase64String(text);

					// A ZlibStream in Decompress mode inflates whatever is written to it into
					// outStream. The final true keeps outStream open, so its bytes can still be
					// read after the zlib stream is flushed.
					MemoryStream readStream = new MemoryStream(zipData);
					MemoryStream outStream = new MemoryStream();	
					Ionic.Zlib.ZlibStream zipstr = new Ionic.Zlib.ZlibStream(outStream, Ionic.Zlib.CompressionMode.Decompress, true);			

					// MemoryStream.Read copies at most the buffer length, so a single call passes
					// at most 512000 base64-decoded bytes to the inflater; length is the count
					// actually copied.
					byte[] dataByte = new byte[512000];
					int length = readStream.Read(dataByte, 0, dataByte.Length);
					zipstr.Write(dataByte, 0, length);
					// Flush pushes inflated bytes into outStream before ToArray reads them;
					// reading before the flush could return fewer bytes.
					zipstr.Flush();

					// The inflated bytes are taken as UTF-8 JSON and replace the base64 text that
					// ParseResponse will receive.
					text = Encoding.UTF8.GetString(outStream.ToArray());
				}
				// zipData is cleared so the compressed copy is no longer held by this closure.
				zipData = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				// The transport error is checked only after the inflate step, so a non-null text
				// is still decompressed even when errorWWW is set.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					this.ParseResponse<GetGvgTopExResponse>("GetGvgTopEx", text, GetGvgTopExResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Forwards to the full StartGvgQuest overload with null error, cancellation and progress
        /// arguments.
        /// </summary>
        public IEnumerator StartGvgQuest(int action, long elementId, int deck, String supportId, int boostMode, Action<StartGvgQuestResponse> success)
        {
            return this.StartGvgQuest(action, elementId, deck, supportId, boostMode, success, null, null, null);
        }

        /// <summary>
        /// Posts action, element_id, deck, support_id and boost_mode to /StartGvgQuest. It uses the
        /// same zlib response path as GetGvgTopEx, ending in StartGvgQuestResponse.Parse.
        /// </summary>
        public IEnumerator StartGvgQuest(int action, long elementId, int deck, String supportId, int boostMode, Action<StartGvgQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
        {
			if (reportProgress != null) {
				reportProgress(0);
			}

			String path = "/StartGvgQuest";
			dataContainer.addDebugLog("/StartGvgQuest");

            JsonData args = new JsonData();
            args["action"] = action;
            // elementId is a long and is placed into the JSON as a long.
            args["element_id"] = elementId;
            args["deck"] = deck;
            args["support_id"] = supportId;
            args["boost_mode"] = boostMode;
            
            String text = null;
            ApiWwwError errorWWW = null;
			int cryptflag = 0;

			cryptflag = 1;

            foreach (object step in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x =>
            {
                text = x;
            }, x =>
            {
                errorWWW = x;
            }))
            {
                yield return step;
            }
			if (reportProgress != null) {
				reportProgress(1);
			}
            
            ThreadUtil.runOnWorkerThread(() =>
            {
				byte[] zipData = null;

				if (text != null) {
					zipData = Convert.FromBase64String(text);

					MemoryStream readStream = new MemoryStream(zipData);
					MemoryStream outStream = new MemoryStream();	
					Ionic.Zlib.ZlibStream zipstr = new Ionic.Zlib.ZlibStream(outStream, Ionic.Zlib.CompressionMode.Decompress, true);			

					// As in GetGvgTopEx, this is one Read of up to 512000 bytes, which are then
					// written to the zlib stream and flushed before the result is read as UTF-8.
					byte[] dataByte = new byte[512000];
					int length = readStream.Read(dataByte, 0, dataByte.Length);
					zipstr.Write(dataByte, 0, length);
					zipstr.Flush();

					text = Encoding.UTF8.GetString(outStream.ToArray());
				}
				zipData = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log("text      : " + text);
				}
				if (error == null) {
					error = this.ErrorHandler;
				}
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? "\n" +BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : String.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				} else {
					// Parsing starts only after the reply has been inflated to UTF-8 text; success
					// receives the parsed StartGvgQuestResponse.
					this.ParseResponse<StartGvgQuestResponse>("StartGvgQuest", text, StartGvgQuestResponse.Parse, x =>
					{
						success(x);
					}, error);
				}
            });
        }

        /// <summary>
        /// Passes the five quest arguments and success to the nine-parameter StartArenaQuest
        /// overload, with null error, cancellation and progress, and returns its enumerator without
        /// iterating it.
        /// </summary>
        public IEnumerator StartArenaQuest(int action, long elementId, int deck, String supportId, int boostMode, Action<StartArenaQuestResponse> success)
        {
            return this.StartArenaQuest(action, elementId, deck, supportId, boostMode, success, null, null, null);
        }
    }

    
}

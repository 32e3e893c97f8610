/*
 * Sends support-deck, GvG support-deck, automatic-deck and visited-key requests to the server and
 * hands the parsed replies to callbacks. Each long method is an iterator. It reports progress 0,
 * logs its path and builds JSON arguments. It then steps through PostTextFromWww while two
 * callbacks fill in either the reply text or an ApiWwwError, and reports progress 1. The rest runs
 * on a worker thread: the base64 reply is either zlib-inflated or RC4-decrypted with shared_key,
 * and then either the error handler is scheduled on the main thread or ParseResponse is called.
 * The short overloads forward to the long forms with no error handler, cancel hook or progress
 * callback.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using Ionic.Zip;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
		#region TrophyStamp
        /// <summary>
        /// Forwards to the four-argument overload, passing null for the error handler, cancel hook
        /// and progress callback.
        /// </summary>
        public IEnumerator GetTrophyStamp(System.Action<GetTrophyStampResponse> success) {
			return GetTrophyStamp(success, null, null, null);
        }
		#endregion
        #region SupportDeck
        /// <summary>
        /// Returns the long form's enumerator, so nothing is posted until the caller steps it, for
        /// example by running it as a coroutine; the same holds for every short overload below.
        /// </summary>
        public IEnumerator UpdateSupportDeck(int deckId, int pos, System.Collections.Generic.IEnumerable<string> userCardIds, System.Action<UpdateSupportDeckResponse> success) {
			return UpdateSupportDeck(deckId, pos, userCardIds, success, null, null, null);
        }
        #endregion
        #region AutoSupportDeck
        /// <summary>
        /// Passes all five request values through unchanged; with a null error handler the long
        /// form falls back to ErrorHandler.
        /// </summary>
        public IEnumerator GetAutoSupportDeck(int deckId, int pos, long userCardId, int targetParam, int targetElement, System.Action<GetAutoSupportDeckResponse> success) {
			return GetAutoSupportDeck(deckId, pos, userCardId, targetParam, targetElement, success, null, null, null);
        }
        #endregion
        #region AutoSupportDeck
        /// <summary>
        /// Same forwarding as above; deckCardIds is handed on as the caller's sequence and is only
        /// converted when the long form's body starts running.
        /// </summary>
        public IEnumerator GetAutoSupportDeckFromIds(long userCardId, int targetParam, int targetElement, System.Collections.Generic.IEnumerable<string> deckCardIds, System.Action<GetAutoSupportDeckFromIdsResponse> success) {
			return GetAutoSupportDeckFromIds(userCardId, targetParam, targetElement, deckCardIds, success, null, null, null);
        }
        #endregion
        #region SetUservisited
        /// <summary>
        /// Forwards visitedKey with null error handler, cancel hook and progress callback.
        /// </summary>
        public IEnumerator SetUserVisited(string visitedKey, System.Action<SetUserVisitedResponse> success) {
			return SetUserVisited(visitedKey, success, null, null, null);
        }
        #endregion
        #region GvgSupportDeck
        /// <summary>
        /// Argument order here (userCardId, deckId, pos) matches the long form, not
        /// UpdateSupportDeck's (deckId, pos, cards).
        /// </summary>
        public IEnumerator GvgUpdateDeck(long userCardId, int deckId, int pos, System.Action<GvgUpdateDeckResponse> success) {
			return GvgUpdateDeck(userCardId, deckId, pos, success, null, null, null);
        }
        #endregion
        #region GvgSupportDeck
        /// <summary>
        /// Forwards with no error handler, so failures go to ErrorHandler.
        /// </summary>
        public IEnumerator GvgGetSupportDeck(System.Action<GvgGetSupportDeckResponse> success) {
			return GvgGetSupportDeck(success, null, null, null);
        }
        #endregion
        #region UpdateGvgSupportDeck
        /// <summary>
        /// Forwards the GvG deck update with the same argument order as UpdateSupportDeck.
        /// </summary>
        public IEnumerator GvgUpdateSupportDeck(int deckId, int pos, System.Collections.Generic.IEnumerable<string> userCardIds, System.Action<GvgUpdateSupportDeckResponse> success) {
			return GvgUpdateSupportDeck(deckId, pos, userCardIds, success, null, null, null);
        }
        #endregion


        /// <summary>
        /// Requests the support deck with an empty argument object. Because this is an iterator, no
        /// request is sent and no progress is reported until the caller steps the returned
        /// enumerator. Every yielded value comes from PostTextFromWww, and the decode and the
        /// callbacks happen after the last step, on a worker thread.
        /// </summary>
        public IEnumerator GetSupportDeck(
            System.Action<GetSupportDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            // Progress is reported as 0 before the request and 1 after it; PostTextFromWww also
            // receives the same callback, so any values in between come from there.
            if (reportProgress != null) {
                reportProgress(0f);
            }
			// The path is appended to BaseUrl for the request and also appears in the debug log
			// and in debug-build error messages.
			string path = "/GetSupportDeck";

        	dataContainer.addDebugLog(path);
            
            // No keys are set: this endpoint is posted with an empty JsonData.
            JsonData args = new JsonData();

            // Initialize Callback
            string retText = null;
            // retText and errorWWW are captured by the two callbacks passed to PostTextFromWww and
            // later read by the worker-thread lambda, so they carry the outcome from the request
            // loop to the decode step.
            ApiWwwError errorWWW = null;

			// Only the value 1 reaches PostTextFromWww; the same pair of assignments appears in
			// every method here.
			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                // Each step of the request is passed straight to the caller, so this method
                // advances only as fast as whoever iterates it.
                yield return x;
            }

            // Reached only after the request loop has finished, whether it produced reply text or
            // an error.
            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // Everything below runs off the iterating thread. A non-null reply body is decoded
            // before errorWWW is checked, so decoding comes first on both paths.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				byte[] data = null;
				// decompress
				if (retText != null) {
					//base64
					data = Convert.FromBase64String(retText);
	
					//decompress
					MemoryStream stream = new MemoryStream(data);
					// ms collects the inflated output; d wraps it in Decompress mode for writing,
					// so compressed bytes written to d come out decompressed in ms. The final true
					// is the leave-open flag for ms.
					MemoryStream ms = new MemoryStream();
					var d = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Decompress, true);
					// The base64-decoded bytes are copied into a 512000-byte buffer (1024 * 500)
					// with one Read call; resultLen is the count copied, and that many bytes are
					// written to d.
					data = new byte[1024 * 500];
					int resultLen =	stream.Read(data,0, data.Length);
					d.Write(data, 0, resultLen);
					// Flush pushes inflated data still held inside the zlib stream into ms before
					// ms is read.
					d.Flush();
					// The inflated bytes are read as UTF-8 and replace the base64 text in retText,
					// which ParseResponse receives below.
					retText = Encoding.UTF8.GetString(ms.ToArray());
	
				}
				data = null;

                
				// With verbose logging on, this prints the decoded text, not the raw base64.
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                // The default is applied inside the worker lambda, so the assignment changes the
                // captured parameter that both branches below use.
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	// The handler itself runs on the main thread through runOnMainThread, while
                	// the debug-log writes that follow stay on this worker thread.
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	// Every transport error is reported with the TIMEOUT code and
                    	// DefaultErrorMessage. In debug builds the full URL, the JSON arguments
                    	// and the raw error text are appended on new lines; in other builds
                    	// nothing is appended. The third argument is always null here.
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    // After an error, the path entry logged at the start is followed by the error
                    // text, the user ID and the encoded public key, and saveDebugLog is called
                    // after all three are added.
                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// On success, ParseResponse receives the endpoint name, the decoded text, the
					// response type's Parse method and both callbacks; what happens with a
					// malformed body is decided there.
					ParseResponse("GetSupportDeck", retText, GetSupportDeckResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// Posts deckId, pos and a list of card ID strings to UpdateSupportDeck. The flow matches
        /// GetSupportDeck, including the zlib decode of the reply.
        /// </summary>
        public IEnumerator UpdateSupportDeck(
            int deckId, 
            int pos, 
            System.Collections.Generic.IEnumerable<string> userCardIds, 
            System.Action<UpdateSupportDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/UpdateSupportDeck";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            // deck_id and pos are sent as plain integers next to the card list.
            args["deck_id"] = deckId;
            args["pos"] = pos;
            // The card IDs are converted with the ToJsonData extension from LitJson.CalreTo and
            // stored under user_card_ids.
            args["user_card_ids"] = userCardIds.ToJsonData();

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // Same decode as GetSupportDeck: base64 first, then zlib inflation into ms.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				byte[] data = null;
				// decompress
				if (retText != null) {
					//base64
					data = Convert.FromBase64String(retText);
	
					//decompress
					MemoryStream stream = new MemoryStream(data);
					MemoryStream ms = new MemoryStream();
					var d = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Decompress, true);
					// The same single Read into a 512000-byte buffer as in GetSupportDeck.
					data = new byte[1024 * 500];
					int resultLen =	stream.Read(data,0, data.Length);
					d.Write(data, 0, resultLen);
					d.Flush();
					retText = Encoding.UTF8.GetString(ms.ToArray());
	
				}
				data = null;

                
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// Only the endpoint name and the Parse method differ from GetSupportDeck's
					// success branch.
					ParseResponse("UpdateSupportDeck", retText, UpdateSupportDeckResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// Posts deckId, pos, userCardId, targetParam and targetElement to GetAutoSupportDeck.
        /// Unlike the zlib endpoints above, its reply is decrypted with RC4 instead of being
        /// inflated.
        /// </summary>
        public IEnumerator GetAutoSupportDeck(
            int deckId, 
            int pos, 
            long userCardId, 
            int targetParam, 
            int targetElement, 
            System.Action<GetAutoSupportDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/GetAutoSupportDeck";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            args["deck_id"] = deckId;
            args["pos"] = pos;
            // userCardId is sent as a long number here, while the update methods send card IDs as
            // strings.
            args["user_card_id"] = userCardId;
            args["target_param"] = targetParam;
            args["target_element"] = targetElement;

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // This reply is base64 of RC4 cipher text rather than zlib data, so the decode below
            // differs from GetSupportDeck's.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				// encText logs the raw base64 reply before decryption; the second log after the
				// block prints the decrypted text.
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("encText    : " + retText);}
				// RC4Util.Cipher works on data through ref using shared_key, and the result is
				// read as UTF-8. With a different key the bytes would not decode to the text the
				// server sent, so shared_key must be set before this point.
				if (retText != null) {
					//base64
					var data = Convert.FromBase64String(retText);
					//decrypt
					RC4Util.Cipher(ref data, shared_key);
					retText = Encoding.UTF8.GetString(data);
				}
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// On success the decrypted text goes to GetAutoSupportDeckResponse.Parse
					// through ParseResponse.
					ParseResponse("GetAutoSupportDeck", retText, GetAutoSupportDeckResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// Works like GetAutoSupportDeck, but the deck is sent as a list of card ID strings instead
        /// of deckId and pos. The reply is RC4-decrypted the same way.
        /// </summary>
        public IEnumerator GetAutoSupportDeckFromIds(
            long userCardId, 
            int targetParam, 
            int targetElement, 
            System.Collections.Generic.IEnumerable<string> deckCardIds, 
            System.Action<GetAutoSupportDeckFromIdsResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/GetAutoSupportDeckFromIds";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            args["user_card_id"] = userCardId;
            args["target_param"] = targetParam;
            args["target_element"] = targetElement;
            // deckCardIds goes through ToJsonData like the card lists of the update methods.
            args["deck_card_ids"] = deckCardIds.ToJsonData();

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // The decrypt path is identical to GetAutoSupportDeck: base64, then RC4 with
            // shared_key, then UTF-8.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("encText    : " + retText);}
				if (retText != null) {
					//base64
					var data = Convert.FromBase64String(retText);
					//decrypt
					RC4Util.Cipher(ref data, shared_key);
					// retText is replaced in the captured variable, so both the verbose log and
					// ParseResponse see the decrypted text.
					retText = Encoding.UTF8.GetString(data);
				}
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					ParseResponse("GetAutoSupportDeckFromIds", retText, GetAutoSupportDeckFromIdsResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// Posts a single visitedKey string to SetUserVisited; the reply is RC4-decrypted and
        /// parsed into SetUserVisitedResponse.
        /// </summary>
        public IEnumerator SetUserVisited(
            string visitedKey, 
            System.Action<SetUserVisitedResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/SetUserVisited";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            // visited_key is the only argument sent.
            args["visited_key"] = visitedKey;

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("encText    : " + retText);}
				// When no reply text arrived, retText stays null, decryption is skipped and the
				// errorWWW check decides the path.
				if (retText != null) {
					//base64
					var data = Convert.FromBase64String(retText);
					//decrypt
					RC4Util.Cipher(ref data, shared_key);
					retText = Encoding.UTF8.GetString(data);
				}
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// The decrypted text is parsed as SetUserVisitedResponse.
					ParseResponse("SetUserVisited", retText, SetUserVisitedResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// Posts one card, userCardId, with deckId and pos to GvgUpdateDeck. Unlike
        /// GvgUpdateSupportDeck, which sends a card list and gets a zlib reply, this reply is
        /// RC4-encrypted.
        /// </summary>
        public IEnumerator GvgUpdateDeck(
            long userCardId, 
            int deckId, 
            int pos, 
            System.Action<GvgUpdateDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/GvgUpdateDeck";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            // Three scalar arguments; userCardId is sent as a number, not a string.
            args["user_card_id"] = userCardId;
            args["deck_id"] = deckId;
            args["pos"] = pos;

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				// RC4 decode as in GetAutoSupportDeck, using the same shared_key.
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("encText    : " + retText);}
				if (retText != null) {
					//base64
					var data = Convert.FromBase64String(retText);
					//decrypt
					RC4Util.Cipher(ref data, shared_key);
					retText = Encoding.UTF8.GetString(data);
				}
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// On success the decrypted text goes to GvgUpdateDeckResponse.Parse.
					ParseResponse("GvgUpdateDeck", retText, GvgUpdateDeckResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// The GvG counterpart of GetSupportDeck: empty arguments and a zlib-compressed reply.
        /// </summary>
        public IEnumerator GvgGetSupportDeck(
            System.Action<GvgGetSupportDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/GvgGetSupportDeck";

        	dataContainer.addDebugLog(path);
            
            // Like GetSupportDeck, this endpoint is posted with no keys set.
            JsonData args = new JsonData();

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // Decodes with base64 and zlib as in GetSupportDeck, not with RC4.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				byte[] data = null;
				// decompress
				if (retText != null) {
					//base64
					data = Convert.FromBase64String(retText);
	
					//decompress
					MemoryStream stream = new MemoryStream(data);
					MemoryStream ms = new MemoryStream();
					var d = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Decompress, true);
					// The same 512000-byte buffer and single Read as in GetSupportDeck.
					data = new byte[1024 * 500];
					int resultLen =	stream.Read(data,0, data.Length);
					d.Write(data, 0, resultLen);
					d.Flush();
					retText = Encoding.UTF8.GetString(ms.ToArray());
	
				}
				data = null;

                
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// The inflated text is parsed as GvgGetSupportDeckResponse.
					ParseResponse("GvgGetSupportDeck", retText, GvgGetSupportDeckResponse.Parse, success, error);
                }

            });
        }
        /// <summary>
        /// The GvG counterpart of UpdateSupportDeck, with the same deck_id, pos and user_card_ids
        /// arguments and a zlib-compressed reply.
        /// </summary>
        public IEnumerator GvgUpdateSupportDeck(
            int deckId, 
            int pos, 
            System.Collections.Generic.IEnumerable<string> userCardIds, 
            System.Action<GvgUpdateSupportDeckResponse> success,
            RpcoderErrorHandler error = null, 
            System.Action throwIfCancelRequested = null, 
            System.Action<float> reportProgress = null)
        {
            if (reportProgress != null) {
                reportProgress(0f);
            }
			string path = "/GvgUpdateSupportDeck";

        	dataContainer.addDebugLog(path);
            
            JsonData args = new JsonData();
            args["deck_id"] = deckId;
            args["pos"] = pos;
            // The card list is converted the same way as in UpdateSupportDeck.
            args["user_card_ids"] = userCardIds.ToJsonData();

            // Initialize Callback
            string retText = null;
            ApiWwwError errorWWW = null;

			int cryptflag = 0;
			// POST
			cryptflag = 1;
            // Post Data
            foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
                (x) => { retText = x; },
                (x) => { errorWWW = x; }
            )) {
                yield return x;
            }

            if (reportProgress != null) {
                reportProgress(1f);
            }
            
            // The zlib decode matches GvgGetSupportDeck and GetSupportDeck.
            ThreadUtil.runOnWorkerThread(() => { // Off UI Thread

				byte[] data = null;
				// decompress
				if (retText != null) {
					//base64
					data = Convert.FromBase64String(retText);
	
					//decompress
					MemoryStream stream = new MemoryStream(data);
					MemoryStream ms = new MemoryStream();
					var d = new Ionic.Zlib.ZlibStream(ms, Ionic.Zlib.CompressionMode.Decompress, true);
					data = new byte[1024 * 500];
					int resultLen =	stream.Read(data,0, data.Length);
					d.Write(data, 0, resultLen);
					d.Flush();
					retText = Encoding.UTF8.GetString(ms.ToArray());
	
				}
				data = null;

                
				if (dataContainer.EnableVerboseDebugLog) {Debug.Log("text      : " + retText);}
                if (error == null) {error = ErrorHandler;} // apply default error handler
                // Error detected
                if (errorWWW != null) {
                	ThreadUtil.runOnMainThread(() => { // On UI Thread
                    	Debug.Log("errorText : " + errorWWW.error);
                    	// The error report has the same shape as everywhere else in this class:
                    	// TIMEOUT, the default message, and debug-only details.
                    	error(TIMEOUT, DefaultErrorMessage + ((Debug.isDebugBuild) ? ("\n" + BaseUrl + path + " "+args.ToJson()+"\n" + errorWWW.error) : string.Empty) , null, errorWWW);
                    });

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
                }
                // Succeed
                else {
					// On success the inflated text is parsed as GvgUpdateSupportDeckResponse and
					// handed to success through ParseResponse.
					ParseResponse("GvgUpdateSupportDeck", retText, GvgUpdateSupportDeckResponse.Parse, success, error);
                }

            });
        }

    }
}

/*
 * Holds the request machinery shared by Connecter's endpoints. That means a random token
 * generator, three endpoint coroutines, the reply parser, the GET and POST WWW transports and the
 * server-error extractor. A call flows from an endpoint into PostTextFromWww, which merges common
 * parameters, encrypts the body with shared_key plus a fresh token, sets headers and polls until
 * done or timed out. The endpoint then deciphers the reply on a worker thread and passes the text
 * to ParseResponse. ParseResponse lets HandleError consume server errors before running the typed
 * parser and posting success to the main thread. session_id, the RNG and parseLock are static and
 * shared by all instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		/// <summary>
		/// Static, so every Connecter instance sends the same session_id header. It starts empty.
		/// </summary>
		private static string session_id = string.Empty;

		/// <summary>
		/// 36 symbols: ten digits, then the lowercase letters.
		/// </summary>
		private static readonly String passwordChars = "0123456789abcdefghijklmnopqrstuvwxyz";
		/// <summary>
		/// Every caller shares one generator, so GetBytes is wrapped in a lock on it.
		/// </summary>
		private static readonly RandomNumberGenerator passwordRng = RandomNumberGenerator.Create();
		public String GeneratePassword(int length)
		{
			// A negative length makes the StringBuilder constructor throw
			// ArgumentOutOfRangeException. A length of 0 returns an empty string.
			StringBuilder res = new StringBuilder(length);
			var rndByte = new byte[1];
			// Rejection sampling. limit = 256 - 256 % 36 = 252, which is 7 × 36, so bytes 252 to
			// 255 are drawn again and each character is equally likely. For example, byte 100
			// gives 100 % 36 = 28, which maps to 's'.
			int limit = 256 - 256 % passwordChars.Length;

			for(int i=0;i<length;i++){
				int rndI;
				do {
					lock (passwordRng) {
						passwordRng.GetBytes(rndByte);
					}
					rndI = rndByte[0];
				} while (rndI >= limit);
				char rndChar = passwordChars[rndI % passwordChars.Length];
				res.Append(rndChar);
			}

			return res.ToString();
		}

		/// <summary>
		/// Follows the same sequence as the endpoints above and decodes the reply with RC4. The
		/// decoded JSON goes into a separate local, so encText keeps the raw base64 for the verbose
		/// log.
		/// </summary>
		public IEnumerator DifficultClearQuest( int clearTime, Action<DifficultClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
			if (reportProgress != null) {
				reportProgress (0);
			}

			string path = "/DifficultClearQuest";
			dataContainer.addDebugLog ("/DifficultClearQuest");
			JsonData param = new JsonData ();
            
			param ["clear_time"] = clearTime;

			string encText = null;
			ApiWwwError errorWWW = null;

			int cryptflag = 0;
			
			// Only this final value matters. A value of 1 selects the RC4-encrypted request body
			// in PostTextFromWww.
			cryptflag = 1;

			foreach (var p in PostTextFromWww(BaseUrl + path, param, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x,x => errorWWW = x)) {
				yield return p;
			}

			if (reportProgress != null) {
				reportProgress (1);
			}

			ThreadUtil.runOnWorkerThread (() => {

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("encText    : " + encText);
				}

				string text = null;
				if (encText != null) {
					var text1 = Convert.FromBase64String (encText);
					RC4Util.Cipher (ref text1, shared_key);
					text = Encoding.UTF8.GetString (text1);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log ("text      : " + text);
				}

				if (error == null) {
					error = ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread (() => {
						Debug.Log ("errorText : " + errorWWW.error);

						error (TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : 
							"\n" + BaseUrl + path + " " + param.ToJson () +
							"\n" + errorWWW.error
						), null, errorWWW);
					}
					);

					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    

                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

					dataContainer.saveDebugLog();
				}

				else {
					// The parser is passed as a method group. ParseResponse invokes the success
					// wrapper on the main thread.
					this.ParseResponse<DifficultClearQuestResponse> ("DifficultClearQuest", text, 
						DifficultClearQuestResponse.Parse, x => {
						success (x);
					}, 
						error);
				}
			}		
			);


		}


		/// <summary>
		/// Short overload: the null handler falls back to ErrorHandler, and there is no
		/// cancellation or progress reporting.
		/// </summary>
		public IEnumerator GetDifficultEventShopList( int eventDifficultId, Action<GetDifficultEventShopListResponse> success){
            return GetDifficultEventShopList(eventDifficultId, success, null, null, null);
        }

        public IEnumerator GetDifficultEventShopList( int eventDifficultId, Action<GetDifficultEventShopListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
            if (reportProgress != null) {
                reportProgress (0);
            }

            string path = "/GetDifficultEventShopList";
            dataContainer.addDebugLog("/GetDifficultEventShopList");
            JsonData param = new JsonData ();
            
            param ["event_difficult_id"] = eventDifficultId;

            string encText = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            
            cryptflag = 1;

            foreach (var p in PostTextFromWww(BaseUrl + path, param, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x,x => errorWWW = x)) {
                yield return p;
            }

            if (reportProgress != null) {
                reportProgress (1);
            }

            ThreadUtil.runOnWorkerThread (() => {

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log ("encText    : " + encText);
                }

                string text = null;
                if (encText != null) {
                    var text1 = Convert.FromBase64String (encText);
                    RC4Util.Cipher (ref text1, shared_key);
                    text = Encoding.UTF8.GetString (text1);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log ("text      : " + text);
                }

                if (error == null) {
                    error = ErrorHandler;
                }

                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread (() => {
                        Debug.Log ("errorText : " + errorWWW.error);

                        error (TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : 
                            "\n" + BaseUrl + path + " " + param.ToJson () +
                            "\n" + errorWWW.error
                            ), null, errorWWW);
                    }
                    );

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    

                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }

                else {
                    this.ParseResponse<GetDifficultEventShopListResponse> ("GetDifficultEventShopList", text, 
                        GetDifficultEventShopListResponse.Parse, x => {
                        success (x);
                    }, 
                        error);
                }
            }		
            );


        }


		public IEnumerator BuyDifficultEventShopItem( int shopId, int amount, Action<BuyDifficultEventShopItemResponse> success){
            return BuyDifficultEventShopItem(shopId, amount, success, null, null, null);
        }

        /// <summary>
        /// shop_id and amount are sent as JSON numbers exactly as given. The reply takes the RC4
        /// path.
        /// </summary>
        public IEnumerator BuyDifficultEventShopItem( int shopId, int amount, Action<BuyDifficultEventShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress){
            if (reportProgress != null) {
                reportProgress (0);
            }

            string path = "/BuyDifficultEventShopItem";
            dataContainer.addDebugLog("/BuyDifficultEventShopItem");
            JsonData param = new JsonData ();
            
            param ["shop_id"] = shopId;
            param ["amount"] = amount;

            string encText = null;
            ApiWwwError errorWWW = null;

            int cryptflag = 0;
            
            cryptflag = 1;

            foreach (var p in PostTextFromWww(BaseUrl + path, param, throwIfCancelRequested, reportProgress, cryptflag, x => encText = x,x => errorWWW = x)) {
                yield return p;
            }

            if (reportProgress != null) {
                reportProgress (1);
            }

            ThreadUtil.runOnWorkerThread (() => {

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log ("encText    : " + encText);
                }

                string text = null;
                if (encText != null) {
                    var text1 = Convert.FromBase64String (encText);
                    RC4Util.Cipher (ref text1, shared_key);
                    text = Encoding.UTF8.GetString (text1);
                }

                if (dataContainer.EnableVerboseDebugLog) {
                    Debug.Log ("text      : " + text);
                }

                if (error == null) {
                    error = ErrorHandler;
                }

                if (errorWWW != null) {
                    ThreadUtil.runOnMainThread (() => {
                        Debug.Log ("errorText : " + errorWWW.error);

                        error (TIMEOUT, DefaultErrorMessage + (!Debug.isDebugBuild ? string.Empty : 
                            "\n" + BaseUrl + path + " " + param.ToJson () +
                            "\n" + errorWWW.error
                            ), null, errorWWW);
                    }
                    );

                    dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
                    dataContainer.addDebugLog("UID=" + dataContainer.UserID);
                    

                    dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);

                    dataContainer.saveDebugLog();
                }

                else {
                    this.ParseResponse<BuyDifficultEventShopItemResponse> ("BuyDifficultEventShopItem", text, 
                        BuyDifficultEventShopItemResponse.Parse, x => {
                        success (x);
                    }, 
                        error);
                }
            }		
            );


        }


		// LitJson's mapper is not safe for two parses at once: the worker threads parse one reply at a time.
		private static readonly object parseLock = new object();
		/// <summary>
		/// Turns reply text into a typed result. Under parseLock it runs Validate, builds a
		/// JsonData tree and lets HandleError consume an error reply; parser runs only when
		/// HandleError does not. success and RaiseResponded run later on the main thread, outside
		/// the lock. An exception from either is reported as PARSE_ERROR with an ApiProcessError.
		/// </summary>
		private void ParseResponse<T>(string methodName, string jsonText, Func<JsonData, T> parser, Action<T> success, RpcoderErrorHandler error){
			// The raw reply is logged before any checks, so it appears even when parsing fails.
			Log (methodName + " responded " + jsonText);
			lock (parseLock)
			try {
				string processedJsonText = Validate (jsonText);

				JsonData jsonData = JsonMapper.ToObject (processedJsonText);
				// When HandleError returns true it has already queued the error callback, so
				// neither parser nor success runs for this reply.
				var handled = HandleError (methodName, jsonData, error);
				if (!handled) {
					T parsedData = parser (jsonData);

					ThreadUtil.runOnMainThread (
						() => {
							try {
								success(parsedData);
								((IResponseRaiser)this).RaiseResponded(jsonData);
							}
							catch (Exception e) {
								error (PARSE_ERROR, "Json parse Error\n" + e.Message + "\n" + jsonText, null, new ApiProcessError(methodName, e));
							}
						}
					);
				}
			}
			catch (JsonException e) {
				// A JsonException from Validate, ToObject, HandleError's string casts or the
				// parser ends here. It is reported on the main thread as PARSE_ERROR together with
				// the raw text.
				ThreadUtil.runOnMainThread (() =>
					error (PARSE_ERROR, "Json parse Error\n" + e.Message + "\n" + jsonText, null, new ApiJsonParseError(methodName, e))
				);
			}
		}

		/// <summary>
		/// GET variant: copies commonParameterList into the caller's dictionary, overwriting equal
		/// keys, and URL-escapes each pair into a query string. It then polls the WWW once per
		/// frame. Failure is reported with the WWW object itself, and there is no timeout.
		/// </summary>
		private IEnumerable GetTextFromWww( string url, IDictionary<string, object> data, Action throwIfCancelRequested
			                                  , Action<float> reportProgress, Action<string> success, Action<WWW> error){

			foreach (var k in commonParameterList.Keys) {
				data [k] = commonParameterList [k];
			}

			var argsPath = string.Empty;
			foreach (var param in data) {
				argsPath = AddQueryDelimiter (argsPath);
				// Keys and values are escaped separately, so '=' or '&' inside them cannot split
				// pairs. Values are formatted with ToString().
				argsPath += WWW.EscapeURL (param.Key) + "=" + WWW.EscapeURL (param.Value.ToString ());
			}

			var fullPath = url + argsPath;
			
			Log ("request " + fullPath);

			using (var www = new WWW(fullPath)) {
				bool canceled = false;
				while (!www.isDone && !canceled) {

					if (throwIfCancelRequested != null) {
						throwIfCancelRequested ();
					}

					if (reportProgress != null) {
						reportProgress (www.progress);
					}

					yield return null;
				}

				if (www.error != null) {
					Debug.Log ("www.error : " + www.error);
					error (www);
				}
				else {
					success (www.text);
				}
			}
		}

		/// <summary>
		/// POST transport used by every endpoint. It sends one form field, body, holding the
		/// request JSON. With cryptflag 0 the JSON is only base64-encoded; otherwise it is
		/// RC4-encrypted with shared_key + token and then base64-encoded. When the loop ends
		/// without an exception, exactly one of success or error is called.
		/// </summary>
		private IEnumerable PostTextFromWww( string url, JsonData data, Action throwIfCancelRequested
			, Action<float> reportProgress, int cryptflag, Action<string> success, Action<ApiWwwError> error){

			// Common parameters overwrite same-named keys in the caller's JsonData, which is
			// changed in place.
			foreach (var k in commonParameterList.Keys) {
				data [k] = commonParameterList [k];
			}

			var form = new WWWForm();

			// The custom headers are added to this dictionary, which is then passed to WWW
			// together with the form bytes.
			var headers = form.headers;

			// 8 characters from 36 symbols gives 36^8 = 2,821,109,907,456 possible tokens, and a
			// new one is made for each request.
			var token = GeneratePassword (8);
			headers ["session_id"] = session_id;
			headers ["cryptflag"] = cryptflag.ToString();
			headers ["token"] = token;
			headers ["client_version"] = client_version;
			// server_ver sends the SERVER_VERSION value stored from the last successful reply.
			headers ["server_ver"] = dataContainer.ServerVer.ToString ();
			headers ["client_type"] = "android";


			var json = data.ToJson ();
			// An empty JSON string is replaced by a single space, so the body field is never
			// empty.
			string reqBody = (json == string.Empty ? " " : json);


			if (cryptflag == 0) {
				reqBody = System.Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (reqBody));
			} else {//暗号化 shared_key
				var text1 = System.Text.Encoding.UTF8.GetBytes (reqBody);
				RC4Util.Cipher (ref text1, shared_key + token);
				reqBody = Convert.ToBase64String (text1);

			}
		
			form.AddField("body", reqBody);
			byte[] byteArray = form.data;
          
			Debug.Log ("request " + url + " " + json);

			using (var www = new WWW(url, byteArray, headers)) {

				bool canceled = false;

				bool timed_out = false;

                // Time.time is scaled game time read per frame, so the timeout follows
                // Time.timeScale. The limit is 30 seconds unless UserSetting supplies timeout_sec.
                float requestTime = UnityEngine.Time.time;
                
                float timeout_sec = 30;
                if(dataContainer.UserSetting != null){
                    timeout_sec = dataContainer.UserSetting.timeout_sec;
                }

				while (!www.isDone && (!canceled && !timed_out)) {

					if (throwIfCancelRequested != null) {
						throwIfCancelRequested ();
					}

					if (reportProgress != null) {
						reportProgress (www.progress);
					}

					if (UnityEngine.Time.time - requestTime > timeout_sec) {
						timed_out = true;
					}

					yield return null;
				}

				// A timeout is reported through ApiWwwError like any other WWW error. A null or
				// empty error string counts as success.
				if ((www.error != null && www.error != string.Empty) || timed_out) {
					error (new ApiWwwError(www));
				}
				else {
					string res = www.text;
					try {
						// A missing or non-numeric SERVER_VERSION header throws inside the try and
						// is ignored, leaving ServerVer as it was.
						dataContainer.ServerVer = int.Parse (www.responseHeaders ["SERVER_VERSION"]);
					} catch (System.Exception) {

					}
					
					if (res == null || res == string.Empty) {
						res = System.Text.Encoding.UTF8.GetString (www.bytes);
					}
					success (res);
				}
			}
		}

		/// <summary>
		/// Returns true only when the reply has rpcoderError with an errorType. In that case it
		/// queues error on the main thread with the message (empty if absent) and targetScene (null
		/// if absent). An rpcoderError without errorType returns false, and the reply is parsed as
		/// a success.
		/// </summary>
		private static bool HandleError(string methodName, JsonData jsonData, RpcoderErrorHandler error)
		{
			JsonData rpcoderError; 
			if (!jsonData.TryGetValue ("rpcoderError", out rpcoderError)) {
				return false;
			}

			JsonData errorTypeData;
			if (!rpcoderError.TryGetValue ("errorType", out errorTypeData)) {
				return false;
			}
			var errorType = (string)errorTypeData;

			var message = string.Empty;
			JsonData messageData; 
			if (rpcoderError.TryGetValue ("message", out messageData)) {
				message = (string)messageData;
			}
			
			string targetScene = null;
			JsonData targetSceneData; 
			if (rpcoderError.TryGetValue ("targetScene", out targetSceneData)) {
				targetScene = (string)targetSceneData;
			}
			
			ThreadUtil.runOnMainThread (() =>
				error (errorType, message, targetScene, new ApiHandleError(methodName))
			);

			return true;
		}
		
		/// <summary>
		/// Sends a top-level debugMessage string to logger on the main thread. Replies without one
		/// are ignored.
		/// </summary>
		public static void HandleDebugMessage(JsonData jsonData, Action<string> logger)
		{
			JsonData message;
			if (!jsonData.TryGetValue ("debugMessage", out message)) {
				return;
			}
			ThreadUtil.runOnMainThread (() => logger.Invoke ((string)message));
		}

		/// <summary>
		/// Every int converts to double exactly, because double's 53-bit mantissa holds any 32-bit
		/// value. These helpers wrap implicit conversions.
		/// </summary>
		private static double? ToNullableDouble(int i)
		{
			return i;
		}

		private static double ToDouble(int i)
		{
			return i;
		}

		/// <summary>
		/// Wraps the int as an int? that always has a value.
		/// </summary>
		private static int? ToNullableInt(int i)
		{
			return i;
		}
	}
}

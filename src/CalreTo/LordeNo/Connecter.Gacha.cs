/*
 * Client-side calls for card-setting and gacha server endpoints, each written as an IEnumerator
 * coroutine on the partial Connecter class. Every call builds a JsonData argument object, drives
 * PostTextFromWww to completion by re-yielding its steps, and receives the Base64 response body
 * and any transport error through setter lambdas. After the request finishes, a lambda handed to
 * ThreadUtil.runOnWorkerThread turns the body into text. It sends transport errors to the error
 * handler on the main thread, and otherwise lets ParseResponse build the typed response for the
 * success callback. Short overloads forward to the full ones with null error, cancellation and
 * progress arguments.
 */
namespace CalreTo.LordeNo {
	using System;
	using System.IO;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;
	using Ionic.Zlib;
	using LitJson;
	using LitJson.CalreTo;

	using Debug = UnityEngine.Debug;
	

	
	
	
	
	public partial class Connecter : ConnecterInterface, IResponseRaiser {

		/// <summary>
		/// Posts leader_card_id to /SetLeaderUserCardIdEx and hands a parsed
		/// SetLeaderUserCardIdExResponse to success. The caller must iterate the returned
		/// enumerator, for example as a Unity coroutine, or no request is made. All five arguments
		/// are positional here, but error and reportProgress may be null.
		/// </summary>
		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			// Progress is reported as 0 before the request and 1 after it, whether or not the
			// request failed; reportProgress is also passed on to PostTextFromWww.
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/SetLeaderUserCardIdEx";
			// The path goes into the debug log held by dataContainer; in this method saveDebugLog
			// is called only on the failure branch.
			dataContainer.addDebugLog(path);
			
			// The JSON key, not the C# parameter name, is what goes into the request body.
			JsonData args = new JsonData();
			args["leader_card_id"] = leaderCardId;
			

			// encText and errorWWW are filled by the setter lambdas given to PostTextFromWww and
			// read later by the worker lambda, which captures these same variables.
			string encText = null;
			ApiWwwError errorWWW = null;
			// cryptflag is passed unchanged to PostTextFromWww; every call in this file sets it to
			// 1.
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			// Each step of PostTextFromWww is re-yielded so the outer coroutine runner waits on
			// it; only once that enumeration ends do encText and errorWWW hold their final values.
			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				// Everything below runs inside the lambda given to ThreadUtil.runOnWorkerThread,
				// so success or error may be called after this enumerator has already finished.
				// The raw Base64 body is logged only when verbose logging is on.
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					// A non-null body is Base64-decoded, passed by ref to RC4Util.Cipher with
					// Connecter.shared_key so the array can be transformed in place or replaced,
					// then read as UTF-8. A null body leaves text null, and null is what
					// ParseResponse then receives.
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				// A null handler is replaced by this.ErrorHandler before either branch uses it;
				// since this assigns the captured parameter, the main-thread error lambda sees the
				// replacement too.
				if (error == null) {
					error = this.ErrorHandler;
				}

				// A transport error takes precedence over any body, which is then not parsed at
				// all. The handler gets Connecter.TIMEOUT whatever errorWWW.error says, null as
				// its third argument and errorWWW itself last.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// Debug builds append the endpoint, arguments and transport message to
						// DefaultErrorMessage; e.g. leader card 5 adds a line of BaseUrl followed
						// by /SetLeaderUserCardIdEx {"leader_card_id":5}, then a line with the
						// error text. Other builds show DefaultErrorMessage alone.
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					// The failure is also recorded with the user ID and encoded public key, then
					// saveDebugLog writes the log out; this happens in the worker lambda, not
					// inside the main-thread callback.
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					// ParseResponse receives the endpoint name, the decoded text, the response
					// type's static Parse method, a lambda that forwards to success, and the
					// resolved error handler.
					ParseResponse<SetLeaderUserCardIdExResponse>("SetLeaderUserCardIdEx", 
					                                             text, 
					                                             SetLeaderUserCardIdExResponse.Parse,
					                                             x=>{success(x);}, 
					                                             error);
				}
			});
		}

		/// <summary>
		/// Forwards to the full overload with no error handler, cancellation check or progress
		/// callback; the error handler then falls back to this.ErrorHandler.
		/// </summary>
		public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success) {
			return SetIconCardId(iconCardId, success, null, null, null);
		}
		/// <summary>
		/// Same flow as SetLeaderUserCardIdEx but with icon_card_id; throwIfCancelRequested and
		/// reportProgress default to null here, so callers may pass only an error handler.
		/// </summary>
		public IEnumerator SetIconCardId(int iconCardId, Action<SetIconCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/SetIconCardId";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			args["icon_card_id"] = iconCardId;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			// The request URL is BaseUrl with /SetIconCardId appended, and the parsed result is a
			// SetIconCardIdResponse.
			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<SetIconCardIdResponse>("SetIconCardId", 
					                                     text, 
					                                     SetIconCardIdResponse.Parse,
					                                     x=>{success(x);}, 
					                                     error);
				}
			});
		}

		/// <summary>
		/// Forwards the long id with null error, cancellation and progress to the five-argument
		/// overload below.
		/// </summary>
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success) {
			return SetSupportUserCardId(supportUserCardId, success, null, null, null);
		}
		/// <summary>
		/// Posts support_user_card_id to /SetSupportUserCardId; unlike SetIconCardId, all five
		/// arguments are positional without defaults.
		/// </summary>
		public IEnumerator SetSupportUserCardId(long supportUserCardId, Action<SetSupportUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/SetSupportUserCardId";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			// The id is a long, so the JSON body carries it as a 64-bit value rather than an int.
			args["support_user_card_id"] = supportUserCardId;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<SetSupportUserCardIdResponse>("SetSupportUserCardId", 
					                                            text, 
					                                            SetSupportUserCardIdResponse.Parse,
					                                            x=>{success(x);}, 
					                                            error);
				}
			});
		}

		/// <summary>
		/// Forwards with null error, cancellation and progress, leaving the handler to fall back to
		/// this.ErrorHandler.
		/// </summary>
		public IEnumerator SetGvgSupportUserCardId(long supportUserCardId, Action<SetGvgSupportUserCardIdResponse> success) {
			return SetGvgSupportUserCardId(supportUserCardId, success, null, null, null);
		}
		/// <summary>
		/// Sends the same support_user_card_id key as SetSupportUserCardId, but to
		/// /SetGvgSupportUserCardId, and parses into SetGvgSupportUserCardIdResponse.
		/// </summary>
		public IEnumerator SetGvgSupportUserCardId(long supportUserCardId, Action<SetGvgSupportUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/SetGvgSupportUserCardId";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			args["support_user_card_id"] = supportUserCardId;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<SetGvgSupportUserCardIdResponse>("SetGvgSupportUserCardId", 
					                                               text, 
					                                               SetGvgSupportUserCardIdResponse.Parse,
					                                               x=>{success(x);}, 
					                                               error);
				}
			});
		}

		/// <summary>
		/// Forwards clientVer with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetGachaListEx(int clientVer, Action<GetGachaListExResponse> success) {
			return GetGachaListEx(clientVer, success, null, null, null);
		}
		/// <summary>
		/// Posts to /GetGachaListEx and parses into GetGachaListExResponse, using the same Base64
		/// and RC4Util.Cipher decoding as the setter calls.
		/// </summary>
		public IEnumerator GetGachaListEx(int clientVer, Action<GetGachaListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/GetGachaListEx";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			// This key is camel case, unlike the snake-case keys the other calls send.
			args["clientVer"] = clientVer;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<GetGachaListExResponse>("GetGachaListEx", 
					                                      text, 
					                                      GetGachaListExResponse.Parse,
					                                      x=>{success(x);}, 
					                                      error);
				}
			});
		}

		/// <summary>
		/// Forwards gachaId with null error, cancellation and progress.
		/// </summary>
		public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success) {
			return GetGachaLineup(gachaId, success, null, null, null);
		}
		/// <summary>
		/// Posts gacha_id to /GetGachaLineup; its response is decoded differently from every other
		/// call here.
		/// </summary>
		public IEnumerator GetGachaLineup(int gachaId, Action<GetGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/GetGachaLineup";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			args["gacha_id"] = gachaId;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				byte[] gzipByte = null;	// 圧縮されてそうなので解凍する
				string text = null;
				if (encText != null) {
					// The Base64-decoded bytes are treated as a zlib stream and inflated instead
					// of being passed to RC4Util.Cipher, even though cryptflag is 1 for this
					// request too.
					gzipByte = Convert.FromBase64String(encText);
					var sin = new MemoryStream(gzipByte);
					var sout = new MemoryStream();
					// Writing into a ZlibStream in Decompress mode inflates into sout; leaveOpen
					// true keeps sout open for ToArray.
					var z = new ZlibStream(sout, CompressionMode.Decompress, true);
					// gzipByte is reused: the decoded bytes now sit in sin, and this 1024*500 =
					// 512,000-byte buffer receives what a single sin.Read returns before it is
					// written to z.
					gzipByte = new byte[1024 * 500];
					int bytes = sin.Read(gzipByte, 0, gzipByte.Length);
					z.Write(gzipByte, 0, bytes);
					// Flush pushes the inflated output into sout before its bytes are read as
					// UTF-8.
					z.Flush();
					text = Encoding.UTF8.GetString(sout.ToArray());
				}
				// Only the inflated text is logged when verbose logging is on; the raw Base64 body
				// is never logged for this call.
				gzipByte = null;
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<GetGachaLineupResponse>("GetGachaLineup", 
					                                      text, 
					                                      GetGachaLineupResponse.Parse,
					                                      x=>{success(x);}, 
					                                      error);
				}
			});
		}

		/// <summary>
		/// Forwards with null error, cancellation and progress; the request takes no arguments.
		/// </summary>
		public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success) {
			return GetGachaRecommendList(success, null, null, null);
		}
		public IEnumerator GetGachaRecommendList(Action<GetGachaRecommendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/GetGachaRecommendList";
			dataContainer.addDebugLog(path);
			
			// No keys are set, so the posted JsonData stays empty.
			JsonData args = new JsonData();
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					ParseResponse<GetGachaRecommendListResponse>("GetGachaRecommendList", 
					                                             text, 
					                                             GetGachaRecommendListResponse.Parse,
					                                             x=>{success(x);}, 
					                                             error);
				}
			});
		}

		/// <summary>
		/// Forwards gachaId, amount and status with null error, cancellation and progress.
		/// </summary>
		public IEnumerator RunGacha(int gachaId, int amount, int status, Action<RunGachaResponse> success) {
			return RunGacha(gachaId, amount, status, success, null, null, null);
		}
		public IEnumerator RunGacha(int gachaId, int amount, int status, Action<RunGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/RunGacha";
			dataContainer.addDebugLog(path);
			
			// All three ints go into the body as given; no check on amount or status is made
			// before sending.
			JsonData args = new JsonData();
			args["gacha_id"] = gachaId;
			args["amount"] = amount;
			args["status"] = status;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						// With gacha_id 3, amount 10 and status 0, a debug build's message carries
						// BaseUrl plus /RunGacha {"gacha_id":3,"amount":10,"status":0} on its own
						// line.
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					// The parsed RunGachaResponse reaches success only through ParseResponse; a
					// transport error means success is never called.
					ParseResponse<RunGachaResponse>("RunGacha", 
					                                text, 
					                                RunGachaResponse.Parse,
					                                x=>{success(x);}, 
					                                error);
				}
			});
		}

		/// <summary>
		/// Forwards gachaId, amount and status with null error, cancellation and progress.
		/// </summary>
		public IEnumerator RunGachaEx(int gachaId, int amount, int status, Action<RunGachaExResponse> success) {
			return RunGachaEx(gachaId, amount, status, success, null, null, null);
		}
		/// <summary>
		/// Sends the same three keys as RunGacha, but to /RunGachaEx, and parses into
		/// RunGachaExResponse.
		/// </summary>
		public IEnumerator RunGachaEx(int gachaId, int amount, int status, Action<RunGachaExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress) {
			if (reportProgress != null) {
				reportProgress(0);
			}
			string path = "/RunGachaEx";
			dataContainer.addDebugLog(path);
			
			JsonData args = new JsonData();
			args["gacha_id"] = gachaId;
			args["amount"] = amount;
			args["status"] = status;
			

			string encText = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;


			// enc_flag だけはここで指定する
			cryptflag = 1;


			foreach (var o in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x=>encText=x, x=>errorWWW=x)) {
				yield return o;
			}
			if (reportProgress != null) {
				reportProgress(1);
			}
			
			// テキスト取れたところで別スレッドによるパースを開始
			ThreadUtil.runOnWorkerThread(() => {
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("encText    : " + encText);	}	
				string text = null;
				if (encText != null) {
					byte[] content = Convert.FromBase64String(encText);
					RC4Util.Cipher(ref content, Connecter.shared_key);
					text = Encoding.UTF8.GetString(content);
				}
				if (dataContainer.EnableVerboseDebugLog) {	Debug.Log("text      : " + text);	}

				
				if (error == null) {
					error = this.ErrorHandler;
				}

				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(() => {
						Debug.Log("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage+(Debug.isDebugBuild?("\n"+BaseUrl+path+" "+args.ToJson()+"\n"+errorWWW.error):String.Empty), null, errorWWW);
					});

										
					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog("UID="+dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
					
				} else {
					// As in RunGacha, the resolved handler is given to ParseResponse so failures
					// found while parsing use the same fallback.
					ParseResponse<RunGachaExResponse>("RunGachaEx", 
					                                  text, 
					                                  RunGachaExResponse.Parse,
					                                  x=>{success(x);}, 
					                                  error);
				}
			});
		}

		/// <summary>
		/// Forwards itemId and amount to the six-argument RunItemGacha overload with null error,
		/// cancellation and progress.
		/// </summary>
		public IEnumerator RunItemGacha(int itemId, int amount, Action<RunItemGachaResponse> success) {
			return RunItemGacha(itemId, amount, success, null, null, null);
		}
	}
}

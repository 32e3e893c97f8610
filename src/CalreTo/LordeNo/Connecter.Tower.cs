/*
 * Wraps the tower endpoints of the server API as iterator methods on the partial Connecter class.
 * Each method builds a LitJson argument object and yields every step of PostTextFromWww, which
 * reports its outcome through two closures: one sets the raw response text, the other sets an
 * ApiWwwError. When the request iterator ends, the rest of the work goes to
 * ThreadUtil.runOnWorkerThread. There, a text body is Base64-decoded, zlib-inflated and read as
 * UTF-8, then passed to ParseResponse with the matching Parse method and success callback. A
 * request error instead goes to the error handler through ThreadUtil.runOnMainThread and is
 * written to the dataContainer debug log.
 */
using LitJson;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using CalreTo.LordeNo;
using UnityEngine;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		#region GetTowerTop
		/// <summary>
		/// Posts to /GetTowerTop with an empty argument object. Nothing is sent until the caller
		/// iterates the returned enumerator, for example as a coroutine. success is handed to
		/// ParseResponse as the callback for a parsed result. A null error is replaced by
		/// ErrorHandler later, on the worker thread.
		/// </summary>
		public IEnumerator GetTowerTop(Action<GetTowerTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			// Progress is set to 0 before the request and to 1 after the request iterator ends.
			// Values in between can only come from PostTextFromWww, which receives the same
			// callback.
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			// path is kept in a local because the main-thread error lambda captures it to build
			// the debug-build message.
			string path = "/GetTowerTop";
			dataContainer.addDebugLog("/GetTowerTop");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			// text and errorWWW are captured: PostTextFromWww's callbacks write them, and the
			// worker delegate reads them after the loop. args is captured too and read again for
			// the error message.
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			// cryptflag ends as 1 and is passed unchanged to PostTextFromWww; what that value
			// selects is decided there.
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			// The first delegate stores the response body and the second stores the request error.
			// If neither runs, both stay null, and the null text reaches ParseResponse unchanged.
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			// Each step of the inner request enumerator is re-yielded, so whoever drives this
			// coroutine drives the request. The response handling below runs only after MoveNext
			// returns false.
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				// C# runs this finally when the outer iterator is disposed early, so the inner
				// enumerator is disposed in that case too. The response handling after the loop
				// then never runs.
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			// Reaching this point means the request iterator finished, whether it produced a body
			// or an error.
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			// Decoding, inflating and parsing are scheduled through ThreadUtil.runOnWorkerThread.
			// The coroutine ends right after scheduling, so completion is signalled only through
			// success or error.
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				// A null text means no body was stored, as when errorWWW was set. Decoding is then
				// skipped and text stays null.
				if (text != null)
				{
					// Base64 text becomes compressed bytes, these are inflated through ZlibStream
					// into memoryStream2, and the result is read as UTF-8. Example: a
					// 1200-character Base64 body without padding decodes to 900 bytes, and all 900
					// are written to the inflater.
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					// Bytes written into this stream come out inflated in memoryStream2. The final
					// true asks ZlibStream to leave memoryStream2 open.
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					// The decoded bytes are copied by a single Read into a 512000-byte scratch
					// array. num is the count copied, at most 512000; for the 900-byte example it
					// is 900.
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					// Flush pushes the inflated data through to memoryStream2 before ToArray takes
					// its contents.
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
				// With EnableVerboseDebugLog set, the decoded JSON, or null, is printed before
				// either branch runs.
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				// Replacing a null handler here means both the failure branch and ParseResponse
				// receive ErrorHandler in its place.
				if (error == null)
				{
					error = ErrorHandler;
				}
				// Every request error is reported with the TIMEOUT code, whatever errorWWW.error
				// contains.
				if (errorWWW != null)
				{
					// Only the user-facing error callback is marshalled to the main thread; the
					// logging after it stays on the worker thread.
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						// In a debug build, the message gains the URL, the JSON arguments and the
						// raw error text. In other builds it is DefaultErrorMessage alone. The
						// third argument is null and the ApiWwwError is passed last.
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					// These calls do not wait for the main-thread callback. They record the error,
					// dataContainer.UserID and dataContainer.EncodedPublicKey, then call
					// saveDebugLog.
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// ParseResponse receives the endpoint name, the decoded text,
					// GetTowerTopResponse.Parse to build the typed result from LitJson data, a
					// wrapper that forwards to success, and the handler chosen above.
					this.ParseResponse<global::CalreTo.LordeNo.GetTowerTopResponse>("GetTowerTop", text, new global::System.Func<LitJson.JsonData, GetTowerTopResponse>(GetTowerTopResponse.Parse), delegate(GetTowerTopResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region GetTowerTreasure
		/// <summary>
		/// Forwards with a null error handler, cancel hook and progress callback. Failures
		/// therefore reach ErrorHandler, and no progress is reported.
		/// </summary>
		public IEnumerator GetTowerTreasure(Action<GetTowerTreasureResponse> success)
		{
			return GetTowerTreasure(success, null, null, null);
		}

		/// <summary>
		/// Follows the same request, decode and dispatch sequence as GetTowerTop. It posts an empty
		/// argument object to /GetTowerTreasure and parses with GetTowerTreasureResponse.Parse.
		/// </summary>
		public IEnumerator GetTowerTreasure(Action<GetTowerTreasureResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/GetTowerTreasure";
			dataContainer.addDebugLog("/GetTowerTreasure");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			// Every value PostTextFromWww yields is forwarded unchanged; this method adds no
			// yields of its own.
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			// The closing progress call runs even when errorWWW was set, so a progress bar reaches
			// 1 before the failure is reported.
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			// By this point the callbacks have finished writing text and errorWWW, so the delegate
			// sees their final values.
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					// Convert.FromBase64String throws FormatException on input that is not valid
					// Base64. Here that would happen inside the worker delegate, not in the
					// coroutine.
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						// error here is the handler after the null check above, captured by this
						// lambda.
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Same dispatch as GetTowerTop, but typed for GetTowerTreasureResponse.
					this.ParseResponse<global::CalreTo.LordeNo.GetTowerTreasureResponse>("GetTowerTreasure", text, new global::System.Func<LitJson.JsonData, GetTowerTreasureResponse>(GetTowerTreasureResponse.Parse), delegate(GetTowerTreasureResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region GetTowerEnemy
		/// <summary>
		/// Convenience overload that leaves failures to ErrorHandler and reports no progress.
		/// </summary>
		public IEnumerator GetTowerEnemy(Action<GetTowerEnemyResponse> success)
		{
			return GetTowerEnemy(success, null, null, null);
		}

		/// <summary>
		/// Posts to /GetTowerEnemy with no fields. Only the endpoint string, the log entry and the
		/// response type differ from GetTowerTreasure.
		/// </summary>
		public IEnumerator GetTowerEnemy(Action<GetTowerEnemyResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/GetTowerEnemy";
			dataContainer.addDebugLog("/GetTowerEnemy");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					// Whatever PostTextFromWww yields, such as a wait object, reaches the caller's
					// scheduler unchanged.
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					// The 512000-byte scratch array is allocated on every call, separate from the
					// Base64-decoded array it is copied from.
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
				if (dataContainer.EnableVerboseDebugLog)
				{
					Debug.Log("text      : " + text);
				}
				if (error == null)
				{
					error = ErrorHandler;
				}
				// On an error the else branch is skipped, so success is never called for that
				// request.
				if (errorWWW != null)
				{
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					this.ParseResponse<global::CalreTo.LordeNo.GetTowerEnemyResponse>("GetTowerEnemy", text, new global::System.Func<LitJson.JsonData, GetTowerEnemyResponse>(GetTowerEnemyResponse.Parse), delegate(GetTowerEnemyResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region ChangeTowerEnemy
		/// <summary>
		/// Convenience overload; the default ErrorHandler takes any failure.
		/// </summary>
		public IEnumerator ChangeTowerEnemy(Action<ChangeTowerEnemyResponse> success)
		{
			return ChangeTowerEnemy(success, null, null, null);
		}

		/// <summary>
		/// Posts an empty body to /ChangeTowerEnemy and parses the reply with
		/// ChangeTowerEnemyResponse.Parse.
		/// </summary>
		public IEnumerator ChangeTowerEnemy(Action<ChangeTowerEnemyResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/ChangeTowerEnemy";
			dataContainer.addDebugLog("/ChangeTowerEnemy");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			// The worker delegate captures success, error, path and args from this call, so each
			// call decodes its own response.
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Typed dispatch for ChangeTowerEnemyResponse, with the same error handler
					// fallback.
					this.ParseResponse<global::CalreTo.LordeNo.ChangeTowerEnemyResponse>("ChangeTowerEnemy", text, new global::System.Func<LitJson.JsonData, ChangeTowerEnemyResponse>(ChangeTowerEnemyResponse.Parse), delegate(ChangeTowerEnemyResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region SetTowerDeckRecommend
		/// <summary>
		/// Forwards with nulls, so a null cancel hook and progress callback go to PostTextFromWww.
		/// </summary>
		public IEnumerator SetTowerDeckRecommend(Action<SetTowerDeckRecommendResponse> success)
		{
			return SetTowerDeckRecommend(success, null, null, null);
		}

		/// <summary>
		/// Unlike GetTowerTop and GetTowerEnemy, throwIfCancelRequested and reportProgress have no
		/// defaults here, so a direct call must pass all four arguments.
		/// </summary>
		public IEnumerator SetTowerDeckRecommend(Action<SetTowerDeckRecommendResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/SetTowerDeckRecommend";
			dataContainer.addDebugLog("/SetTowerDeckRecommend");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Parses with SetTowerDeckRecommendResponse.Parse.
					this.ParseResponse<global::CalreTo.LordeNo.SetTowerDeckRecommendResponse>("SetTowerDeckRecommend", text, new global::System.Func<LitJson.JsonData, SetTowerDeckRecommendResponse>(SetTowerDeckRecommendResponse.Parse), delegate(SetTowerDeckRecommendResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region SetTowerDeckAttack
		/// <summary>
		/// Passes userCardId and pos through and uses the default handling for errors and progress.
		/// </summary>
		public IEnumerator SetTowerDeckAttack(long userCardId, int pos, Action<SetTowerDeckAttackResponse> success)
		{
			return SetTowerDeckAttack(userCardId, pos, success, null, null, null);
		}

		/// <summary>
		/// Unlike the other calls so far, this one sends two request fields; its last two
		/// parameters have no defaults.
		/// </summary>
		public IEnumerator SetTowerDeckAttack(long userCardId, int pos, Action<SetTowerDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/SetTowerDeckAttack";
			dataContainer.addDebugLog("/SetTowerDeckAttack");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			// Example: userCardId 42 and pos 3 give an args object that serialises as
			// {"user_card_id":42,"pos":3}. That JSON also appears in the debug-build error
			// message.
			args["user_card_id"] = userCardId;
			args["pos"] = pos;
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						// For the example above, a debug-build failure message is
						// DefaultErrorMessage, a newline, BaseUrl + "/SetTowerDeckAttack", a
						// space, the JSON arguments, a newline and the raw error.
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Parses with SetTowerDeckAttackResponse.Parse.
					this.ParseResponse<global::CalreTo.LordeNo.SetTowerDeckAttackResponse>("SetTowerDeckAttack", text, new global::System.Func<LitJson.JsonData, SetTowerDeckAttackResponse>(SetTowerDeckAttackResponse.Parse), delegate(SetTowerDeckAttackResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region SetTowerAllUnitRecovery
		/// <summary>
		/// Forwards with nulls for the error handler, cancel hook and progress callback.
		/// </summary>
		public IEnumerator SetTowerAllUnitRecovery(Action<SetTowerAllUnitRecoveryResponse> success)
		{
			return SetTowerAllUnitRecovery(success, null, null, null);
		}

		/// <summary>
		/// Sends an empty body to /SetTowerAllUnitRecovery; like SetTowerDeckAttack, its last two
		/// parameters have no defaults.
		/// </summary>
		public IEnumerator SetTowerAllUnitRecovery(Action<SetTowerAllUnitRecoveryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/SetTowerAllUnitRecovery";
			dataContainer.addDebugLog("/SetTowerAllUnitRecovery");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Typed dispatch for SetTowerAllUnitRecoveryResponse.
					this.ParseResponse<global::CalreTo.LordeNo.SetTowerAllUnitRecoveryResponse>("SetTowerAllUnitRecovery", text, new global::System.Func<LitJson.JsonData, SetTowerAllUnitRecoveryResponse>(SetTowerAllUnitRecoveryResponse.Parse), delegate(SetTowerAllUnitRecoveryResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region TowerStartQuest
		/// <summary>
		/// Passes targetUserId and action through unchanged, with default error and progress
		/// handling.
		/// </summary>
		public IEnumerator TowerStartQuest(long targetUserId, int action, Action<TowerStartQuestResponse> success)
		{
			return TowerStartQuest(targetUserId, action, success, null, null, null);
		}

		/// <summary>
		/// Both trailing parameters default to null here, so a call may pass only the error
		/// handler.
		/// </summary>
		public IEnumerator TowerStartQuest(long targetUserId, int action, Action<TowerStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if (reportProgress != null)
			{
				reportProgress(0f);
			}
			string path = "/TowerStartQuest";
			dataContainer.addDebugLog("/TowerStartQuest");
			global::LitJson.JsonData args = new global::LitJson.JsonData();
			// Field names are the snake_case keys sent in the body: target_user_id holds the long
			// and action holds the int.
			args["target_user_id"] = targetUserId;
			args["action"] = action;
			global::System.String text = null;
			global::ApiWwwError errorWWW = null;
			global::System.Int32 cryptflag = 0;
			cryptflag = 1;
			global::System.Collections.IEnumerable w = PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, delegate(string x)
			{
				text = x;
			}, delegate(ApiWwwError x)
			{
				errorWWW = x;
			});
			global::System.Collections.IEnumerator enumerator = w.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var x = enumerator.Current;
					yield return x;
				}
			}
			finally
			{
				global::System.IDisposable x;
				global::System.IDisposable disposable = x = enumerator as global::System.IDisposable;
				if (x != null)
				{
					disposable.Dispose();
				}
			}
			if (reportProgress != null)
			{
				reportProgress(1f);
			}
			ThreadUtil.runOnWorkerThread(delegate
			{
				global::System.Byte[] buffer = null;
				if (text != null)
				{
					buffer = global::System.Convert.FromBase64String(text);
					global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer);
					global::System.IO.MemoryStream memoryStream2 = new global::System.IO.MemoryStream();
					global::Ionic.Zlib.ZlibStream zlibStream = new global::Ionic.Zlib.ZlibStream(memoryStream2, global::Ionic.Zlib.CompressionMode.Decompress, true);
					buffer = new global::System.Byte[512000];
					global::System.Int32 num = memoryStream.Read(buffer, 0, buffer.Length);
					zlibStream.Write(buffer, 0, num);
					zlibStream.Flush();
					text = global::System.Text.Encoding.UTF8.GetString(memoryStream2.ToArray());
				}
				buffer = null;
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
					ThreadUtil.runOnMainThread(delegate
					{
						Debug.Log("errorText : " + errorWWW.error);
						error(TIMEOUT, DefaultErrorMessage + ((!Debug.isDebugBuild) ? string.Empty : ("\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error)), null, errorWWW);
					});
					dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else
				{
					// Parses with TowerStartQuestResponse.Parse and hands the result to success.
					this.ParseResponse<global::CalreTo.LordeNo.TowerStartQuestResponse>("TowerStartQuest", text, new global::System.Func<LitJson.JsonData, TowerStartQuestResponse>(TowerStartQuestResponse.Parse), delegate(TowerStartQuestResponse x)
					{
						success(x);
					}, error);
				}
			});
		}
		#endregion

		#region TowerProcessQuest
		/// <summary>
		/// Forwards to the four-argument overload with a null error handler, cancel hook and
		/// progress callback, so failures fall back to ErrorHandler.
		/// </summary>
		public IEnumerator TowerProcessQuest(Action<TowerProcessQuestResponse> success)
		{
			return TowerProcessQuest(success, null, null, null);
		}
		#endregion

	}
}

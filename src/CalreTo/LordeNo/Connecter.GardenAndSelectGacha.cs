/*
 * Sends one POST request per server endpoint and hands the decoded reply to a typed parser,
 * through coroutine-style iterators on the Connecter partial class. Each full method builds a
 * JsonData argument object and yields every step of PostTextFromWww, so the caller's coroutine
 * drives the transfer. The reply text or an ApiWwwError comes back through two callbacks. A worker
 * thread then turns the Base64 reply into plain text, either with RC4Util.Cipher and shared_key or
 * by zlib inflation, and either reports a TIMEOUT error on the main thread or calls ParseResponse
 * with the endpoint's Parse method. Short overloads only forward to the full ones with a null
 * error handler, cancel check and progress callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Linq;

using System.IO;
using LitJson;

using LitJson.CalreTo;

using Ionic;
using Ionic.Zlib;

namespace CalreTo.LordeNo
{
    public partial class Connecter : ConnecterInterface, IResponseRaiser
    {
		/// <summary>
		/// TowerProcessQuest
		/// </summary>
		public IEnumerator TowerProcessQuest(Action<TowerProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// Progress is reported as 0 before the request and 1 after the last step, and a null
			// reportProgress skips both. Any values in between come only from PostTextFromWww,
			// which receives the same delegate.
			if(reportProgress != null) reportProgress(0f);

			// The path is kept in a local because it is appended to BaseUrl for the request and
			// also echoed into the debug-build error message.
			var path = "/TowerProcessQuest";
			
			dataContainer.addDebugLog("/TowerProcessQuest");
			
			// This endpoint takes no arguments, so the request is posted with an empty JsonData.
			var args = new JsonData();
			
			// text and errorWWW start as null and are filled only by the two callbacks given to
			// PostTextFromWww. After the loop, a non-null errorWWW alone decides the error path,
			// whatever text holds.
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			// The flag goes straight into PostTextFromWww, and every method here passes 1.
			cryptflag = 1;//暗号化対象
			
			// Because the method is an iterator, nothing runs until the caller starts enumerating
			// it. Re-yielding each step makes the caller's coroutine wait for the transfer to end
			// before any decoding starts.
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			// Decoding, logging and parsing all run inside this worker-thread callback. The
			// iterator ends right after scheduling it, so finishing the coroutine does not mean
			// the response has been handled.
			ThreadUtil.runOnWorkerThread(()=>{

			



			if(dataContainer.EnableVerboseDebugLog)
			{
				// With verbose logging on, the reply is logged both before and after decoding, so
				// the raw Base64 can be compared with the plain text.
				Debug.Log("encText    : " + text);
			}
			if(text != null)
			{
				// The reply is Base64. The decoded bytes are transformed in place by
				// RC4Util.Cipher with shared_key and then read as UTF-8, leaving the plain reply
				// in text. A null text, as after a failed transfer, skips this block.
				byte[] decryptBytes = System.Convert.FromBase64String(text);
				RC4Util.Cipher(ref decryptBytes, shared_key);
				text = System.Text.Encoding.UTF8.GetString(decryptBytes);
			}
			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			// The fallback is chosen here, after the request, so a null error argument means
			// this.ErrorHandler receives both transfer errors and whatever ParseResponse reports.
			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				// The error callback is posted to the main thread. Every transfer failure uses the
				// TIMEOUT code and a null third argument, and only a debug build appends the URL,
				// the argument JSON and the raw error text to DefaultErrorMessage.
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				// After a transfer error, the error text, dataContainer.UserID and the encoded
				// public key are appended to the debug log, which is then saved.
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// ParseResponse gets the endpoint name, the decoded text, this endpoint's Parse
				// method, a wrapper around success, and the handler resolved above.
				this.ParseResponse("TowerProcessQuest", 
								   text,
								   TowerProcessQuestResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//TowerProcessQuest


		/// <summary>
		/// TowerClearQuest
		/// </summary>
		public IEnumerator TowerClearQuest(	int clearTime,
											int result,
											int totalBp,
											IEnumerable<string> cardHp,
											Action<TowerClearQuestResponse> success)
		{
			// Returns the full overload's iterator without starting it. The caller still has to
			// run it, and it then uses the default error handler with no cancel check or progress
			// reporting.
			return this.TowerClearQuest(clearTime,
											   result,
											   totalBp,
											   cardHp,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// TowerClearQuest
		/// </summary>
		public IEnumerator TowerClearQuest(	int clearTime,
											int result,
											int totalBp,
											IEnumerable<string> cardHp,
											Action<TowerClearQuestResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/TowerClearQuest";
			
			dataContainer.addDebugLog("/TowerClearQuest");
			
			var args = new JsonData();
			// The four values go in under snake_case keys, and cardHp is converted with ToJsonData
			// before it is stored.
			args["clear_time"] = clearTime;	
			args["result"] = result;	
			args["total_bp"] = totalBp;	
			args["card_hp"] = cardHp.ToJsonData();	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			// This endpoint's reply is Base64 of zlib-compressed data rather than the cipher form
			// used by TowerProcessQuest.
			byte[] decBytes = null;
			if(text != null)
			{
				decBytes = Convert.FromBase64String(text);
				
				// Inflation works by writing the compressed bytes into a ZlibStream in Decompress
				// mode, which sends the inflated bytes on to memory_stream. The true argument
				// leaves memory_stream open, so ToArray can still read it afterwards.
				var read_stream = new MemoryStream(decBytes);
				var memory_stream = new MemoryStream();
				var zlib_stream = new ZlibStream(memory_stream, Ionic.Zlib.CompressionMode.Decompress, true);
				// decBytes is reused as a fixed 512000-byte read buffer. One Read copies the
				// smaller of the payload length and 512000, so for a 3000-byte payload len is 3000
				// and all of it is written to the zlib stream.
				decBytes = new byte[512000]; // 解凍に必要なバイト数 ここでは適当な数値
				var len = read_stream.Read(decBytes, 0, decBytes.Length);
				zlib_stream.Write(decBytes, 0, len);
				// Flush pushes the inflated bytes into memory_stream before its contents are read
				// as UTF-8.
				zlib_stream.Flush();

				text = System.Text.Encoding.UTF8.GetString(memory_stream.ToArray());
			}
			// decBytes is cleared once inflation is over, and text now holds either the plain
			// reply or still null.
			decBytes = null;



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			// Uses the same fallback as TowerProcessQuest: a null error becomes this.ErrorHandler
			// for both outcomes.
			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					// Gives the same main-thread report as TowerProcessQuest, with the TIMEOUT
					// code and debug-only request details.
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The inflated text is parsed with TowerClearQuestResponse.Parse, and success is
				// called through ParseResponse.
				this.ParseResponse("TowerClearQuest", 
								   text,
								   TowerClearQuestResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//TowerClearQuest


		/// <summary>
		/// GetGardenTop
		/// </summary>
		public IEnumerator GetGardenTop(Action<GetGardenTopResponse> success)
		{
			// Forwards with a null error handler, cancel check and progress callback. The returned
			// iterator still has to be run by the caller.
			return this.GetGardenTop(success, 
											   null, null, null);
		}

		/// <summary>
		/// GetGardenTop
		/// </summary>
		public IEnumerator GetGardenTop(Action<GetGardenTopResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/GetGardenTop";
			
			dataContainer.addDebugLog("/GetGardenTop");
			
			// Like TowerProcessQuest, this endpoint posts an empty argument object.
			var args = new JsonData();
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			byte[] decBytes = null;
			if(text != null)
			{
				// Uses the same zlib inflation as TowerClearQuest, with the same 512000-byte limit
				// on the single Read.
				decBytes = Convert.FromBase64String(text);
				
				var read_stream = new MemoryStream(decBytes);
				var memory_stream = new MemoryStream();
				var zlib_stream = new ZlibStream(memory_stream, Ionic.Zlib.CompressionMode.Decompress, true);
				decBytes = new byte[512000]; // 解凍に必要なバイト数 ここでは適当な数値
				var len = read_stream.Read(decBytes, 0, decBytes.Length);
				zlib_stream.Write(decBytes, 0, len);
				zlib_stream.Flush();

				text = System.Text.Encoding.UTF8.GetString(memory_stream.ToArray());
			}
			decBytes = null;



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The inflated text goes to GetGardenTopResponse.Parse through ParseResponse.
				this.ParseResponse("GetGardenTop", 
								   text,
								   GetGardenTopResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//GetGardenTop


		/// <summary>
		/// AddGardenMana
		/// </summary>
		public IEnumerator AddGardenMana(int treeId,
											int count,
											Action<AddGardenManaResponse> success)
		{
			// Forwards treeId and count unchanged, with no error handler, cancel check or progress
			// callback.
			return this.AddGardenMana(treeId,
											   count,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// AddGardenMana
		/// </summary>
		public IEnumerator AddGardenMana(int treeId,
											int count,
											Action<AddGardenManaResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/AddGardenMana";
			
			dataContainer.addDebugLog("/AddGardenMana");
			
			var args = new JsonData();
			// tree_id and count are the only two arguments, both sent as JSON numbers.
			args["tree_id"] = treeId;	
			args["count"] = count;	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			byte[] decBytes = null;
			if(text != null)
			{
				// Like TowerClearQuest, the reply is Base64 of zlib data and is inflated into
				// memory_stream before being read as UTF-8.
				decBytes = Convert.FromBase64String(text);
				
				var read_stream = new MemoryStream(decBytes);
				var memory_stream = new MemoryStream();
				var zlib_stream = new ZlibStream(memory_stream, Ionic.Zlib.CompressionMode.Decompress, true);
				decBytes = new byte[512000]; // 解凍に必要なバイト数 ここでは適当な数値
				var len = read_stream.Read(decBytes, 0, decBytes.Length);
				zlib_stream.Write(decBytes, 0, len);
				zlib_stream.Flush();

				text = System.Text.Encoding.UTF8.GetString(memory_stream.ToArray());
			}
			decBytes = null;



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The inflated text goes to AddGardenManaResponse.Parse, with the handler resolved
				// above.
				this.ParseResponse("AddGardenMana", 
								   text,
								   AddGardenManaResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//AddGardenMana


		/// <summary>
		/// UpgradeMana
		/// </summary>
		public IEnumerator UpgradeMana(int manaId,
											int count,
											Action<UpgradeManaResponse> success)
		{
			// Forwards manaId and count unchanged, leaving the error handler, cancel check and
			// progress callback null.
			return this.UpgradeMana(manaId,
											   count,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// UpgradeMana
		/// </summary>
		public IEnumerator UpgradeMana(int manaId,
											int count,
											Action<UpgradeManaResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/UpgradeMana";
			
			dataContainer.addDebugLog("/UpgradeMana");
			
			var args = new JsonData();
			// mana_id and count are the only arguments.
			args["mana_id"] = manaId;	
			args["count"] = count;	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			byte[] decBytes = null;
			if(text != null)
			{
				// This reply is also inflated through the zlib path, read once into the
				// 512000-byte buffer.
				decBytes = Convert.FromBase64String(text);
				
				var read_stream = new MemoryStream(decBytes);
				var memory_stream = new MemoryStream();
				var zlib_stream = new ZlibStream(memory_stream, Ionic.Zlib.CompressionMode.Decompress, true);
				decBytes = new byte[512000]; // 解凍に必要なバイト数 ここでは適当な数値
				var len = read_stream.Read(decBytes, 0, decBytes.Length);
				zlib_stream.Write(decBytes, 0, len);
				zlib_stream.Flush();

				text = System.Text.Encoding.UTF8.GetString(memory_stream.ToArray());
			}
			decBytes = null;



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// UpgradeManaResponse.Parse turns the inflated text into the typed response.
				this.ParseResponse("UpgradeMana", 
								   text,
								   UpgradeManaResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//UpgradeMana


		/// <summary>
		/// GetSelectGachaLineup
		/// </summary>
		public IEnumerator GetSelectGachaLineup(int gachaId,
											Action<GetSelectGachaLineupResponse> success)
		{
			// The full overload gives throwIfCancelRequested and reportProgress null defaults, so
			// a caller can also pass only gachaId, success and an error handler. This shorter form
			// leaves the handler null as well.
			return this.GetSelectGachaLineup(gachaId,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// GetSelectGachaLineup
		/// </summary>
		public IEnumerator GetSelectGachaLineup(int gachaId,
											Action<GetSelectGachaLineupResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/GetSelectGachaLineup";
			
			dataContainer.addDebugLog("/GetSelectGachaLineup");
			
			var args = new JsonData();
			// gacha_id is the only argument.
			args["gacha_id"] = gachaId;	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			byte[] decBytes = null;
			if(text != null)
			{
				// The lineup reply uses the zlib path, not the cipher path used by the two
				// unit-list endpoints below.
				decBytes = Convert.FromBase64String(text);
				
				var read_stream = new MemoryStream(decBytes);
				var memory_stream = new MemoryStream();
				var zlib_stream = new ZlibStream(memory_stream, Ionic.Zlib.CompressionMode.Decompress, true);
				decBytes = new byte[512000]; // 解凍に必要なバイト数 ここでは適当な数値
				var len = read_stream.Read(decBytes, 0, decBytes.Length);
				zlib_stream.Write(decBytes, 0, len);
				zlib_stream.Flush();

				text = System.Text.Encoding.UTF8.GetString(memory_stream.ToArray());
			}
			decBytes = null;



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// GetSelectGachaLineupResponse.Parse receives the inflated text.
				this.ParseResponse("GetSelectGachaLineup", 
								   text,
								   GetSelectGachaLineupResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//GetSelectGachaLineup


		/// <summary>
		/// SelectGachaGetUnitList
		/// </summary>
		public IEnumerator SelectGachaGetUnitList(int gachaId,
											Action<SelectGachaGetUnitListResponse> success)
		{
			// Forwards gachaId, leaving the error handler, cancel check and progress callback
			// null.
			return this.SelectGachaGetUnitList(gachaId,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// SelectGachaGetUnitList
		/// </summary>
		public IEnumerator SelectGachaGetUnitList(int gachaId,
											Action<SelectGachaGetUnitListResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/SelectGachaGetUnitList";
			
			dataContainer.addDebugLog("/SelectGachaGetUnitList");
			
			var args = new JsonData();
			// This call sends the same single gacha_id argument as GetSelectGachaLineup.
			args["gacha_id"] = gachaId;	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			// This endpoint goes back to the cipher form: the reply is logged raw, Base64-decoded
			// and passed through RC4Util.Cipher with shared_key instead of being inflated.
			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			if(text != null)
			{
				// The byte array is changed in place through ref, so the same array is then read
				// as UTF-8.
				byte[] decryptBytes = System.Convert.FromBase64String(text);
				RC4Util.Cipher(ref decryptBytes, shared_key);
				text = System.Text.Encoding.UTF8.GetString(decryptBytes);
			}
			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// The decrypted text is parsed by SelectGachaGetUnitListResponse.Parse.
				this.ParseResponse("SelectGachaGetUnitList", 
								   text,
								   SelectGachaGetUnitListResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//SelectGachaGetUnitList


		/// <summary>
		/// SelectGachaSetUnitList
		/// </summary>
		public IEnumerator SelectGachaSetUnitList(int gachaId,
											IEnumerable<string> cardIds,
											bool isWrite,
											Action<SelectGachaSetUnitListResponse> success)
		{
			// Forwards gachaId, cardIds and isWrite unchanged, with no error handler, cancel check
			// or progress callback.
			return this.SelectGachaSetUnitList(gachaId,
											   cardIds,
											   isWrite,
											   success, 
											   null, null, null);
		}

		/// <summary>
		/// SelectGachaSetUnitList
		/// </summary>
		public IEnumerator SelectGachaSetUnitList(int gachaId,
											IEnumerable<string> cardIds,
											bool isWrite,
											Action<SelectGachaSetUnitListResponse> success, 
											RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null)
		{
			if(reportProgress != null) reportProgress(0f);

			var path = "/SelectGachaSetUnitList";
			
			dataContainer.addDebugLog("/SelectGachaSetUnitList");
			
			var args = new JsonData();
			args["gacha_id"] = gachaId;	
			// cardIds is converted with ToJsonData, and isWrite is stored as a JSON boolean under
			// is_write.
			args["card_ids"] = cardIds.ToJsonData();	
			args["is_write"] = isWrite;	
			
			string text = null;
			
			ApiWwwError errorWWW = null;

			var cryptflag = 0;
			cryptflag = 1;//暗号化対象
			
			foreach(var step in this.PostTextFromWww(BaseUrl + path,
					   args,
					   throwIfCancelRequested, 
					   reportProgress,
					   cryptflag,
					   x => text = x,
					   x => errorWWW = x))
			{
				yield return step;
			}

			if(reportProgress != null) reportProgress(1f);




			ThreadUtil.runOnWorkerThread(()=>{

			



			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("encText    : " + text);
			}
			if(text != null)
			{
				// The reply is decoded the same way as SelectGachaGetUnitList: Base64, then
				// RC4Util.Cipher with shared_key, then UTF-8.
				byte[] decryptBytes = System.Convert.FromBase64String(text);
				RC4Util.Cipher(ref decryptBytes, shared_key);
				text = System.Text.Encoding.UTF8.GetString(decryptBytes);
			}
			if(dataContainer.EnableVerboseDebugLog)
			{
				Debug.Log("text      : " + text);
			}


			if(error == null) error = this.ErrorHandler;

			if(errorWWW != null)
			{
				ThreadUtil.runOnMainThread(()=>{ 
					Debug.Log("errorText : " + errorWWW.error);
					error(	TIMEOUT, 
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty), 
							null,
							errorWWW);
				});
				
				dataContainer.addDebugLog("ERROR!! " + errorWWW.error);
				dataContainer.addDebugLog("UID=" + dataContainer.UserID);
				dataContainer.addDebugLog("PUB_KEY=" + dataContainer.EncodedPublicKey);
				dataContainer.saveDebugLog();
			}
			else
			{
				// SelectGachaSetUnitListResponse.Parse turns the decrypted text into the typed
				// response, and a transfer error takes the TIMEOUT path above instead.
				this.ParseResponse("SelectGachaSetUnitList", 
								   text,
								   SelectGachaSetUnitListResponse.Parse,
								   x => success(x),
								   error);
			}

			

			} );
		}//SelectGachaSetUnitList


		/// <summary>
		/// GetCardEvoInfo
		/// </summary>
		public IEnumerator GetCardEvoInfo(int cardId,
											Action<GetCardEvoInfoResponse> success)
		{
			// Forwards cardId and success with a null error handler, cancel check and progress
			// callback. The returned iterator does nothing until the caller runs it.
			return this.GetCardEvoInfo(cardId,
											   success, 
											   null, null, null);
		}

	}//Connecter

}//namespace

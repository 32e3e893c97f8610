/*
 * Sends a series of POST requests for gacha scratch panels, step-ups, fortunes, friend and badge
 * caps, missions, guild rankings and news. Each full overload builds a LitJson object from its
 * arguments and relays every item PostTextFromWww yields, so the caller's coroutine runner drives
 * the request. It then queues a worker-thread closure that Base64-decodes the reply and turns it
 * into plain JSON. Most calls run it through RC4Util.Cipher with shared_key, while GetMission and
 * the two Gvg ranking calls inflate it with zlib. Finally the closure either raises error on the
 * main thread or hands the text to ParseResponse. All calls share BaseUrl, shared_key and the
 * dataContainer debug log.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Ionic.Zlib;
using System.IO;
using System.Security.Cryptography.X509Certificates;
namespace CalreTo.LordeNo {
	public partial class Connecter : ConnecterInterface,IResponseRaiser {
	
    	#region private

		/// <summary>
		/// Posts gachaId, scratchPannelId and pos. Progress is reported as 0, then whatever
		/// PostTextFromWww reports, then 1. The result reaches the caller through success or error,
		/// because the enumerator ends as soon as the decoding closure has been handed off.
		/// </summary>
		public IEnumerator SetScratchedPos( int gachaId , int scratchPannelId , int pos , Action<SetScratchedPosResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/SetScratchedPos";
			// The path is recorded in the dataContainer debug log before sending, so a saved log
			// shows which request came just before an error entry.
			dataContainer.addDebugLog("/SetScratchedPos");

// Keys use the server's field names, spelling included. For example, gachaId 3, scratchPannelId 2
// and pos 5 post {"gacha_id":3,"scratch_pannel_id":2,"pos":5}.
LitJson.JsonData args = new LitJson.JsonData();
args["gacha_id"] = gachaId;
args["scratch_pannel_id"] = scratchPannelId;
args["pos"] = pos;

				// Both stay null until a PostTextFromWww callback fills one of them in. The
				// closure below tells success from failure by checking whether errorWWW is set.
				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
// The flag always reaches PostTextFromWww as 1, in every request of this file.
cryptflag = 1;
	
			// Each yielded item is passed straight up, so this coroutine advances only as fast as
			// the request does. The two lambdas write the reply text or the transport error into
			// the locals above.
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			// The closure captures path, args, error and the two result locals. Base64 decoding,
			// cipher work and parsing all run inside it on a worker thread, not on the caller's
			// thread.
			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					// Only whether shared_key is set is printed, never its contents.
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				// Decoding is skipped when no text arrived, for instance after a transport error,
				// so FromBase64String is never handed null.
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					// RC4Util.Cipher takes the array by ref together with shared_key. Whatever
					// array it leaves in encodedByte is what gets read back as UTF-8.
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				// Reassigning the captured parameter makes ErrorHandler the target of both the
				// transport branch and ParseResponse whenever the caller passed null.
				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					// The error callback is marshalled to the main thread. Debug builds append the
					// URL, the argument JSON and the transport text, so gacha 3, panel 2, pos 5
					// gives DefaultErrorMessage + "\n" + BaseUrl + "/SetScratchedPos
					// {"gacha_id":3,"scratch_pannel_id":2,"pos":5}\n" + the error text. Other
					// builds show DefaultErrorMessage alone.
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						// Every transport failure is reported with the TIMEOUT code whatever its
						// cause, with null as the third argument and the ApiWwwError as the
						// fourth.
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
// These lines run on the worker thread without waiting for the queued callback. They store the
// error text, user ID and encoded public key, then persist the debug log.
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// ParseResponse receives the decrypted text, the response type's Parse method
					// and the already resolved error handler, so errors reported inside the reply
					// go to the same handler as transport errors.
					ParseResponse< SetScratchedPosResponse >( "SetScratchedPos" , encodedText , SetScratchedPosResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			// The enumerator finishes right after this hand-off; nothing in it waits for the
			// closure to run.
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress, so the closure falls back to
		/// ErrorHandler and no progress is reported.
		/// </summary>
		public IEnumerator GetStepUp( int gachaId , Action<GetStepUpResponse> success ) {
			return GetStepUp( gachaId , success , null , null , null );
		}

		/// <summary>
		/// Fetches step-up data for one gacha, following the same request, RC4 and error path as
		/// SetScratchedPos.
		/// </summary>
		public IEnumerator GetStepUp( int gachaId , Action<GetStepUpResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/GetStepUp";
			dataContainer.addDebugLog("/GetStepUp");

LitJson.JsonData args = new LitJson.JsonData();
// For example, gachaId 3 posts {"gacha_id":3} to BaseUrl + "/GetStepUp".
args["gacha_id"] = gachaId;

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						// In a debug build a failed GetStepUp for gacha 3 produces
						// DefaultErrorMessage + "\n" + BaseUrl + "/GetStepUp {"gacha_id":3}\n" +
						// the transport text.
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// The parsed GetStepUpResponse is passed to success unchanged.
					ParseResponse< GetStepUpResponse >( "GetStepUp" , encodedText , GetStepUpResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress; ErrorHandler then handles failures.
		/// </summary>
		public IEnumerator GetFortune( int gachaId , Action<GetFortuneResponse> success ) {
			return GetFortune( gachaId , success , null , null , null );
		}

		/// <summary>
		/// Here throwIfCancelRequested and reportProgress default to null, so the method can be
		/// called with three arguments. error has no default and must be given, even if only as
		/// null.
		/// </summary>
		public IEnumerator GetFortune( int gachaId , Action<GetFortuneResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested = null , Action<float> reportProgress = null ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/GetFortune";
			dataContainer.addDebugLog("/GetFortune");

LitJson.JsonData args = new LitJson.JsonData();
// Only gacha_id is sent, the same single field as GetStepUp.
args["gacha_id"] = gachaId;

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// Parsing goes through GetFortuneResponse.Parse, and the result reaches
					// success only if ParseResponse produces one.
					ParseResponse< GetFortuneResponse >( "GetFortune" , encodedText , GetFortuneResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress to the four-argument overload.
		/// </summary>
		public IEnumerator BuyFriendMax( Action<BuyFriendMaxResponse> success ) {
			return BuyFriendMax( success , null , null , null );
		}

		/// <summary>
		/// Takes no request data besides the success callback; the request, decoding and error
		/// steps match the calls above.
		/// </summary>
		public IEnumerator BuyFriendMax( Action<BuyFriendMaxResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/BuyFriendMax";
			dataContainer.addDebugLog("/BuyFriendMax");

// No keys are added, so an empty JsonData is posted and, on a debug-build failure, rendered by
// ToJson into the message.
LitJson.JsonData args = new LitJson.JsonData();

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// The reply is deciphered with shared_key like the gacha calls before it is
					// parsed as BuyFriendMaxResponse.
					ParseResponse< BuyFriendMaxResponse >( "BuyFriendMax" , encodedText , BuyFriendMaxResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress to the four-argument overload.
		/// </summary>
		public IEnumerator BuyBadgeMax( Action<BuyBadgeMaxResponse> success ) {
			return BuyBadgeMax( success , null , null , null );
		}

		/// <summary>
		/// Same shape as BuyFriendMax: no arguments, RC4 decoding, then BuyBadgeMaxResponse.Parse.
		/// </summary>
		public IEnumerator BuyBadgeMax( Action<BuyBadgeMaxResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/BuyBadgeMax";
			dataContainer.addDebugLog("/BuyBadgeMax");

LitJson.JsonData args = new LitJson.JsonData();

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					ParseResponse< BuyBadgeMaxResponse >( "BuyBadgeMax" , encodedText , BuyBadgeMaxResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress; ErrorHandler covers failures.
		/// </summary>
		public IEnumerator GetMission( Action<GetMissionResponse> success ) {
			return GetMission( success , null , null , null );
		}

		/// <summary>
		/// Posts no arguments. Its reply is zlib-compressed instead of RC4-encrypted, so shared_key
		/// plays no part in decoding it.
		/// </summary>
		public IEnumerator GetMission( Action<GetMissionResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/GetMission";
			dataContainer.addDebugLog("/GetMission");

LitJson.JsonData args = new LitJson.JsonData();

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			// This closure logs no encrypted text or key state; only the inflated text is logged.
			Action kernel = delegate(){
				byte[] encodedByte = null;
				if( encodedText != null ) {
					encodedByte = System.Convert.FromBase64String (encodedText);
					// ms holds the Base64-decoded bytes and mso collects the inflated output. The
					// ZlibStream is in Decompress mode and wraps mso, so compressed bytes go in
					// through Write and plain bytes land in mso, and the true argument keeps mso
					// open for ToArray.
					MemoryStream ms = new MemoryStream (encodedByte);
					MemoryStream mso = new MemoryStream();
					ZlibStream zws = new ZlibStream (mso, CompressionMode.Decompress, true);
					// The decoded bytes are copied into a new 512000-byte array by one Read call,
					// and only the readlen bytes it returns are written to the zlib stream.
					encodedByte = new byte[512000];
					int readlen = ms.Read (encodedByte, 0, encodedByte.Length);
					zws.Write (encodedByte, 0, readlen);
					// Flush runs before mso.ToArray so the inflated output has reached mso when it
					// is turned into a UTF-8 string.
					zws.Flush ();
					encodedText = Encoding.UTF8.GetString (mso.ToArray());
				}
				// The buffer reference is cleared on both paths, whether or not text arrived.
				encodedByte = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// Parsing runs only when no transport error was captured; the inflated JSON
					// goes to GetMissionResponse.Parse.
					ParseResponse< GetMissionResponse >( "GetMission" , encodedText , GetMissionResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes tab, type, year, month and success on, with null error, cancellation and
		/// progress.
		/// </summary>
		public IEnumerator GetGvgMonthRanking( int tab , int type , int year , int month , Action<GetGvgMonthRankingResponse> success ) {
			return GetGvgMonthRanking( tab , type , year , month , success , null , null , null );
		}

		/// <summary>
		/// Posts four integers and inflates the reply with zlib, the same way as GetMission.
		/// </summary>
		public IEnumerator GetGvgMonthRanking( int tab , int type , int year , int month , Action<GetGvgMonthRankingResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/GetGvgMonthRanking";
			dataContainer.addDebugLog("/GetGvgMonthRanking");

LitJson.JsonData args = new LitJson.JsonData();
// For example, tab 1 and type 2 become "tab":1 and "type":2, alongside the year and month fields,
// in the posted object.
args["tab"] = tab;
args["type"] = type;
args["year"] = year;
args["month"] = month;

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				byte[] encodedByte = null;
				if( encodedText != null ) {
					encodedByte = System.Convert.FromBase64String (encodedText);
					MemoryStream ms = new MemoryStream (encodedByte);
					MemoryStream mso = new MemoryStream();
					ZlibStream zws = new ZlibStream (mso, CompressionMode.Decompress, true);
					// The same single Read into a 512000-byte array as in GetMission; readlen
					// bytes are then inflated into mso.
					encodedByte = new byte[512000];
					int readlen = ms.Read (encodedByte, 0, encodedByte.Length);
					zws.Write (encodedByte, 0, readlen);
					zws.Flush ();
					encodedText = Encoding.UTF8.GetString (mso.ToArray());
				}
				encodedByte = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						// Debug builds include all four argument values in the message through
						// args.ToJson().
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					ParseResponse< GetGvgMonthRankingResponse >( "GetGvgMonthRanking" , encodedText , GetGvgMonthRankingResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes null for error, cancellation and progress to the four-argument overload.
		/// </summary>
		public IEnumerator GetGvgRankingHistory( Action<GetGvgRankingHistoryResponse> success ) {
			return GetGvgRankingHistory( success , null , null , null );
		}

		/// <summary>
		/// Posts no arguments and takes the zlib path, like GetMission.
		/// </summary>
		public IEnumerator GetGvgRankingHistory( Action<GetGvgRankingHistoryResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/GetGvgRankingHistory";
			dataContainer.addDebugLog("/GetGvgRankingHistory");

LitJson.JsonData args = new LitJson.JsonData();

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				byte[] encodedByte = null;
				if( encodedText != null ) {
					encodedByte = System.Convert.FromBase64String (encodedText);
					MemoryStream ms = new MemoryStream (encodedByte);
					MemoryStream mso = new MemoryStream();
					ZlibStream zws = new ZlibStream (mso, CompressionMode.Decompress, true);
					encodedByte = new byte[512000];
					// Whatever Read returns in readlen bounds how many compressed bytes are
					// inflated.
					int readlen = ms.Read (encodedByte, 0, encodedByte.Length);
					zws.Write (encodedByte, 0, readlen);
					zws.Flush ();
					encodedText = Encoding.UTF8.GetString (mso.ToArray());
				}
				encodedByte = null;

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// The inflated text is parsed as GetGvgRankingHistoryResponse with the
					// resolved error handler.
					ParseResponse< GetGvgRankingHistoryResponse >( "GetGvgRankingHistory" , encodedText , GetGvgRankingHistoryResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes newsId and success on with null error, cancellation and progress.
		/// </summary>
		public IEnumerator ReadNews( int newsId , Action<ReadNewsResponse> success ) {
			return ReadNews( newsId , success , null , null , null );
		}

		/// <summary>
		/// Marks one news entry, sending only its id, and decodes the reply with RC4Util.Cipher and
		/// shared_key.
		/// </summary>
		public IEnumerator ReadNews( int newsId , Action<ReadNewsResponse> success , RpcoderErrorHandler error , Action throwIfCancelRequested , Action<float> reportProgress ) {
            if( reportProgress != null ) reportProgress( 0.0f );

			string path = "/ReadNews";
			dataContainer.addDebugLog("/ReadNews");

LitJson.JsonData args = new LitJson.JsonData();
// For example, newsId 12 posts {"news_id":12} to BaseUrl + "/ReadNews".
args["news_id"] = newsId;

				string encodedText = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;
cryptflag = 1;
	
			foreach( var x in PostTextFromWww( BaseUrl + path , args , throwIfCancelRequested , reportProgress , cryptflag , x => encodedText = x , x => errorWWW = x ) ) yield return x;

            if( reportProgress != null ) reportProgress( 1.0f );

			Action kernel = delegate(){
				
				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "encText    : " + encodedText );
					Debug.Log( "shared_key : " + ( shared_key != null ? "***" : "null" ) );
				}
				
				if( encodedText != null ) {
					byte[] encodedByte = System.Convert.FromBase64String (encodedText);
					LitJson.CalreTo.RC4Util.Cipher (ref encodedByte, shared_key);
					encodedText = Encoding.UTF8.GetString (encodedByte);
				}

				if (dataContainer.EnableVerboseDebugLog) {
					Debug.Log( "text      : " + encodedText );
				}

				if (error == null)
				{
					error = ErrorHandler;
				}
								
				// エラー回りの仕様を統一する
				//
				//事前にエラーがないかを確認する
				//（通信エラーなど）
				//事前エラーがある場合はエラーのみを返して終了
				//前エラーがない場合は処理を進め、エラー情報をパース
				//中エラーがあればエラーを返して終了。
				//エラーがない場合は正常に処理を終了
				
				if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( delegate(){
						Debug.Log ("errorText : " + errorWWW.error );
						error (TIMEOUT , DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty) , null , errorWWW );
					});
dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
dataContainer.addDebugLog("UID="+dataContainer.UserID);
dataContainer.addDebugLog("PUB_KEY="+dataContainer.EncodedPublicKey);
dataContainer.saveDebugLog();
				} else {
					// The parsed ReadNewsResponse is forwarded to success.
					ParseResponse< ReadNewsResponse >( "ReadNews" , encodedText , ReadNewsResponse.Parse , x => {
						success( x );
					} , error);
				}
			};
			ThreadUtil.runOnWorkerThread (kernel);
		}
		
		/// <summary>
		/// Passes deviceType and success on, with null for error, cancellation and progress, to a
		/// five-argument overload.
		/// </summary>
		public IEnumerator GetPaymentItemListRakuten( int deviceType , Action<GetPaymentItemListRakutenResponse> success ) {
			return GetPaymentItemListRakuten( deviceType , success , null , null , null );
		}
		
		#endregion
	}
}

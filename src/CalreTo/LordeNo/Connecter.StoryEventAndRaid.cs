/*
 * Requests story-event, event-shop and raid data from the game server as Unity coroutines,
 * following the same send, decode and parse steps as the other Connecter methods. The main
 * difference is a single variable, text: PostTextFromWww's callback first fills it with the Base64
 * reply, and the worker thread then overwrites it with the decoded JSON. Most replies are inflated
 * with zlib through a 512000-byte buffer. The two story-event shop calls instead decode their
 * reply with RC4Util.Cipher and shared_key. A transport failure skips parsing: the error handler
 * is called on the main thread with TIMEOUT, and the debug log is saved.
 */
using System;
using System.Collections;
using System.IO;

using LitJson;

using UnityEngine;

namespace CalreTo.LordeNo {
	public partial class Connecter : ConnecterInterface, IResponseRaiser {

/// <summary>
/// Posts an empty body and yields each transfer step, so the caller must keep enumerating the
/// iterator until the request completes.
/// </summary>
public IEnumerator GetEventExtraTop( Action<GetEventExtraTopResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetEventExtraTop";

			dataContainer.addDebugLog ("/GetEventExtraTop");
			var args = new JsonData();
			// text holds the raw Base64 reply after the loop and the decoded JSON after the
			// worker-thread branch, so any code placed between the two steps sees different
			// contents.
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			// Each step of PostTextFromWww is yielded as the coroutine's own step; the callbacks
			// set text on success and errorWWW on failure.
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			// The lambda captures text, errorWWW, error, args and path, and runs on a worker
			// thread so that Base64 decoding and inflation do not block the main thread.
			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	// The decoded bytes feed memory1; memory2 receives the inflated output, which the ZlibStream
	// writes into while leaving memory2 open.
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			// A single Read copies up to 512000 bytes into the buffer; a 4000-byte compressed
			// payload gives lenght = 4000, and all of it is written to the ZlibStream.
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			// Flush moves the inflated bytes into memory2 before they are read as UTF-8 and stored
			// back into text.
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				// On the zlib path only the decoded text is logged, and only when verbose logging
				// is on.
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				// The captured parameter is reassigned here, so the main-thread callback and
				// ParseResponse both use ErrorHandler when the caller passed none.
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						// The code is always TIMEOUT. A debug build appends the URL, the JSON body
						// and the raw error on separate lines; for example "…\n" + BaseUrl +
						// "/GetEventExtraTop {}\n" + the error text.
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					// Logs the failure with the user ID and the encoded public key, then persists
					// the log with saveDebugLog.
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					// ParseResponse receives the decoded text, GetEventExtraTopResponse.Parse and
					// a lambda that forwards the parsed object to success.
					ParseResponse<GetEventExtraTopResponse>( "GetEventExtraTop", text, GetEventExtraTopResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// default(...) for these delegate types is null, so this behaves like passing null for error,
/// cancellation and progress.
/// </summary>
public IEnumerator GetStoryEventTop( int questlistEventId, Action<GetStoryEventTopResponse> success ) {
	return GetStoryEventTop(  questlistEventId, success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

public IEnumerator GetStoryEventTop( int questlistEventId, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetStoryEventTop";

			dataContainer.addDebugLog ("/GetStoryEventTop");
			var args = new JsonData();
			// questlistEventId = 101 posts {"questlist_event_id":101}; the reply is zlib-inflated.
			args["questlist_event_id"] = questlistEventId;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetStoryEventTopResponse>( "GetStoryEventTop", text, GetStoryEventTopResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards with null error, cancellation and progress.
/// </summary>
public IEnumerator GetStoryEventTop2( Action<GetStoryEventTop2Response> success ) {
	return GetStoryEventTop2(  success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// Posts an empty body; the reply takes the zlib path.
/// </summary>
public IEnumerator GetStoryEventTop2( Action<GetStoryEventTop2Response> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetStoryEventTop2";

			dataContainer.addDebugLog ("/GetStoryEventTop2");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetStoryEventTop2Response>( "GetStoryEventTop2", text, GetStoryEventTop2Response.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards with null error, cancellation and progress.
/// </summary>
public IEnumerator GetStoryEvent2ShopList( Action<GetStoryEvent2ShopListResponse> success ) {
	return GetStoryEvent2ShopList(  success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// This is one of the two methods in this file whose reply is decoded with RC4Util.Cipher instead
/// of zlib.
/// </summary>
public IEnumerator GetStoryEvent2ShopList( Action<GetStoryEvent2ShopListResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetStoryEvent2ShopList";

			dataContainer.addDebugLog ("/GetStoryEvent2ShopList");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
// On this path the Base64 reply is logged before decoding and the decoded text after it, while
// verbose logging is on.
if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "encText    : " + text );
if(text != null) {
 byte[] bytes = System.Convert.FromBase64String(text);
 // Cipher transforms bytes in place through ref using shared_key before the UTF-8 read overwrites
 // text.
 LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
 text = System.Text.Encoding.UTF8.GetString(bytes);
}
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetStoryEvent2ShopListResponse>( "GetStoryEvent2ShopList", text, GetStoryEvent2ShopListResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards the shop id and amount with null error, cancellation and progress.
/// </summary>
public IEnumerator BuyStoryEvent2ShopItem( int shopId, int amount, Action<BuyStoryEvent2ShopItemResponse> success ) {
	return BuyStoryEvent2ShopItem(  shopId,  amount, success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// shopId = 4, amount = 1 posts {"shop_id":4,"amount":1}; the reply is decoded with RC4Util.Cipher,
/// like the shop list.
/// </summary>
public IEnumerator BuyStoryEvent2ShopItem( int shopId, int amount, Action<BuyStoryEvent2ShopItemResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/BuyStoryEvent2ShopItem";

			dataContainer.addDebugLog ("/BuyStoryEvent2ShopItem");
			var args = new JsonData();
			args["shop_id"] = shopId;
			args["amount"] = amount;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "encText    : " + text );
if(text != null) {
 byte[] bytes = System.Convert.FromBase64String(text);
 LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
 text = System.Text.Encoding.UTF8.GetString(bytes);
}
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<BuyStoryEvent2ShopItemResponse>( "BuyStoryEvent2ShopItem", text, BuyStoryEvent2ShopItemResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards isReload with null error, cancellation and progress.
/// </summary>
public IEnumerator GetRaidTop( int isReload, Action<GetRaidTopResponse> success ) {
	return GetRaidTop(  isReload, success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// isReload is sent as a JSON integer, so 1 posts {"is_reload":1}; the reply is zlib-inflated.
/// </summary>
public IEnumerator GetRaidTop( int isReload, Action<GetRaidTopResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetRaidTop";

			dataContainer.addDebugLog ("/GetRaidTop");
			var args = new JsonData();
			args["is_reload"] = isReload;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetRaidTopResponse>( "GetRaidTop", text, GetRaidTopResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards with null error, cancellation and progress.
/// </summary>
public IEnumerator GetRaidPrologue( Action<GetRaidPrologueResponse> success ) {
	return GetRaidPrologue(  success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// Posts an empty body; the reply is zlib-inflated like the other raid calls.
/// </summary>
public IEnumerator GetRaidPrologue( Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/GetRaidPrologue";

			dataContainer.addDebugLog ("/GetRaidPrologue");
			var args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<GetRaidPrologueResponse>( "GetRaidPrologue", text, GetRaidPrologueResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards all six quest parameters with null error, cancellation and progress.
/// </summary>
public IEnumerator StartRaidQuest( int raidId, long ownerUserId, int bossSeqId, int deck, string supportId, int boostMode, Action<StartRaidQuestResponse> success ) {
	return StartRaidQuest(  raidId,  ownerUserId,  bossSeqId,  deck,  supportId,  boostMode, success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}

/// <summary>
/// Sends six fields; raidId 2, ownerUserId 9000000000, bossSeqId 1, deck 3, supportId "s",
/// boostMode 0 becomes
/// {"raid_id":2,"owner_user_id":9000000000,"boss_seq_id":1,"deck":3,"support_id":"s","boost_mode":0}.
/// </summary>
public IEnumerator StartRaidQuest( int raidId, long ownerUserId, int bossSeqId, int deck, string supportId, int boostMode, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error = default(RpcoderErrorHandler), Action throwIfCancelRequested = default(Action), Action<float> reportProgress = default(Action<float>) ) {
			if( reportProgress != null ) reportProgress( 0f );
			string path = "/StartRaidQuest";

			dataContainer.addDebugLog ("/StartRaidQuest");
			var args = new JsonData();
			args["raid_id"] = raidId;
			// ownerUserId is a long, so IDs beyond the int range are written to the body without
			// narrowing.
			args["owner_user_id"] = ownerUserId;
			args["boss_seq_id"] = bossSeqId;
			args["deck"] = deck;
			args["support_id"] = supportId;
			args["boost_mode"] = boostMode;
			string text = null;
			ApiWwwError errorWWW = null;
			int cryptflag = 0;
cryptflag = 1;
			foreach( var t in PostTextFromWww( BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag,
			    x => text = x,
			    x => errorWWW = x ) ) yield return t;

			if( reportProgress != null ) reportProgress( 1f );

			ThreadUtil.runOnWorkerThread( () => {
byte[] bytes = null;
if(text != null) {
	bytes = System.Convert.FromBase64String(text);
	MemoryStream memory1 = new MemoryStream(bytes);
			MemoryStream memory2 = new MemoryStream();
			Ionic.Zlib.ZlibStream zStream = new Ionic.Zlib.ZlibStream(memory2, Ionic.Zlib.CompressionMode.Decompress, true);
			
			bytes = new byte[512000];
			int lenght = memory1.Read(bytes, 0, bytes.Length);
			zStream.Write(bytes, 0, lenght);
			zStream.Flush();
			text = System.Text.Encoding.UTF8.GetString(memory2.ToArray());
}
bytes = null;
				if( dataContainer.EnableVerboseDebugLog ) Debug.Log( "text      : " + text );
				if( error == null ) error = ErrorHandler;

					if( errorWWW != null ) {
					ThreadUtil.runOnMainThread( () => {
						Debug.Log( "errorText : " + errorWWW.error );
						error(TIMEOUT,
							DefaultErrorMessage + (Debug.isDebugBuild ? "\n" + BaseUrl + path + " " + args.ToJson() + "\n" + errorWWW.error : string.Empty),
							null, errorWWW );
					} );
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
				} else {
					ParseResponse<StartRaidQuestResponse>( "StartRaidQuest", text, StartRaidQuestResponse.Parse, x => success(x), error );
				}
			} );
		}

/// <summary>
/// Forwards the clear time, four kill counts, the maximum skill chain and the damage, in that
/// order, with default (null) error, cancellation and progress.
/// </summary>
public IEnumerator ClearRaidQuest( int clearTime, int numKilledGoblin, int numKilledSkeleton, int numKilledArmor, int numKilledByKill, int numSkillChainMax, int damage, Action<ClearRaidQuestResponse> success ) {
	return ClearRaidQuest(  clearTime,  numKilledGoblin,  numKilledSkeleton,  numKilledArmor,  numKilledByKill,  numSkillChainMax,  damage, success, default(RpcoderErrorHandler), default(Action), default(Action<float>) );
}
	}
}

/*
 * Sends game requests as POSTs of a JSON argument object to BaseUrl plus a fixed path, then turns
 * the server's Base64 reply into a typed response object. Every full overload follows the same
 * order: report progress 0, log the path, drive PostTextFromWww step by step inside the caller's
 * coroutine, report progress 1, then hand decoding and parsing to a worker thread. Most replies
 * are deciphered in place with shared_key, while the two card-list replies are zlib-inflated
 * instead. Transport failures go to the error handler through the main thread and are recorded in
 * dataContainer's debug log. Otherwise ParseResponse routes the decoded text to success or error.
 */
using UnityEngine;
using System;
using System.Collections;
using Ionic.Zlib;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using LitJson;

namespace CalreTo.LordeNo
{
	public partial class Connecter : ConnecterInterface, IResponseRaiser
	{
		// ----------- start interface API APIs

		public IEnumerator ProcessQuest2(int isSkip, Action<ProcessQuest2Response> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			// Progress is reported as 0 before the request and as 1 once the transfer loop ends,
			// even if that transfer produced an error; a null callback skips both calls.
			if (reportProgress != null) reportProgress (0f);

		
			// The path is kept in a local because the debug-build error message later rebuilds the
			// full URL from BaseUrl and this value.
			string path = "/ProcessQuest2";

			dataContainer.addDebugLog ("/ProcessQuest2");


			JsonData args;
			args = new JsonData();
			// The only argument is is_skip as an int, and the same args object is serialized again
			// into the debug-build error text.
			args["is_skip"] = isSkip;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			// cryptflag ends up 1 for every request here, including the two card-list requests
			// whose replies are inflated rather than deciphered.
			cryptflag = 1;
			// Each step of the POST is yielded straight through, so the caller's coroutine drives
			// the request. text and errorWWW are set only through these two callbacks and are read
			// after the loop completes. throwIfCancelRequested and reportProgress are passed on
			// unchanged.
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			// Everything after the transfer runs on a worker thread, so decoding and parsing stay
			// off the coroutine; the error callback is posted back with runOnMainThread.
			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					// Only a non-null text is decoded, and a null text reaches the later steps as
					// null. For example, 8 Base64 characters give 6 bytes, which Cipher rewrites
					// in place through ref before they are read as UTF-8.
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				// The short overloads pass null here, so this replacement is what makes their
				// failures reach the class-wide ErrorHandler, both for transport errors and for
				// ParseResponse.
				if (error == null) error = this.ErrorHandler;



				// A transport error is reported with the TIMEOUT code whatever its cause. Release
				// builds get DefaultErrorMessage alone, while debug builds append the full URL,
				// the arguments as JSON and the raw error text.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					// These lines run on the worker thread right after the callback is posted, so
					// they may be logged before the handler itself runs. The user id and encoded
					// public key are added before saveDebugLog, and the return then skips parsing
					// entirely.
					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// ParseResponse receives the endpoint name, the decoded text, a factory that
				// builds the typed response from the parsed data, and a wrapper around success.
				// Failures found while parsing go to the same error handler.
				this.ParseResponse<ProcessQuest2Response> ("ProcessQuest2", text, response => ProcessQuest2Response.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success)
		{
			// This overload only forwards questId with null for error, cancellation and progress.
			// The returned enumerator must still be run as a coroutine, because the full
			// overload's body does not start until it is enumerated.
			return ContinueQuest (questId, success, null, null, null);
		}

		public IEnumerator ContinueQuest(int questId, Action<ContinueQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/ContinueQuest";

			dataContainer.addDebugLog ("/ContinueQuest");


			JsonData args;
			args = new JsonData();
			// quest_id carries the id as an int; apart from this key the request and reply
			// handling match ProcessQuest2.
			args["quest_id"] = questId;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					// The reply is deciphered with the same shared_key as every other ciphered
					// endpoint in this class.
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						// The arguments in this debug text hold only quest_id.
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// success is called with the ContinueQuestResponse that
				// ContinueQuestResponse.Parse built.
				this.ParseResponse<ContinueQuestResponse> ("ContinueQuest", text, response => ContinueQuestResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator GameOver(Action<GameOverResponse> success)
		{
			// The full overload runs with the class-wide ErrorHandler, no cancellation check and
			// no progress reporting.
			return GameOver (success, null, null, null);
		}

		public IEnumerator GameOver(Action<GameOverResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/GameOver";

			dataContainer.addDebugLog ("/GameOver");


			JsonData args;
			// GameOver sets no keys, so args stays an empty JsonData, but it is still posted and
			// still appears in the debug-build error text.
			args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				// The handler fallback happens before the errorWWW check, so the TIMEOUT report
				// below always uses the resolved handler.
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// On success the parsed GameOverResponse is passed to success unchanged.
				this.ParseResponse<GameOverResponse> ("GameOver", text, response => GameOverResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator RestHp(Action<RestHpResponse> success)
		{
			// As with GameOver, this overload takes only the success callback.
			return RestHp (success, null, null, null);
		}

		public IEnumerator RestHp(Action<RestHpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/RestHp";

			dataContainer.addDebugLog ("/RestHp");


			JsonData args;
			// RestHp also posts no keys; only the path and response type differ from GameOver.
			args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// Parsing follows the same route as every other endpoint, with
				// RestHpResponse.Parse as the factory.
				this.ParseResponse<RestHpResponse> ("RestHp", text, response => RestHpResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator GetUserCardList(Action<GetUserCardListResponse> success)
		{
			// The full overload runs with null for error, cancellation and progress.
			return GetUserCardList (success, null, null, null);
		}

		public IEnumerator GetUserCardList(Action<GetUserCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/GetUserCardList";

			dataContainer.addDebugLog ("/GetUserCardList");


			JsonData args;
			args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				// b is declared outside the branch so it can be cleared after decoding, whether or
				// not text was present.
				byte[] b = null;
				if (text != null) {
					
					// This reply is not deciphered. The Base64 bytes are treated as a zlib stream
					// and inflated, and no encText line is logged first.
					b = Convert.FromBase64String (text);
					MemoryStream m = new MemoryStream(b);
					MemoryStream o = new MemoryStream();
					// z inflates whatever is written into it and writes the output into o. The
					// true argument leaves o open so ToArray can still read it.
					ZlibStream z = new ZlibStream(o, CompressionMode.Decompress, true);
					
					// The decoded array is replaced by a 512000-byte buffer and copied back out of
					// m with a single Read. For example, a 30-byte decoded payload gives n = 30,
					// and exactly those 30 bytes are written to z.
					b = new byte[512000];
					
					int n = m.Read(b, 0, b.Length);
					z.Write (b, 0, n);
					// Flush pushes inflated bytes still held by z into o before o.ToArray reads
					// them as UTF-8 text.
					z.Flush ();
					
					text = System.Text.Encoding.UTF8.GetString (o.ToArray ());
				}
				
				// Clearing b drops the 512000-byte buffer before parsing starts.
				b = null;
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				// The transport-error path is the same as for the ciphered endpoints, and it runs
				// after the inflate step.
				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// The inflated JSON text goes to GetUserCardListResponse.Parse through
				// ParseResponse.
				this.ParseResponse<GetUserCardListResponse> ("GetUserCardList", text, response => GetUserCardListResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator GetZukanCardList(Action<GetZukanCardListResponse> success)
		{
			// This overload forwards to the full version with null for error, cancellation and
			// progress.
			return GetZukanCardList (success, null, null, null);
		}

		public IEnumerator GetZukanCardList(Action<GetZukanCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/GetZukanCardList";

			dataContainer.addDebugLog ("/GetZukanCardList");


			JsonData args;
			args = new JsonData();
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				byte[] b = null;
				if (text != null) {
					
					// Decoding matches GetUserCardList: Base64, then zlib inflate into o, then
					// UTF-8.
					b = Convert.FromBase64String (text);
					MemoryStream m = new MemoryStream(b);
					MemoryStream o = new MemoryStream();
					ZlibStream z = new ZlibStream(o, CompressionMode.Decompress, true);
					
					b = new byte[512000];
					
					int n = m.Read(b, 0, b.Length);
					z.Write (b, 0, n);
					z.Flush ();
					
					text = System.Text.Encoding.UTF8.GetString (o.ToArray ());
				}
				
				// As in GetUserCardList, the buffer reference is dropped before the verbose log
				// and parsing.
				b = null;
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// The result type here is GetZukanCardListResponse; everything else in the flow
				// matches GetUserCardList.
				this.ParseResponse<GetZukanCardListResponse> ("GetZukanCardList", text, response => GetZukanCardListResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator SetUserName(string name, Action<SetUserNameResponse> success)
		{
			// name is forwarded unchanged along with null error, cancellation and progress
			// callbacks.
			return SetUserName (name, success, null, null, null);
		}

		public IEnumerator SetUserName(string name, Action<SetUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/SetUserName";

			dataContainer.addDebugLog ("/SetUserName");


			JsonData args;
			args = new JsonData();
			// name is placed under the name key exactly as given.
			args["name"] = name;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					// The ciphered reply is handled the same way as in ProcessQuest2.
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// The parsed SetUserNameResponse is handed to success.
				this.ParseResponse<SetUserNameResponse> ("SetUserName", text, response => SetUserNameResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success)
		{
			// profile is forwarded unchanged with null for error, cancellation and progress.
			return SetUserProfile (profile, success, null, null, null);
		}

		public IEnumerator SetUserProfile(string profile, Action<SetUserProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/SetUserProfile";

			dataContainer.addDebugLog ("/SetUserProfile");


			JsonData args;
			args = new JsonData();
			// profile goes under the profile key as given, and the reply takes the ciphered path.
			args["profile"] = profile;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// On success the SetUserProfileResponse reaches success unchanged.
				this.ParseResponse<SetUserProfileResponse> ("SetUserProfile", text, response => SetUserProfileResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success)
		{
			// leaderUserCardId is forwarded unchanged with null for the other callbacks.
			return SetLeaderUserCardId (leaderUserCardId, success, null, null, null);
		}

		public IEnumerator SetLeaderUserCardId(long leaderUserCardId, Action<SetLeaderUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested, Action<float> reportProgress)
		{
			if (reportProgress != null) reportProgress (0f);

		
			string path = "/SetLeaderUserCardId";

			dataContainer.addDebugLog ("/SetLeaderUserCardId");


			JsonData args;
			args = new JsonData();
			// leader_user_card_id is stored as a long, unlike the int ids sent by ProcessQuest2
			// and ContinueQuest.
			args["leader_user_card_id"] = leaderUserCardId;
			string text = null;
			ApiWwwError errorWWW = null;
			var cryptflag = 0;
			cryptflag = 1;
			foreach (var x in PostTextFromWww(BaseUrl + path, args, throwIfCancelRequested, reportProgress, cryptflag, x => text = x, x => errorWWW = x)) yield return x;

			if (reportProgress != null) reportProgress (1f);

			

			ThreadUtil.runOnWorkerThread(delegate() {
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("encText    : " + text);
				if (text != null) {
					var bytes = Convert.FromBase64String(text);
					
					LitJson.CalreTo.RC4Util.Cipher(ref bytes, shared_key);
					text = Encoding.UTF8.GetString(bytes);
				}
				if (dataContainer.EnableVerboseDebugLog) Debug.Log ("text      : " + text);
				if (error == null) error = this.ErrorHandler;



				if (errorWWW != null) {
					ThreadUtil.runOnMainThread(delegate() {
						Debug.Log ("errorText : " + errorWWW.error);
						error(Connecter.TIMEOUT, DefaultErrorMessage + (Debug.isDebugBuild ? ("\n"+BaseUrl+path + " " +  args.ToJson()) + "\n" + errorWWW.error : string.Empty), null, errorWWW);
					});

					dataContainer.addDebugLog ("ERROR!! " + errorWWW.error);
					dataContainer.addDebugLog ("UID=" + dataContainer.UserID);
					dataContainer.addDebugLog ("PUB_KEY=" + dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog ();
					return;
				}


				// The parsed SetLeaderUserCardIdResponse reaches success the same way as in the
				// other endpoints.
				this.ParseResponse<SetLeaderUserCardIdResponse> ("SetLeaderUserCardId", text, response => SetLeaderUserCardIdResponse.Parse (response), x => {
					success (x);
				}, error);
			});
		}

		public IEnumerator SetLeaderUserCardIdEx(int leaderCardId, Action<SetLeaderUserCardIdExResponse> success)
		{
			// This overload forwards the int leaderCardId with null for error, cancellation and
			// progress. It returns the enumerator without starting it, so the caller must still
			// run it as a coroutine.
			return SetLeaderUserCardIdEx (leaderCardId, success, null, null, null);
		}




		// ----------- end interface APIs
	}
}

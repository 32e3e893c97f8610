/*
 * Sends a list of badge ids, as strings, to /PayoutBadge and hands the parsed PayoutBadgeResponse
 * to a callback. The caller drives the enumerator, which yields each PostTextFromWww step.
 * Afterwards a worker thread Base64-decodes the reply, passes it through RC4Util.Cipher with
 * shared_key and reads it as UTF-8, then either parses it or reports the failure on the main
 * thread.
 */
using System;
using LitJson;

namespace CalreTo.LordeNo{

public partial class Connecter {
	#region PayoutBadge

	public System.Collections.IEnumerator PayoutBadge(System.Collections.Generic.IEnumerable<string> userBadgeIds,
		System.Action<PayoutBadgeResponse> success)
	{
		// The three trailing nulls let error fall back to ErrorHandler and give PostTextFromWww no
		// cancellation or progress delegates.
		return PayoutBadge(userBadgeIds,success,null,null,null);
	}
	public System.Collections.IEnumerator PayoutBadge(System.Collections.Generic.IEnumerable<string> userBadgeIds,
		System.Action<PayoutBadgeResponse> success,
		RpcoderErrorHandler error,System.Action throwIfCancelRequested,System.Action<float> reportProgress){
		if(reportProgress!=null) reportProgress(0f);
		
		var path = "/PayoutBadge";
		dataContainer.addDebugLog("/PayoutBadge");
		var args = new JsonData();
		args["user_badge_ids"] = userBadgeIds.ToJsonData();

		string text = null;
		ApiWwwError errorWWW = null;
		int cryptflag = 0;  
		{
			cryptflag = 1;  
		}
		foreach(var x in  PostTextFromWww(
			BaseUrl + path,args,throwIfCancelRequested,reportProgress,cryptflag,
			x => text = x,
			x => errorWWW = x)){
			yield return x;
		}
		
		if(reportProgress!=null) reportProgress(1f);
		ThreadUtil.runOnWorkerThread(()=>{
				//暗号化を戻す

				if(dataContainer.EnableVerboseDebugLog){
					UnityEngine.Debug.Log("encText    : "+text);
				}

				// A null text skips decoding and then reaches either the error branch or
				// ParseResponse as null.
				if(text!=null){
					var clearBytes = System.Convert.FromBase64String(text);           
					LitJson.CalreTo.RC4Util.Cipher( ref clearBytes,shared_key);           
					text = System.Text.Encoding.UTF8.GetString(clearBytes);
				}

				if(dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : "+text);

				if(error==null)error=ErrorHandler;
				if(errorWWW!=null){
					// The handler is invoked through ThreadUtil.runOnMainThread, while the debug
					// log lines below stay on the worker thread.
					ThreadUtil.runOnMainThread(()=>{
						UnityEngine.Debug.Log("errorText : "+errorWWW.error);
						error(TIMEOUT,

							(DefaultErrorMessage) +
							(UnityEngine.Debug.isDebugBuild? "\n"+BaseUrl+path+" "+args.ToJson() + "\n" + errorWWW.error :string.Empty) ,

							null,errorWWW);
					});

					dataContainer.addDebugLog("ERROR!! "+errorWWW.error);
					dataContainer.addDebugLog( "UID="+dataContainer.UserID); 
					dataContainer.addDebugLog( "PUB_KEY="+dataContainer.EncodedPublicKey);
					dataContainer.saveDebugLog();
				}
				else{
					ParseResponse<PayoutBadgeResponse>("PayoutBadge",text,PayoutBadgeResponse.Parse,x=>success(x),error);
				}
			});
	}

	#endregion PayoutBadge
	
}
}

/*
 * Posts several badge ids, kept as strings, together with one card id to /EquipBadgeMulti in a
 * single request. The ids become a JSON value through ToJsonData. The coroutine yields through
 * PostTextFromWww; then, on a worker thread, the reply is Base64-decoded and zlib-inflated and
 * passed to ParseResponse, unless an ApiWwwError was set, in which case the handler is called on
 * the main thread.
 */
using System;
using LitJson;

namespace CalreTo.LordeNo{

public partial class Connecter {
	#region EquipBadgeMulti

	public System.Collections.IEnumerator EquipBadgeMulti(System.Collections.Generic.IEnumerable<string> userBadgeIds,long userCardId,
		System.Action<EquipBadgeMultiResponse> success)
	{
		return EquipBadgeMulti(userBadgeIds,userCardId,success,null,null,null);
	}
	public System.Collections.IEnumerator EquipBadgeMulti(System.Collections.Generic.IEnumerable<string> userBadgeIds,long userCardId,
		System.Action<EquipBadgeMultiResponse> success,
		RpcoderErrorHandler error,System.Action throwIfCancelRequested,System.Action<float> reportProgress){
		if(reportProgress!=null) reportProgress(0f);
		
		var path = "/EquipBadgeMulti";
		dataContainer.addDebugLog("/EquipBadgeMulti");
		var args = new JsonData();
		// The ids go into the body as strings, while EquipBadge sends its single badge id as a
		// long.
		args["user_badge_ids"] = userBadgeIds.ToJsonData();
		args["user_card_id"] = userCardId;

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
			// Each value from PostTextFromWww goes straight to the caller's coroutine runner, and
			// nothing below runs until that sequence ends.
			yield return x;
		}
		
		if(reportProgress!=null) reportProgress(1f);
		ThreadUtil.runOnWorkerThread(()=>{

{
	byte[] encssSource = null;
	if(text!=null){
		encssSource = Convert.FromBase64String(text);
		var m_Src = new System.IO.MemoryStream(encssSource);
		var ms_Dest = new System.IO.MemoryStream();
		var zss_Dest = new Ionic.Zlib.ZlibStream(ms_Dest, Ionic.Zlib.CompressionMode.Decompress, true);

		encssSource =  new byte[512000]; //500KB
		int size = m_Src.Read( encssSource, 0, encssSource.Length );
		zss_Dest.Write( encssSource, 0,  size );
		zss_Dest.Flush();

		text = System.Text.Encoding.UTF8.GetString(ms_Dest.ToArray());
	}
	encssSource=null;
}

				if(dataContainer.EnableVerboseDebugLog) UnityEngine.Debug.Log("text      : "+text);

				if(error==null)error=ErrorHandler;
				// A non-null errorWWW takes this branch even if text was also set: the handler
				// gets the TIMEOUT code and ParseResponse is skipped.
				if(errorWWW!=null){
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
					ParseResponse<EquipBadgeMultiResponse>("EquipBadgeMulti",text,EquipBadgeMultiResponse.Parse,x=>success(x),error);
				}
			});
	}

	#endregion EquipBadgeMulti
	
}
}

/*
 * Offers a shorter GetAbilityList overload that takes only the success callback.
 */
using System;
using LitJson;

namespace CalreTo.LordeNo{

public partial class Connecter {
	#region GetAbilityList

	public System.Collections.IEnumerator GetAbilityList(
		System.Action<GetAbilityListResponse> success)
	{
		// Forwards to the fuller overload, passing null for its other three arguments.
		return GetAbilityList(success,null,null,null);
	}

	#endregion GetAbilityList
	
}
}

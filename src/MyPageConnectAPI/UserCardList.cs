/*
 * Requests the user's card list from the server and copies the cards, decks and card limit into
 * dataContainer. It then refreshes the deck data and clears the reload flag before calling the
 * caller's callback; on error the handler repeats the same request with the same callback.
 */
using System.Linq;
using System;

namespace MyPageConnectAPI
{
	public static class UserCardList
	{
		/// <summary>
		/// 幹部カード一覧をサーバーから受け取る
		/// </summary>
		public static void Request(Action<CalreTo.LordeNo.GetUserCardListResponse> res_success)
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetUserCardList(res => 
				{
			    	dataContainer.Cm.finish();
			        Debug.Log("GetUserCardList Complete.\n");

					dataContainer.UserCardList = res.UserCardList.ToArray();
					dataContainer.UserDeckList = res.UserDeckList.ToArray();
					dataContainer.UnitMax = res.UserCardLimit;
					dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
					dataContainer.IsReloadUserCardList = false;
					if(res_success != null)
					{
						res_success(res);
					}
			    },
			    PopupError.GetHandler(()=>{Request(res_success);}),
			    null,
			    null
				));
		}
	}
}

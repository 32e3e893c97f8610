/*
 * Fakes the chat list request as a coroutine that yields once, then builds a GetChatListResponse
 * and passes it to success; its static state persists, so chat ids keep rising across calls.
 */
using System;
using System.Collections;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class DummyChatter
{
	/// <summary>
	/// makeChat pre-increments this, so ids start at 1.
	/// </summary>
	static int GetDummyChatChatId = 0;
	static DateTime GetDummyChatDate = DateTime.Now;
	
	public static IEnumerator GetDummyChatList(
		int chatType,
		int chatGetType,
		long chatId,
		string roomId,
		int offset,
		int limit,
		Action<GetChatListResponse> success,
		RpcoderErrorHandler error,
		Action throwIfCancelRequested,
		Action<float> reportProgress)
	{
		yield return 0;
		
		var res = new GetChatListResponse();
		res.Rescode = 0;
		res.ChatList = new System.Collections.Generic.List<ChatContainer>();
		
		var makeChat = new Func<ChatContainer>(delegate()
		{
			var chatContainer = new ChatContainer();
            chatContainer.chat_id = ++GetDummyChatChatId;
            chatContainer.user_id = 1L;
            chatContainer.name = "DUMMY CHATTER";
            chatContainer.leader_card_id = 300;
            chatContainer.leader_card_element_type = 0;
            chatContainer.leader_card_army_type = 0;
            chatContainer.message = "MSG #" + GetDummyChatChatId;
            chatContainer.date = string.Empty;
            chatContainer.limit = string.Empty;
            chatContainer.time_ago = -100L;
            chatContainer.time_limit = 60000L;
			return chatContainer;
		});
		
		// -1 requests the first page: 40 chats reversed so the newest comes first, which turns ids
		// 1..40 into 40..1 on the first call.
		if(chatId == -1)
		{
			for(int i = 0; i < 40; ++i)
				res.ChatList.Add(makeChat());
			
			res.ChatList.Reverse();
		}
		else
		{
			// Later polls get 10 new chats only after more than 10 seconds have passed since the
			// last batch, or an empty list otherwise.
			if(10 < (DateTime.Now - GetDummyChatDate).TotalSeconds)
			{
				GetDummyChatDate = DateTime.Now;
				for(int i = 0; i < 10; ++i)
					res.ChatList.Add(makeChat());
			}
		}
		
		success(res);
	}
}

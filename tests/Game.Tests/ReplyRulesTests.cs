// How a reply becomes its response (the Create overloads of JsonExtensions, as each response's Parse calls them).
using CalreTo.LordeNo;
using Xunit;

public class ReplyRulesTests
{
	// A key the server leaves out doesn't throw: the field takes its type's default (the client tests null strings and
	// empty lists, e.g. FirstAuth's king_url).
	[Fact]
	public void AKeyTheReplyLeavesOutGivesItsTypesDefault()
	{
		LoginResponse login = LoginResponse.Parse("{\"rescode\":103}");
		Assert.Equal(103, login.Rescode);
		Assert.Equal((0, 0L, null, null), (login.SupportCount, login.ChatRoomId, login.ChatRoomName, login.UserSetting));
	}
}

/// <summary>
/// rescode values of the server's replies that the screens test by name.
/// </summary>
public static class ResponseCode
{
	public const int SUCCESS = 0;
	public const int CANCEL_BP_MAX_OR_OVER = 802;	// BPが回復している（無駄通信）
	public const int CANCEL_BP_END_EVENT = 804;		// イベント終了
	public const int RESOURCE_UPDATE = 9001;		// 新しい配信データ：ホームへ
	public const int SERVER_UPDATE = 9002;			// 新しい配信データ：タイトルへ
}

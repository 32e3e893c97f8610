/// <summary>
/// デュエルイベント交換の個数選択ポップアップ
/// The trade count popup of PopupTicketCheck on the duel event shop's own prefab.
/// </summary>
public class PopupDuelEventItemTrade : PopupTicketCheck
{
	new public class Builder : PopupTicketCheck.Builder
	{
		public Builder()
		{
			prefabName = "Prefabs/Frontmost/PopupDuelEventItemTrade";
		}
	}
}

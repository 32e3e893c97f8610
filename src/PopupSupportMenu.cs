/// <summary>
/// タイトル・メンテナンス画面のサポートメニュー：データ引き継ぎの入力（引き継ぎIDとパスワード）
/// </summary>
public class PopupSupportMenu : PopupIdConnect
{
	/// <summary>
	/// Hides the base Builder so that opening loads the PopupSupportMenu prefab and returns a
	/// PopupSupportMenu.
	/// </summary>
	new public class Builder : Builder<PopupSupportMenu>
	{
		public Builder() : base("Prefabs/Frontmost/PopupSupportMenu")
		{
		}
	}
}

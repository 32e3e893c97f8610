using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// レアガチャのカードのユニットページ
/// </summary>
public class RareGachaUnitPage : RareGachaPageBase
{
	/// <summary>
	/// ユニット
	/// </summary>
	[SerializeField]
	private AssetBundleLoadUITexture MyUnitLoad;
	/// <summary>
	/// ユニットボイス
	/// </summary>
	[SerializeField]
	private AssetBundleLoadSound MyUnitVoiceLoad;
	/// <summary>
	/// 詳細
	/// </summary>
	[SerializeField]
	private AssetBundleLoadObject MyDetailLoad;
	/// <summary>
	/// リーダースキルの名前
	/// </summary>
	[SerializeField]
	private UILabel MyLeaderSkillNameLabel;
	/// <summary>
	/// リーダースキルの情報
	/// </summary>
	[SerializeField]
	private UILabel MyLeaderSkillInfoLabel;
	/// <summary>
	/// スキルの名前
	/// </summary>
	[SerializeField]
	private UILabel MyUnitSkillNameLabel;
	/// <summary>
	/// スキルの情報
	/// </summary>
	[SerializeField]
	private UILabel MyUnitSkillInfoLabel;
	/// <summary>
	/// 声優の名前
	/// </summary>
	[SerializeField]
	private UILabel MyVoiceLabel;
	/// <summary>
	/// 属性のアイコン
	/// </summary>
	[SerializeField]
	private UISprite MyElementIcon;
	/// <summary>
	/// 陣営のアイコン
	/// </summary>
	[SerializeField]
	private UISprite MyArmyIcon;
	/// <summary>
	/// 名前の札
	/// </summary>
	[SerializeField]
	private UISprite MyNamePlate;
	/// <summary>
	/// 属性のフレーム
	/// </summary>
	[SerializeField]
	private UISprite MyElementFrame;
	/// <summary>
	/// 解説ボタン
	/// </summary>
	[SerializeField]
	private OnClickCallAction explanationButton;

	/// <summary>
	/// サーバーから送られてきたデータ
	/// </summary>
	private MasterCardContainer MyContainer;

	/// <summary>
	/// ユニットの名前と属性のアイコンの共通アトラス
	/// </summary>
	private UIAtlas MyUIAtlas;
	/// <summary>
	/// 名前
	/// </summary>
	private string MyName;

	/// <summary>
	/// 設定
	/// </summary>
	public void Set( MasterCardContainer container, UIAtlas atlas, string name, string detail, System.Action act )
	{
		// The explanation button runs the caller's action.
		explanationButton.m_Action = act;
		MyContainer = container;
		MyUIAtlas = atlas;
		MyName = name;

		// ユニットのロード
		MyUnitLoad.Load( Global.GetMImageUrl( MyContainer.card_id, 0 ), ( x ) => CreateErrorAssetBundleWindow( x ), false );

		// ユニットのボイスのロード
		if( MyContainer.voice_id > 0 )
		{
			// A positive voice_id picks a dedicated clip; zero or less falls back to the clip
			// keyed by card_id.
			MyUnitVoiceLoad.Load( Global.GetVoiceDataUrl( MyContainer.voice_id, false ), ( x ) => CreateErrorAssetBundleWindow( x ), true );
		}
		else
		{
			MyUnitVoiceLoad.Load( Global.GetVoiceDataUrl( MyContainer.card_id, false ), ( x ) => CreateErrorAssetBundleWindow( x ), true );
		}

		// 詳細
		if( !string.IsNullOrEmpty( detail ) )
		{
			Global.SetActiveCompletion( MyDetailLoad.gameObject, true );
			MyDetailLoad.Load( detail, (x) => CreateErrorAssetBundleWindow(x), false );
		}
		else
		{
			Global.SetActiveCompletion( MyDetailLoad.gameObject, false );
		}

		// 属性のアイコンは全ユニットで共通なので
		MyElementIcon.spriteName = MyPageData.GetElementIconName( MyContainer.elementType );

		// 陣営のアイコン
		MyArmyIcon.spriteName = MyPageData.GetArmyIconName( MyContainer.army_type );

		// カード名の札一式
		MyNamePlate.atlas = MyUIAtlas;
		MyNamePlate.spriteName = MyName;

		string[] elementFrames = { "tx_g_frame_status_r", "tx_g_frame_status_b", "tx_g_frame_status_g", "tx_g_frame_status_y", "tx_g_frame_status_p" };
		// elementType indexes five frames, so it must be 0 to 4 or this throws
		// IndexOutOfRangeException. The element icon lookup uses the same value.
		MyElementFrame.spriteName = elementFrames[MyContainer.elementType];

		// リーダースキルの名前
		string leaderSkillName = MyContainer.leader_skill_name;
		// スキル名
		string unitSkillName = MyContainer.skill_name;
		// Line breaks are stripped so each skill name stays on one label line; null is passed
		// through unchanged.
		if (leaderSkillName != null)
		{
			leaderSkillName = leaderSkillName.Replace("\r", string.Empty).Replace("\n", string.Empty);
		}
		if (unitSkillName != null)
		{
			unitSkillName = unitSkillName.Replace("\r", string.Empty).Replace("\n", string.Empty);
		}
		MyLeaderSkillNameLabel.text = leaderSkillName;

		// リーダースキルの情報
		MyLeaderSkillInfoLabel.text = MyContainer.leader_skill_summary;

		// スキルの名前
		MyUnitSkillNameLabel.text = unitSkillName;

		// スキルの情報
		MyUnitSkillInfoLabel.text = MyContainer.skill_summary;

		// CV
		if( !string.IsNullOrEmpty( MyContainer.cv ) )
		{
			Global.SetActiveCompletion( MyVoiceLabel.gameObject, true );
			MyVoiceLabel.text = string.Format( "CV. {0}", MyContainer.cv );
		}
		else
		{
			Global.SetActiveCompletion( MyVoiceLabel.gameObject, false );
		}
	}

	/// <summary>
	/// アセット読み込み完了チェック
	/// </summary>
	/// <value>
	/// アセット読み込み完了ならtrue 依然ロード中ならfalse
	/// </value>
	public override bool isAssetLoad
	{
		// The detail object is not waited for, so a page can report loaded while its detail is
		// still loading.
		get
		{
			// ユニットとユニットボイスの読み込みが完了していたら完了とする
			return MyUnitLoad.isEnd && MyUnitVoiceLoad.isEnd;
		}
	}

	/// <summary>
	/// ゲームプレイ中かどうかを返す
	/// </summary>
	/// <value>
	/// ゲームプレイ中ならtrue それ以外ならfalse
	/// </value>
	public override bool isPlaying
	{
		// Playing ends when the voice clip stops, so the page length follows the clip length.
		get
		{
			// ユニットボイスが再生完了していたら終了
			return MyUnitVoiceLoad.isPlaying;
		}
	}

	/// <summary>
	/// プレイ開始時に呼ばれる
	/// </summary>
	override public void Attention()
	{
		// ユニットボイスの再生開始
		MyUnitVoiceLoad.Play();
	}

	/// <summary>
	/// プレイ中断
	/// </summary>
	override public void Ignore()
	{
		// ユニットボイスの停止
		MyUnitVoiceLoad.Stop();
	}

	/// <summary>
	/// アセットバンドルロードエラー時のウィンドウを作成
	/// </summary>
	/// <param name="assetBundleLoad">アセットバンドルロード情報</param>
	private void CreateErrorAssetBundleWindow( AssetBundleLoadBase assetBundleLoad )
	{
		Global.assetBundleManager.AddRetryList( assetBundleLoad );
		Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { } );
	}
}

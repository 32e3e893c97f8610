using System.Collections;
using UnityEngine;

/// <summary>
/// レアガチャのカードのバナーページ
/// </summary>
public class RareGachaBannerPage : RareGachaPageBase
{
	/// <summary>
	/// バナー
	/// </summary>
	[SerializeField]
	private AssetBundleLoadUITexture MyBannerLoad;
	/// <summary>
	/// 待機フラグ
	/// </summary>
	private bool MyWaitFlg;
	/// <summary>
	/// タイマー
	/// </summary>
	private IEnumerator MyTimer;

	/// <summary>
	/// 設定
	/// </summary>
	public void Set( string path )
	{
		// バナーのロード
		MyBannerLoad.Load( path, (x) => CreateErrorAssetBundleWindow( x ), false );
	}

	/// <summary>
	/// アセット読み込み完了チェック
	/// </summary>
	/// <value>
	/// アセット読み込み完了ならtrue 依然ロード中ならfalse
	/// </value>
	public override bool isAssetLoad
	{
		get
		{
			return MyBannerLoad.isEnd;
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
		get
		{
			return MyWaitFlg;
		}
	}

	/// <summary>
	/// プレイ開始時に呼ばれる
	/// </summary>
	override public void Attention()
	{
		// Stop any earlier timer first so two coroutines never race on MyWaitFlg and MyTimer.
		if( MyTimer != null )
		{
			StopCoroutine( MyTimer );
		}

		// 待ち時間タイマー開始
		MyTimer = _Timer();
		// A coroutine cannot start on an inactive object; MyTimer is still assigned, so isPlaying
		// stays false until the next Attention.
		if( gameObject.activeSelf )
		{
			StartCoroutine( MyTimer );
		}
	}

	/// <summary>
	/// 待機のタイマー用のコルーチン
	/// </summary>
	private IEnumerator _Timer()
	{
		MyWaitFlg = true;

		// 3.5秒になるまで待つ
		float exitTime = Time.realtimeSinceStartup + 3.5f;
		// Skip one frame before polling, so the page reports playing for at least one frame even
		// if the wait has already passed.
		yield return null;
		// Real time is used, so the 3.5 seconds ignores Time.timeScale and pauses.
		while (Time.realtimeSinceStartup < exitTime)
		{
			yield return null;
		}

		MyWaitFlg = false;
		MyTimer = null;
	}

	/// <summary>
	/// プレイ中断
	/// </summary>
	override public void Ignore()
	{
		// The coroutine keeps running; it clears the flag again when it ends.
		MyWaitFlg = false;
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

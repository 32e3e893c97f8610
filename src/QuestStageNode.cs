/*
 * Represents one stage node on the quest map. Its click action and drag-scroll target are assigned
 * from outside through setters. Load fetches the area icon texture from an asset bundle, and
 * IsLoadEnd polls until that texture is set.
 */
using UnityEngine;

//!ノードの管理
public class QuestStageNode : MonoBehaviour 
{
	[SerializeField]
	private OnClickCallAction m_Click;
	[SerializeField]
	private UITexture m_AreaIcon;
	private string m_AreaIconFile = string.Empty;
	[SerializeField]
	private UIDragScrollView m_DragScrollView;
	//! ステージアイコン用アセットバンドル
	private AssetBundleObjects m_StageIconBundle = null;

	public System.Action click
	{
		set
		{
			m_Click.m_Action = value;
		}
	}

	public UIScrollView targetScrollView
	{
		set
		{
			m_DragScrollView.scrollView = value;
		}
	}

	//! ロード開始
	/**
	 *	@param	area_icon	エリア地図のアイコン名
	 */
	public void Load( string area_icon )
	{
		// A non-null bundle means a load is in flight, so further calls are ignored until the
		// success or failure callback clears it.
		if( m_StageIconBundle == null )
		{
			WaitIcon.Go(0.8f);
			m_AreaIcon.mainTexture = null;	//テクスチャークリア

			m_AreaIconFile = area_icon;
			//フォルダ位置の作成
			string load_file_name = "Quest/World/"+m_AreaIconFile;

			//アセットバンドルをロードする
			AssetBundleLoadAuto AreaIconBundle = Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );
			//成功
			System.Action<UnityEngine.Object> successAction = 
				( UnityEngine.Object asset )=>
			{
				//! アセットバンドルより、情報を取得
				WaitIcon.Stop();
				GameObject obj = (GameObject)asset;
				SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
				if( sr != null )
				{
					// The asset is cast to GameObject, and the texture of its SpriteRenderer's
					// sprite becomes the icon at its native pixel size.
					m_AreaIcon.mainTexture = sr.sprite.texture;
					m_AreaIcon.depth = 1;
					m_AreaIcon.MakePixelPerfect();
				}

				//処理終了
				m_StageIconBundle = null;
			};
			//失敗
			System.Action failedAction = 
				() =>
			{
				//ロード終了
				WaitIcon.Stop();
				//エラー
				PopupError.Open(m_StageIconBundle,
				                delegate()
				{
					// The retry calls Load again with the stored icon name.
					Load( m_AreaIconFile );
				} );
				//処理終了
				m_StageIconBundle = null;
			};
			//! アセットバンドル取得開始
			m_StageIconBundle = AreaIconBundle.LoadStart(load_file_name,//!< 取得ファイル名
			                                             successAction,//!< 成功時に呼ばれる関数
			                                             failedAction);//!< 失敗時に呼ばれる関数
		}
	}
	//! ロードが終わったか確認
	/**
	 *	@return　true:ロード完了
	 */
	public bool IsLoadEnd()
	{
		// The texture is cleared when a load starts, so null means the icon has not arrived yet.
		if(m_AreaIcon.mainTexture == null)
		{//読み込み中
			return false;
		}
		return true;
	}

}

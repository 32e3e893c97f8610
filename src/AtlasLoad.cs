/*
 * Loads an asset bundle by name through the global asset bundle manager. It then gives the
 * UISprite on this GameObject the UIAtlas from the bundle's first loaded object and the stored
 * sprite name. Init resets the error and timeout flags and puts the component in START. Update
 * then handles one state per frame: it starts the load once Caching.ready is true, and in END it
 * waits for isDone before applying the sprite and unloading the bundle. A null first object sets
 * m_Error instead of touching the sprite.
 */
using UnityEngine;
using System.Collections;

public class AtlasLoad : MonoBehaviour {
	
	[SerializeField]
	public string m_AssetName = string.Empty;								//アセット名
	[SerializeField]
	public string m_SpriteName = string.Empty;								//スプライトの名前
	
	private const int m_RetryLimit = 20;									//リトライ限界値
	private int m_RetryCounter = 0;											//リトライ確認用カウンタ
	
	//状態
	public enum STATE
	{
		IDLE,						// 待機中
		START,						// 開始
		GET_PACKAGES,				// 情報取得時
		END,						// Load完了時
		NUM,						// 全体数
	}
	
	private STATE m_State = STATE.START;
	
	public bool m_Timeout
	{
		get;
		private set;
	}
	
	public bool m_Error {
		get;
		private set;
	}

	private int m_AssetLoadNo = 0;
	private AssetBundleObjects m_AssetLoad;

	private bool m_IsAsyncLoad = false;
	
	/// <summary>
	/// If either name is empty, no field and no state changes, so a load that is already under way
	/// carries on untouched.
	/// </summary>
	public void Init(string asset_name, string sprite_name) {
		if (asset_name == string.Empty || sprite_name == string.Empty) {

		}
		else {
			m_AssetName = asset_name;
			m_SpriteName = sprite_name;

			m_RetryCounter = 0;
			m_Timeout = false;
			m_Error = false;

			m_State = STATE.START;
		}
	}
	
	private void Start () {
		// With no names set in the inspector, the component idles until Init is called from
		// outside.
		if (m_AssetName == string.Empty || m_SpriteName == string.Empty) {
			m_State = STATE.IDLE;
		}
		else {
			Init(m_AssetName, m_SpriteName);
		}
	}
	
	private void Update () {
		switch( m_State ) {
		case STATE.IDLE:
			break;
		case STATE.START:
			// The state stays START until the cache is ready, so the check is repeated each frame.
			if (Caching.ready) {
				m_AssetLoadNo = Global.assetBundleManager.Load(m_AssetName, null, false, false);
				m_AssetLoad = Global.assetBundleManager.Get(m_AssetLoadNo);
				
				// GET_PACKAGES is never entered; the state goes straight from START to END.
				m_State = STATE.END;
			}
			break;
		case STATE.GET_PACKAGES:
			break;
		case STATE.END: {
				if (m_AssetLoad.isDone) {
					GameObject go = (GameObject)m_AssetLoad.Object[0].asset;

					if (go != null)
					{
						UIAtlas textureAtlas = go.GetComponent<UIAtlas>();
						UISprite sprite = gameObject.SafeGetComponent<UISprite>();
						
						sprite.atlas = textureAtlas;
						sprite.spriteName = m_SpriteName;
					}
					else{
						m_Error = true;
					}
					
					// The bundle is unloaded after both success and failure, once the atlas
					// reference has been taken from it.
					Global.assetBundleManager.Unload(m_AssetLoadNo);
					
					m_State = STATE.IDLE;
				}
			}
			break;
		}
	}

	/// <summary>
	/// リトライ猶予
	/// </summary>
	IEnumerator TimeOutCount()
	{
		//1秒待つ
		yield return new WaitForSeconds(1f);

		//リトライカウンタをプラス
		m_RetryCounter++;
	}
}

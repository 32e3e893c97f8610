/*
 * Builds a row of marker sprites, one for each active child of the UICenterOnChild, and highlights
 * the marker whose index matches the centred child. CreateChild runs once in Start, so the markers
 * reflect only the children that are active at that time. Update recomputes the centred index
 * every frame but restyles the markers only when that index changes.
 */
using UnityEngine;

public class ListMarker : MonoBehaviour
{
	//参照
	public UICenterOnChild m_CenterOnChild;
	public GameObject m_NGUISpritePrefab;
	public UIAtlas m_Atlas;

	//基本
	private float m_Space = 34.0f;

	//設定値
	public string m_SpriteNameEnable;
	public string m_SpriteNameDisable;

	//現在値
	private int m_PrevMarker = -1;

	void Start ()
	{
		CreateChild();
	}
	
	void Update ()
	{
		
		//画面中心の要素の番号を求める
		if (m_CenterOnChild != null) {
			// The index counts the active children before the centred one, skipping inactive ones;
			// for children A, B (inactive) and C (centred), the result is 1.
			int now_marker = 0;
			for (int i = 0;i < m_CenterOnChild.transform.childCount;i++) {
				Transform _child = m_CenterOnChild.transform.GetChild(i);
				if (_child.gameObject == m_CenterOnChild.centeredObject) {
					break;
				}
				if (_child.gameObject.activeSelf) {
					now_marker++;
				}
			}

			//数値が変わらなければ処理しない
			if (m_PrevMarker == now_marker) {
				return;
			}

			for (int i = 0;i < transform.childCount;i++) {
				Transform _child = transform.GetChild(i);
				UISprite _sprite = _child.gameObject.SafeGetComponent<UISprite>();

				if (now_marker == i) {
					_sprite.spriteName = m_SpriteNameEnable;
					// m_PrevMarker is updated only when a marker with that index exists. An index
					// beyond the last marker leaves every marker disabled and is retried on the
					// next frame.
					m_PrevMarker = now_marker;
				}
				else {
					_sprite.spriteName = m_SpriteNameDisable;
				}

				_sprite.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// 該当する数のマーカスプライトを生成する
	/// </summary>
	private void CreateChild() {
		if (m_CenterOnChild == null) {
			return;
		}

		int count = m_CenterOnChild.transform.childCount;
		if (count == 0) {
			//0なら処理しない
			return;
		}

		//非表示となっている数
		for (int i = 0;i < m_CenterOnChild.transform.childCount;i++) {
			Transform _child = m_CenterOnChild.transform.GetChild(i);
			if (_child != null && !_child.gameObject.activeSelf) {
				count--;
			}
		}

		//開始位置
		bool x = (count % 2) == 1;

		// The markers are centred on x = 0. For a count of 3 and a spacing of 34, the start is
		// -34, giving -34, 0 and 34. For a count of 4, integer division gives -68 + 17 = -51,
		// giving -51, -17, 17 and 51.
		float space_start = -(count/2 * m_Space);

		//偶数|中心から指定数だけ横ずらし
		if (!x) {
			space_start += (m_Space /2);
		}

		for (int i = 0;i < count;i++) {
			//生成
			GameObject _object = Instantiate( m_NGUISpritePrefab );
			if (_object == null) {
				break;
			}

			//配置・その他
			_object.name = "Marker" + i;

			_object.transform.parent = transform;
			_object.transform.localPosition = new Vector3(space_start , 0 , 0);
			_object.transform.localEulerAngles = Vector3.zero;
			_object.transform.localScale = Vector3.one;
			
			//ナンバーの設定
			UISprite _sprite	 = _object.SafeGetComponent<UISprite>();
			_sprite.atlas = m_Atlas;
			_sprite.spriteName = m_SpriteNameDisable;

			//リサイズ
			_sprite.MakePixelPerfect();

			//要素の位置をずらす
			space_start += m_Space;
		}
	}
}

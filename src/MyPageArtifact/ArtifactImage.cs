/*
 * Builds UI GameObjects that show artifact badge textures. The numeric Load overload composes a
 * file name and defers to the string overload. That overload reads the texture from Resources and
 * attaches it as a pixel-perfect UITexture. AssetBundleLoad instead fetches the texture through an
 * AssetBundleLoadAuto instance and reopens an error popup for retries.
 */
using UnityEngine;

namespace MyPageArtifact
{
	public static class ArtifactImage
	{
		/// <summary>
		///顕彰連番画像のリソース名の共通部分
		/// </summary>
		private    const string ImageNameBase = "tx_artifact_";
		/// <summary>
		/// 顕彰顕彰バッジの画像ロード開始
		/// </summary>
		/// <param name="badge_id">顕彰バッジ ID</param>
		/// <param name="badge_level">顕彰バッジ種族レベル</param>
		/// <returns>ロードを行ったインスタンス ステータスを取得可能</returns>
		public static GameObject Load(long badge_id, int badge_level, Transform parent = null)
		{
			// The parts are joined with no separator: id 12 and level 3 give "tx_artifact_123".
			string name = ImageNameBase + badge_id.ToString() + badge_level.ToString() ;
			return Load(name , parent);
		}
		
		/// <summary>
		/// 顕彰顕彰バッジの画像ロード開始
		/// </summary>
		/// <param name="file_name">顕彰名</param>
		/// <returns>ロードを行ったインスタンス ステータスを取得可能</returns>
		public static GameObject Load(string file_name, Transform parent = null)
		{
			GameObject root = MonoBehaviour.Instantiate(new GameObject());
			if(root == null){
				return null;
			}
			Texture tex = Resources.Load<Texture>("OnRom/MyPage/Artifact/" + file_name);
			if(tex == null){
				// A missing texture still yields an object, unparented and without a UITexture.
				return root;
			}
			
			UITexture mono = root.AddComponent<UITexture>();

			if(mono == null){	
				return root;
			}
			mono.mainTexture = tex;
			// Sizes the widget to the texture's pixel dimensions.
			mono.MakePixelPerfect();

			if(parent != null){
				root.transform.parent = parent;
			}

			// Applied even without a parent, placing the object at its parent's origin or the
			// world origin.
			root.transform.localScale = Vector3.one;
			root.transform.localPosition = Vector3.zero;

			return root;
		}

		/// <summary>
		/// アセットバンドルのロード開始
		/// </summary>
		/// <param name="url">アセットバンドルの URL</param>
		private static void AssetBundleLoad(string url, GameObject obj)
		{
			var instance = Resources.Load<AssetBundleLoadAuto>(AssetBundleLoadAuto.PrefabPath);
			var load_auto = MonoBehaviour.Instantiate(instance);

			AssetBundleObjects load_obj = null;
			System.Action<Object> complete_action = (Object asset) => {
				if(obj != null){
					// A non-texture asset casts to null, and no UITexture is added.
					Texture texture = MonoBehaviour.Instantiate(asset) as Texture;
					if(texture != null){
						UITexture image = obj.AddComponent<UITexture>();
						image.mainTexture = texture;
					}
					
					load_obj = null;
				}
			};
			System.Action error_action = () => {
				if(obj != null){
					// ロード処理を終了する
					WaitIcon.Stop();
					//ロードエラー画面の表示
					PopupError.Open(load_obj,  () => {
						// 取得し直す
						AssetBundleLoad(url, obj);
					});
				}
			};
			
			load_obj = load_auto.LoadStart(url, complete_action, error_action);
		}

	}
	
}

/// <summary>
/// テキストを除いたNGUIより前面に「確実に」レンダリングして欲しい時に用いる
/// ただし、暗いシーンなどでは透明度はウやグレースケールになる可能性が高いので、特殊エフェクトを使う場合は
/// カメラRenderQueueを変えるか、RenderQueueを変えたカメラでレンダリングした上に重ねるのが良い
/// </summary>
using UnityEngine;

public class RenderFrontThanNGUI :MonoBehaviour {
    [SerializeField]
    private int _RenderQueue = 4000; //4000番台はNGUIのPanel
    void Start () {
        // Reading .material gives this renderer its own material instance, so the shared material
        // asset keeps its queue.
        GetComponent<Renderer>().material.renderQueue = _RenderQueue;
        Transform thisTransform = transform;
        // Only direct children get the same queue. Grandchildren and deeper objects keep their
        // own.
        for(int i = 0; thisTransform.childCount > i; i++){
            thisTransform.GetChild(i).gameObject.GetComponent<Renderer>().material.renderQueue = _RenderQueue;
        }
	}
    
}

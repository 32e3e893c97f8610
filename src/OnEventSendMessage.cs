/*
 * Forwards hover, press, drag and click callbacks on this object to a receiver object as
 * SendMessage calls, using the configured message or, when it is empty, the object's name. The
 * public flags choose which events are forwarded, and nothing is sent while the component is
 * disabled or the receiver is null. Update keeps a widget on the object sized to match a source
 * widget.
 */
using UnityEngine;
[ExecuteInEditMode]
public class OnEventSendMessage : MonoBehaviour {
	[SerializeField]
	private UIWidget MyToUIWidget;
	[SerializeField]
	private UIWidget MyFromUIWidget;
	[SerializeField]
	private BoxCollider MyBoxCollider;
	[SerializeField]
	private GameObject MyReceiver;
	[SerializeField]
	private string MyMessage;
	public bool isClick=true;
	public bool isHover = false;
	public bool isPressDown = false;
	public bool isPressUp = false;
	public bool isDrag=false;
	public bool isClickWebView=false;

	/// <summary>
	/// Setting a receiver also enables the collider so input can reach this object; MyBoxCollider
	/// must already be assigned.
	/// </summary>
	public GameObject hasReceiver{set{MyBoxCollider.enabled=true;MyReceiver=value;}}
	public bool hasActive{set{MyBoxCollider.enabled=value;}}
	private void OnHover(bool isOver){
		if (!enabled) return;
		if (MyReceiver != null&&isHover) {
			MyReceiver.SendMessage ("PressCall_Hover",string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage);
		}
	}
	private void OnPress(bool isDown){
		if (!enabled) return;
		if (isDown) {
			if (MyReceiver != null&&isPressDown) {
				MyReceiver.SendMessage("PressCall_Down",string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage);
			}
		}else{
			if (MyReceiver != null&&isPressUp) {
				MyReceiver.SendMessage ("PressCall_Up",string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage);
			}
		}
	}
	/// <summary>
	/// SendMessage passes one argument, so the drag message bundles the name and movement delta
	/// together.
	/// </summary>
	public struct DragData
	{
		public string name;
		public Vector2 delta;
	}
	private void OnDrag(Vector2 delta){
		if (!enabled) return;
		if (MyReceiver != null&&isDrag) {
			DragData mydata;
			mydata.name=string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage;
			mydata.delta=delta;
			MyReceiver.SendMessage ("PressCall_Drag",mydata);
		}
	}
	private void OnClick(){
		if (!enabled) return;
		// When both flags are set, one click sends two messages, the web-view one first.
		if (MyReceiver != null&&isClickWebView) {
			MyReceiver.SendMessage("PressCall_ClickWebView",string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage);
		}
		if (MyReceiver != null&&isClick) {
			MyReceiver.SendMessage("PressCall_Click",string.IsNullOrEmpty(MyMessage)?gameObject.name:MyMessage);
		}
	}
	private void _Renew(){
		MyToUIWidget = MyToUIWidget != null ? MyToUIWidget : GetComponent<UIWidget>();
		MyBoxCollider = MyBoxCollider != null ? MyBoxCollider : GetComponent<BoxCollider>();
		if (MyFromUIWidget != null) {
			MyToUIWidget.height = MyFromUIWidget.height;
			MyToUIWidget.width = MyFromUIWidget.width;
		}
		// A box collider is added only when the object has no Rigidbody.
		if (GetComponent<Rigidbody> () == null) {
			Global.AddBoxCollider(gameObject);
		}
	}
	void Update () {
		// Because of ExecuteInEditMode this also runs in the editor; the added widget resizes its
		// box collider to follow its own size.
		if (MyToUIWidget== null) {
			MyToUIWidget=gameObject.AddComponent<UIWidget>();
			MyToUIWidget.autoResizeBoxCollider=true;
		}
		if (MyFromUIWidget != null) {
			if(MyToUIWidget.height!=MyFromUIWidget.height){
				MyToUIWidget.height=MyFromUIWidget.height;
			}
			if(MyToUIWidget.width!=MyFromUIWidget.width){
				MyToUIWidget.width=MyFromUIWidget.width;
			}
		}
	}
}

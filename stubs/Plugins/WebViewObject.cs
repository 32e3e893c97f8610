// Stand-in for unity-webview's WebViewObject: there is no browser; it holds the page, margins, visibility and
// close button it is given, and the callback that page messages would go to.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public Action<string> callback;
	public string url;
	public int marginLeft, marginTop, marginRight, marginBottom;
	public bool visibility;
	public float closeButtonScale;
	public int closeButtonX, closeButtonY, closeButtonRotation;

	public void Init (Action<string> cb) { callback = cb; }

	public void LoadURL (string url) { this.url = url; }

	public void SetMargins (int left, int top, int right, int bottom) {
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	public void SetVisibility (bool v) { visibility = v; }

	public void SetCloseButton (float scale, int x, int y, int rotation) {
		closeButtonScale = scale;
		closeButtonX = x;
		closeButtonY = y;
		closeButtonRotation = rotation;
	}
}

/*
 * Animates treasure pickups flying from where they drop to a slot in the upper menu. Start loads
 * three treasure prefabs and records each one's own local position as its destination, using a
 * copy that it then destroys. AddItems places a new copy under the main panel at the given point
 * and runs MoveIconItems. That coroutine wobbles the copy for a second, straightens it, moves it
 * under the upper menu, springs it to the recorded position while it swells and bounces back, and
 * then RemoveItems destroys it. Start must run before AddItems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemsManager_Script : MonoBehaviour {
	GameObject[] Items;
	/// <summary>
	/// This is the prefab count, Treasure1 to Treasure3, so AddItems accepts IDs 0 to 2 only.
	/// </summary>
	int currentNumber = 3;
	
	Vector3[] posVtv3;
	Transform panelMenuUp;
	Transform panelMain;
	
	void Start () {
		Items = new GameObject[currentNumber];
		posVtv3 = new Vector3[currentNumber];
		panelMenuUp = GameObject.Find("PanelMenuUp").transform;
		panelMain = GameObject.FindWithTag("PanelMain").transform;
		for(int i = 0; i < currentNumber; i++)
		{
			Items[i] = Resources.Load("Prefabs/Battle/Treasure"+(i+1)) as GameObject;
			GameObject itemsNow = GameObject.Instantiate(Items[i]);
			// With no parent, the copy keeps the prefab's own local position, and that value
			// becomes the icon's target under the upper menu.
			posVtv3[i] = itemsNow.transform.localPosition;
			GameObject.Destroy(itemsNow);
		}
	}
	
	public void AddItems(int ID, Vector3 vtv3)
	{
		GameObject itemsNow = GameObject.Instantiate(Items[ID]);
		// Setting parent keeps world scale, so local scale is read first and written back
		// afterwards to keep the prefab's size.
		Vector3 scaBase = itemsNow.transform.localScale;
		itemsNow.transform.parent = panelMain;
		vtv3.z = 0;
		itemsNow.transform.localPosition = vtv3;
		itemsNow.transform.localScale = scaBase;
		StartCoroutine(MoveIconItems(ID, posVtv3[ID],itemsNow,scaBase));
	}
	
	IEnumerator MoveIconItems(int ID, Vector3 vtv3, GameObject itemsNow, Vector3 scaBase)
	{
		// The sequence runs only when no iTween is on the object yet; a new copy has none.
		if(itemsNow.GetComponent<iTween>() == null)
		{
			itemsNow.transform.localRotation = Quaternion.Euler(0,0,-25f);
			System.Collections.Hashtable htrz = new System.Collections.Hashtable();
			htrz.Add("z", 25f);
			htrz.Add("time", 0.4f);
			htrz.Add("easetype", iTween.EaseType.linear);
			htrz.Add("looptype", iTween.LoopType.pingPong);
			iTween.RotateTo(itemsNow, htrz);
			
			System.Collections.Hashtable htry = new System.Collections.Hashtable();
			// MoveFrom with ping-pong bobs the icon 5 units above its start while the rotation
			// swings it between -25 and 25 degrees.
			htry.Add("y", itemsNow.transform.localPosition.y+5);
			htry.Add("time", 0.2f);
			htry.Add("islocal", true);
			htry.Add("easetype", iTween.EaseType.linear);
			htry.Add("looptype", iTween.LoopType.pingPong);
			iTween.MoveFrom(itemsNow, htry);
			
			yield return new WaitForSeconds(1f);
			
			// After one second the looping tweens are stopped, and the icon turns back to 0
			// degrees over 0.2 s before it is reparented.
			iTween.Stop(itemsNow);
			System.Collections.Hashtable htr = new System.Collections.Hashtable();
			htr.Add("z", 0);
			htr.Add("time", 0.2f);
			htr.Add("easetype", iTween.EaseType.linear);
			iTween.RotateTo(itemsNow, htr);
			
			yield return new WaitForSeconds(0.2f);
			
			UISprite uiSprite = itemsNow.GetComponent<UISprite>();
			uiSprite.enabled = false;
			uiSprite.enabled = true;
			
			itemsNow.transform.parent = panelMenuUp;
			itemsNow.transform.localScale = scaBase;
			// Depth is zeroed again after reparenting so the icon lies in the upper panel's plane.
			itemsNow.transform.localPosition = new Vector3(itemsNow.transform.localPosition.x,itemsNow.transform.localPosition.y,0);
			System.Collections.Hashtable hash = new System.Collections.Hashtable();
			hash.Add("y", vtv3.y);
			hash.Add("x", vtv3.x);
			hash.Add("time", 1f);
			hash.Add("islocal", true);
			hash.Add("easetype", iTween.EaseType.spring);

			// The size is read before the enlarging tween below starts, so the delayed tween can
			// return the icon to it.
			float scaleX = itemsNow.transform.localScale.x;
			float scaleY = itemsNow.transform.localScale.y;
			iTween.MoveTo(itemsNow, hash);
			
			System.Collections.ArrayList arrParam = new System.Collections.ArrayList();
			arrParam.Add(ID);
			arrParam.Add(itemsNow);
			// This tween waits 0.8 s and bounces the icon back to the size read above; when it
			// completes, iTween calls RemoveItems on this object with the ID and the icon. The
			// call below starts at once and enlarges the icon over 0.5 s.
			iTween.ScaleTo (itemsNow, iTween.Hash("x", scaleX,"y",scaleY, "delay", 0.8f, "time",0.5f,"easetype",
			                                      iTween.EaseType.easeOutBounce, "onComplete","RemoveItems", "onCompleteTarget", this.gameObject, "onCompleteParams", arrParam));
			iTween.ScaleTo(itemsNow, iTween.Hash("y", scaleY *2, "x", scaleY *2, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
		}
		yield return new WaitForSeconds(0.0f);
	}
	
	void RemoveItems(ArrayList arrParam)
	{
		// Index 1 holds the icon; the ID at index 0 is not used here.
		GameObject.Destroy((GameObject)arrParam[1]);
	}
}

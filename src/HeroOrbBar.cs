/*
 * Shows six orb counts in labels, filled by Set from a list of orb containers; the empty Update
 * does no work per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class HeroOrbBar : MonoBehaviour
{
	[SerializeField]
	private UILabel		MyRedValue;
	[SerializeField]
	private UILabel		MyBlueValue;
	[SerializeField]
	private UILabel		MyGreenValue;
	[SerializeField]
	private UILabel		MyYellowValue;
	[SerializeField]
	private UILabel		MyPurpleValue;
	[SerializeField]
	private UILabel		MyRainbowValue;

	/// <summary>
	/// コンテナセット
	/// </summary>
	public void Set(List<HeroOrbContainer> orbList)
	{
		// A null list sets all six labels to "0"; otherwise each label is looked up by its own
		// fixed item_id, 32 through 37 in label order from red to rainbow.
		if(orbList != null){
			// Find returns the first match, so a later entry with the same item_id is ignored, and
			// no match shows "0". For example, a list holding only item 33 with count 5 shows 5 in
			// the blue label and 0 in the other five.
			var red = orbList.Find(x => x.item_id == 32);
			if(red != null){
				MyRedValue.text = red.count.ToString();
			}else{
				MyRedValue.text = "0";
			}

			var blue = orbList.Find(x => x.item_id == 33);
			if(blue != null){
				MyBlueValue.text = blue.count.ToString();
			}else{
				MyBlueValue.text = "0";
			}

			var green = orbList.Find(x => x.item_id == 34);
			if(green != null){
				MyGreenValue.text = green.count.ToString();
			}else{
				MyGreenValue.text = "0";
			}

			var yellow = orbList.Find(x => x.item_id == 35);
			if(yellow != null){
				MyYellowValue.text = yellow.count.ToString();
			}else{
				MyYellowValue.text = "0";
			}

			var purple = orbList.Find(x => x.item_id == 36);
			if(purple != null){
				MyPurpleValue.text = purple.count.ToString();
			}else{
				MyPurpleValue.text = "0";
			}

			var rainbow = orbList.Find(x => x.item_id == 37);
			if(rainbow != null){
				MyRainbowValue.text = rainbow.count.ToString();
			}else{
				MyRainbowValue.text = "0";
			}
		}else{
			MyRedValue.text = "0";
			MyBlueValue.text = "0";
			MyGreenValue.text = "0";
			MyYellowValue.text = "0";
			MyPurpleValue.text = "0";
			MyRainbowValue.text = "0";
		}
	}
	
	/// <summary>
	/// 自動更新
	/// </summary>
	public void Update()
	{
	}
}

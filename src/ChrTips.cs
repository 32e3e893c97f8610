/*
 * Holds multi-line tip strings edited in the Inspector.
 */
using UnityEngine;

public class ChrTips : MonoBehaviour {


	[Multiline]
	public string[] tips_str;
}

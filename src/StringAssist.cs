/*
 * Swaps each ASCII dollar sign in a string for the full-width one.
 */
using UnityEngine;

public class StringAssist : MonoBehaviour
{
	public static string Wide(string str)
	{
		return str.Replace ("$", "＄");
	}
}

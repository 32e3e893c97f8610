/*
 * Holds inspector-set integer and float arrays for debug arena parameters.
 */
using UnityEngine;

public class DebugArenaParam : MonoBehaviour
{
	public int[] iparam;
	public float[] fparam;
}

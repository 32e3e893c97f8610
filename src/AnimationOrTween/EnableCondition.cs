/*
 * Choice before playing: 0 does nothing, 1 enables then plays.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum EnableCondition {DoNothing = 0, EnableThenPlay = 1, };
}

/*
 * Disable rule using Direction's signs: -1 reverse, 1 forward, 0 none.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum DisableCondition {DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1,};
}

/*
 * Holds two inspector-set sound numbers, one for a skill effect's start and one for its end.
 */
using UnityEngine;

public class AtkSeData : MonoBehaviour {

	public int		mAtkSe;		//スキルエフェクト発動SE.
	public int		mAtkEndSe;	//スキルエフェクト終了SE.

}

/*
 * Passes comeback-bonus animation calls on to the serialized ComeBackPrefab. Each call is skipped
 * when no prefab is assigned, except FaceChange.
 */
using UnityEngine;

public class ComeBackManager : MonoBehaviour
{
	[SerializeField]
	private ComeBackPrefab MyComeBack;

	#region ユーザーストーリー 1610-4-2b_復帰ボーナスアニメーション内容・データの入れ替え
	public void AnimationGet()
	{
		if (MyComeBack != null)
		{
			MyComeBack.AnimationGet();
		}
	}
	#endregion

	#region ユーザーストーリー 1610-4-8_復帰プレイヤー向けアニメーション（顔変更）
	public void FaceChange()
	{
		// This call has no null check, so MyComeBack must be assigned before FaceChange is used.
		MyComeBack.FaceChange();
	}
	#endregion

	public void CheckEnd_7day ()
	{
		if (MyComeBack != null)
		{
			MyComeBack.CheckEnd_7day();
		}
	}

	// ユーザーストーリー 1610-4-10_復帰報酬アニメーション機能（６日目）
	public void CheckEnd_6day ()
	{
		if (MyComeBack != null)
		{
			MyComeBack.CheckEnd_6day();
		}
	}

    public void CallEnd()
    {
        if (MyComeBack != null)
        {
            MyComeBack.CallEnd();
        }
    }
}

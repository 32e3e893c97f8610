/// <summary>
/// Element match-ups of the battle, as the tutorial tells them: fire (red) beats wind (green),
/// wind beats water (blue), water beats fire; light (yellow) and dark (purple) beat each other.
/// GetAffinityVal gives the damage display code of BattleAffinityVal.
/// </summary>
public class ElementAffinity
{
	private const int ELEMENT_MAX = (int)eELEMENT_TYPE.eELEMENT_NUM;

	private int[,] mAffinity = new int[ELEMENT_MAX, ELEMENT_MAX];

	public void SetAffinityData()
	{
		mAffinity = new int[ELEMENT_MAX, ELEMENT_MAX];
		SetForte( eELEMENT_TYPE.eRED, eELEMENT_TYPE.eGREEN );
		SetForte( eELEMENT_TYPE.eGREEN, eELEMENT_TYPE.eBLUE );
		SetForte( eELEMENT_TYPE.eBLUE, eELEMENT_TYPE.eRED );
		mAffinity[(int)eELEMENT_TYPE.eYELLOW, (int)eELEMENT_TYPE.ePURPLE] = BattleAffinityVal.AFFINITY_FORTE;
		mAffinity[(int)eELEMENT_TYPE.ePURPLE, (int)eELEMENT_TYPE.eYELLOW] = BattleAffinityVal.AFFINITY_FORTE;
	}

	private void SetForte( eELEMENT_TYPE eStrong, eELEMENT_TYPE eWeak )
	{
		mAffinity[(int)eStrong, (int)eWeak] = BattleAffinityVal.AFFINITY_FORTE;
		mAffinity[(int)eWeak, (int)eStrong] = BattleAffinityVal.AFFINITY_WEEK;
	}

	public int GetAffinityVal( eELEMENT_TYPE eMyElement, eELEMENT_TYPE eTargetElement )
	{
		return mAffinity[(int)eMyElement, (int)eTargetElement];
	}
}

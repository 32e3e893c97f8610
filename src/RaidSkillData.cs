/*==========================================================================*/
/*!
 * @file   RaidSkillData.cs
 * @brief  特殊データ
*/
/*==========================================================================*/

//*****************************************************************************
// BattleDataロード構造体
//*****************************************************************************
[System.Serializable]
public struct RaidSkillData
{
  // スキルＩＤ
  public int mSkillID;
  /// <summary>
  /// mRangeType is an int code with no named constants here; the width and height sizes are set
  /// independently.
  /// </summary>
  public int mRangeType;
  public float mWidSize;
  public float mHeiSize;
  public float mAtkRate;
  public float mOffsetY;
}

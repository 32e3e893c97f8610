//*****************************************************************************
// インタフェース：バレット情報クラス
//*****************************************************************************
public interface IBulletParam {
  /// <summary>
  /// Unlike the other param interfaces, the setter also takes an army type and an element type,
  /// while the getter returns only sBulletParam.
  /// </summary>
  void SetBulletParam(sBulletParam sBulletData, eARMY_TYPE setArmyType, eELEMENT_TYPE setElementType);

  sBulletParam GetBulletParam();
}

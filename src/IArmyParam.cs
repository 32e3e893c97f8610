//*****************************************************************************
// インタフェース：部隊情報クラス
//*****************************************************************************
public interface IArmyParam {
  /// <summary>
  /// Set and get pair for one sArmyParam value that the implementing class holds and returns.
  /// </summary>
  void SetArmyParam(sArmyParam sArmyData);

  sArmyParam GetArmyParam();
}

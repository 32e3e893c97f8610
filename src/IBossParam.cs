//*****************************************************************************
// インタフェース：ボス情報クラス
//*****************************************************************************
public interface IBossParam {
  /// <summary>
  /// Set and get pair for one sBossParam value that the implementer holds and returns.
  /// </summary>
  void SetBossParam(sBossParam sBossData);

  sBossParam GetBossParam();
}

//*****************************************************************************
// インタフェース：ジェネラル情報クラス
//*****************************************************************************
public interface IGeneralParam {
  /// <summary>
  /// Set and get pair for one sGeneralParam value that the implementing class holds and returns.
  /// </summary>
  void SetGeneralParam(sGeneralParam sGeneralData);

  sGeneralParam GetGeneralParam();
}

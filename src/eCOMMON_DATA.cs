/// <summary>
/// Indexes of BattleRoot.mCommonDataObj (the BCData common objects) that TouchManager uses; the
/// other slots are read by number in BattleManager_Script.
/// </summary>
public enum eCOMMON_DATA
{
	eCDATA_SELECTED_SPIRTE = 8,
	eCDATA_ARROW_ANIM = 9,
	eCDATA_ARROWBAR_ANIM = 10,
};

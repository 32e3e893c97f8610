/// <summary>
/// Voice clip slots 0-3 of the loading screen's AudioManager (filled by BattleLoadAsync).
/// </summary>
public enum AudioResourceVoice
{
	TouchVoice0 = 0,
	TouchVoice1,
	TouchVoice2,
	TouchVoice3,
};

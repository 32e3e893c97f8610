/// <summary>
/// Plain data for one home-screen button: an id, a path, an integer position and a code string.
/// </summary>
public class HomeSaleButtonContainer
{
	public int KeyID;
	public string ButtonPath;
	public int PosX;
	public int PosY;
	public string TransCode;
}

/// <summary>
/// Plain data holder for a list of help pages, each pairing a key string with a file name.
/// </summary>
public class HelpPageListContainer
{
	public _PageInfo[] PageInfo;

	public class _PageInfo

	{
		public string KeyCode;					// Key
		public string FileName;					// Name
	}



}

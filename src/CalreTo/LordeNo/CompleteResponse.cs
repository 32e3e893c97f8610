namespace CalreTo.LordeNo
{
	/// <summary>
	/// Result codes that a reply's Rescode is compared with.
	/// </summary>
	public class CompleteResponse
	{
		public static class ResCode
		{
			public const int OK = 0;
		}
	}
}

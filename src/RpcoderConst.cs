/// <summary>
/// Result codes of the server calls.
/// </summary>
public static class RpcoderConst
{
	public enum result_type
	{
		/// <summary>
		/// The gacha data changed on the server (rescode 4 of RunGacha).
		/// </summary>
		BASE_VERSION_ERROR = 4,
	}
}

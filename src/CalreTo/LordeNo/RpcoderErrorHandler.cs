namespace CalreTo.LordeNo
{
	/// <summary>
	/// Error callback of every Connecter request: errorType is one of the RpcoderError/Connecter
	/// constants or the server's rpcoderError.errorType, errorData the ApiError that describes it.
	/// </summary>
	public delegate void RpcoderErrorHandler(string errorType, string message, string targetScene, object errorData);
}

/*
 * Describes an RPC failure with three strings: an error type, a message and a target scene. All
 * three are set only through the constructor and are read-only afterwards.
 */
namespace CalreTo.LordeNo {

	// ReSharper disable InconsistentNaming

	public class RpcoderError {

		/// <summary>
		/// These constants name the error types, but the constructor accepts any string and does
		/// not check it against them.
		/// </summary>
		public const string RESTART = "RESTART";
		public const string RETENTION = "RETENTION";
		public const string TRANSITION = "TRANSITION";
		public const string RELOAD = "RELOAD";
		public const string UPDATE = "UPDATE";
		public const string TIMEOUT = "TIMEOUT";
		public const string SESSION_TIMEOUT = "SESSION_TIMEOUT";
		public const string PARSE_ERROR = "PARSE_ERROR";


		public RpcoderError(string errorType, string message, string targetScene) {
			ErrorType = errorType;
			Message = message;
			TargetScene = targetScene;
		}

		public string ErrorType { get; private set; }
		public string Message { get; private set; }
		public string TargetScene { get; private set; }
	}


	// ReSharper restore InconsistentNaming

}

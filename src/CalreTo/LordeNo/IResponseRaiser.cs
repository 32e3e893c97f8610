using LitJson;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// Raises the Responded event with the parsed reply after the success callback has run.
	/// </summary>
	public interface IResponseRaiser
	{
		void RaiseResponded(JsonData jsonData);
	}
}

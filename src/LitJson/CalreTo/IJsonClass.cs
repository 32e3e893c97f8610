/*
 * Declares a single ToJson method that returns the object as JSON text.
 */
namespace LitJson.CalreTo
{
	public interface IJsonClass
	{
		string ToJson();
	}
}

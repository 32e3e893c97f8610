/*
 * Response type with no fields. Parse turns JSON text into LitJson data and hands it to
 * jsonData.Create, and ToString always yields {}.
 */
using LitJson;
namespace CalreTo.LordeNo {
		public class GameOverResponse
		{
				public override System.String ToString()
				{
						return "{"
								+ "}";
				}

				public static GameOverResponse Parse(System.String json)
				{
						return Parse(JsonMapper.ToObject(json));
				}
				public static GameOverResponse Parse(LitJson.JsonData jsonData)
				{
						return jsonData.Create(default(GameOverResponse));
				}
		}
}

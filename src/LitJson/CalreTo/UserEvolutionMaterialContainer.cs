/*
 * Pairs a material's master row with the user's owned row. ToJson writes both as nested JSON
 * objects.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class UserEvolutionMaterialContainer
	{
		public DbResEvolutionMaterial	material;		// 進化素材マスタ
		public DbResUserEvolutionMaterial	user_material;	// ユーザ進化素材
		public UserEvolutionMaterialContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

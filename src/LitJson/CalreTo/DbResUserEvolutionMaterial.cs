/*
 * Holds one user's count of a single material, keyed by user_material_id, and serializes it to
 * JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserEvolutionMaterial
	{
		public long user_material_id;
		public long user_id;
		public int material_id;
		public int count;
		public DbResUserEvolutionMaterial()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}

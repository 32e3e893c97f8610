/*
 * Response models for the ability list request and the equip/remove request; each is built from
 * JSON text or JsonData through the Create extension and written back to JSON text by ToString.
 */
namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson;
    using LitJson.CalreTo;

    // response template

    public class GetAbilityListResponse
    {
        public GetAbilityListResponse()
        {
        }

        public List<AbilityContainer> AbilityList
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Produces one key, e.g. {"ability_list":[a,b]}, where each element is that ability's
            // own ToJson output.
            List<string> buf = new List<string>(){
				"\"ability_list\":[" + string.Join(",", this.AbilityList.Select(i => i.ToJson()).ToArray()) + "]",
			};
            return "{" + string.Join(",", buf.ToArray()) + "}";
        }
        public static GetAbilityListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetAbilityListResponse Parse(JsonData jsonData)
        {
            // default of a class type is null, so only the type is passed to Create.
            return jsonData.Create(default(GetAbilityListResponse));
        }

    }

    public class EquipAbilityResponse
    {
        public EquipAbilityResponse()
        {
        }

        /// <summary>
        /// AbillityMenu treats 0 as success and reads AbilityList only in that case.
        /// </summary>
        public int Rescode
        {
            get;
            set;
        }
        public List<AbilityContainer> AbilityList
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Writes rescode first and ability_list second, e.g.
            // {"rescode":0,"ability_list":[...]}.
            List<string> buf = new List<string>(){
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"ability_list\":[" + string.Join(",", this.AbilityList.Select(i => i.ToJson()).ToArray()) + "]",
			};
            return "{" + string.Join(",", buf.ToArray()) + "}";
        }
        public static EquipAbilityResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static EquipAbilityResponse Parse(JsonData jsonData)
        {
            return jsonData.Create(default(EquipAbilityResponse));
        }

    }
}

/*
 * Holds the server's reply to a message-limit change, where Rescode 0 means success. ToString
 * writes it by hand under rescode. Parse converts a string to LitJson JsonData and then builds the
 * object with Create.
 */
namespace CalreTo.LordeNo
{
    [global::System.Serializable()]
    public class SetMessageLimitResponse {

        /// <summary>
        /// <para>コード (0:成功,1:失敗)</para>
        /// </summary>
        public int		Rescode {
            get; set;
        }

        public override string ToString()
        {
            string[] sArray = new string[]{
              "\"rescode\":" + Rescode.ToJson(),
            };
            return "{" + string.Join(",", sArray) + "}";
        }
        
        public static SetMessageLimitResponse Parse(string json)
        {
            return Parse(global::LitJson.JsonMapper.ToObject(json));
        }

        public static SetMessageLimitResponse Parse(global::LitJson.JsonData jsonData)
        {
			return jsonData.Create<SetMessageLimitResponse>();
        }

    }
}

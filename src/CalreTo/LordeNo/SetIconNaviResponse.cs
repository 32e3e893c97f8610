/*
 * Holds the reply to a navigator icon change: Rescode 0 for success, and ErrorMsg, which the
 * settings menu shows in an OK popup when Rescode is 1. ToString writes both under rescode and
 * error_msg, and Parse goes from string to JsonData to object.
 */
namespace CalreTo.LordeNo
{
    [global::System.Serializable()]
    public class SetIconNaviResponse {

        /// <summary>
        /// <para>コード (0:成功,1:失敗)</para>
        /// </summary>
        public int		Rescode {
            get; set;
        }

        /// <summary>
        /// <para>エラーメッセージ</para>
        /// </summary>
        public string		ErrorMsg {
            get; set;
        }

        public override string ToString()
        {
            string[] sArray = new string[]{
              "\"rescode\":" + Rescode.ToJson(),
              "\"error_msg\":" + ErrorMsg.ToJson(),
            };
            return "{" + string.Join(",", sArray) + "}";
        }
        
        public static SetIconNaviResponse Parse(string json)
        {
            return Parse(global::LitJson.JsonMapper.ToObject(json));
        }

        public static SetIconNaviResponse Parse(global::LitJson.JsonData jsonData)
        {
            return jsonData.Create<SetIconNaviResponse>();
        }

    }
}

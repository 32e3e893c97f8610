/*
 * Holds the result code and message text returned by a send-flag call, and writes both back out as
 * a small JSON object. Parse(string) builds a LitJson tree, and Parse(JsonData) fills a new
 * instance through the Create extension.
 */
using System;
using LitJson;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class SendFlagResponse
    {
        public SendFlagResponse()
        {

        }

        public Int32 Rescode { get; set; }
        public String Msg { get; set; }

        public override string ToString()
        {
            // Written in fixed order, e.g. {"rescode":0,"msg":...}, where the message is encoded
            // by its ToJson.
            string[] member = new string[] {
                "\"rescode\":" + this.Rescode.ToJson(),
                "\"msg\":" + this.Msg.ToJson(),
            };

            return "{" + string.Join(",", member) + "}";
        }

        public static SendFlagResponse Parse(string json)
        {
            return SendFlagResponse.Parse(JsonMapper.ToObject(json));
        }
        public static SendFlagResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((SendFlagResponse)null);
        }
    }
}

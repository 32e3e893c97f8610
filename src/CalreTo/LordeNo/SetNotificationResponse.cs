/*
 * Holds the reply to a push-notification change: Rescode plus a UserSetting list, whose first
 * entry the settings menu reads to refresh all eight push flags at once. ToString writes rescode
 * and user_setting, serializing each entry with its own ToJson into a JSON array, and Parse goes
 * through JsonData and Create.
 */
using System.Linq;
namespace CalreTo.LordeNo
{
    [global::System.Serializable()]
    public class SetNotificationResponse {

        /// <summary>
        /// <para>コード (0:成功,1:失敗)</para>
        /// </summary>
        public int		Rescode {
            get; set;
        }

        /// <summary>
        /// <para>データ</para>
        /// </summary>
        public global::System.Collections.Generic.List<global::LitJson.CalreTo.UserSettingContainer>		UserSetting {
            get; set;
        }

        public override string ToString()
        {
            string[] sArray = new string[]{
              "\"rescode\":" + Rescode.ToJson(),
              "\"user_setting\":[" + string.Join(",", UserSetting.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + string.Join(",", sArray) + "}";
        }
        
        public static SetNotificationResponse Parse(string json)
        {
            return Parse(global::LitJson.JsonMapper.ToObject(json));
        }

        public static SetNotificationResponse Parse(global::LitJson.JsonData jsonData)
        {
            return jsonData.Create<SetNotificationResponse>();
        }

    }
}

/*
 * Holds one user's push settings; the settings menu treats each is_push_type value 1 as on and any
 * other value as off. ToJson serializes all public fields, timeout_sec included, through LitJson.
 */
namespace LitJson.CalreTo
{
    public class UserSettingContainer {

        public short		is_push_type_master;

        public short		is_push_type_clan;

        public short		is_push_type_hp;

        public short		is_push_type_explore;

        public short		is_push_type_message;

        public short		is_push_type_guild_welcome;

        public short		is_push_type_guild_apply;

        public short		is_push_type_midnight;

        public int		timeout_sec;

        public string ToJson()
        {
            return global::LitJson.JsonMapper.ToJson(this);
        }
    }
}

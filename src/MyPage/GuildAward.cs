/*
 * Maps guild award ids to asset file names and loads them through AwardBase with the guild tile's
 * square collider and badge position.
 */
using UnityEngine;
using System;

namespace MyPage
{
    public class GuildAward
    {
        private const string ImageNameBase = "a_guild";
        private const string LocalPath = "Assets/AssetBundle/Award/Guild/";
        private const string ServerPath = "Award/Guild/";
        private static readonly Vector2 ColliderSize = new Vector2(116, 116);
        public static readonly Vector2 NewIconPos = new Vector2(-38, 54);

        public static GameObject Load(long award_id, Transform parent = null, int depth = 0, bool is_new = false, Action click = null, Color? color = default(Color?))
        {
            // The id is zero-padded to at least four digits: 12 gives "a_guild0012", 12345 gives
            // "a_guild12345".
            var file_name = ImageNameBase + string.Format("{0:D4}", award_id);
            // -1 returns an empty object without AwardBase, so GetComponent on it finds none.
            if (award_id == -1)
            {
                return new GameObject();
            }
            return Load(file_name, parent, depth, is_new, click, color);
        }

        public static GameObject Load(string file_name, Transform parent = null, int depth = 0, bool is_new = false, Action click = null, Color? color = default(Color?))
        {
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, file_name, parent, depth, is_new, click, color);
        }
    }
}

/*
 * Maps user award ids to asset file names and loads them through AwardBase, with the user tile's
 * wider collider, its badge offset and an optional completion callback.
 */
using UnityEngine;
using System;

namespace MyPage
{
    public class UserAward
    {
        /// <summary>
        /// Draw depth passed to Load by the home top menu, the same as the other emblem screens.
        /// </summary>
        public static class LoadingType
        {
            public const int TOP = 5;
        }

        private const string ImageNameBase = "a_user";
        private const string LocalPath = "Assets/AssetBundle/Award/User/";
        private const string ServerPath = "Award/User/";
        /// <summary>
        /// Collider and click widget are 190 by 72, a wide tile unlike the square guild one.
        /// </summary>
        private static readonly Vector2 ColliderSize = new Vector2(190, 72);
        public static readonly Vector2 NewIconPos = new Vector2(-62, 24);

        public static GameObject Load(int award_id, Transform parent = null, int depth = 0, bool is_new = false, Action click = null, Color? color = default(Color?), Action complete_action = null)
        {
            // Four-digit zero padding: id 7 becomes "a_user0007".
            var file_name = ImageNameBase + string.Format("{0:D4}", award_id);
            // -1 yields a plain GameObject with no download and no AwardBase.
            if (award_id == -1)
            {
                return new GameObject();
            }
            return Load(file_name, parent, depth, is_new, click, color, complete_action);
        }

        public static GameObject Load(string file_name, Transform parent = null, int depth = 0, bool is_new = false, Action click = null, Color? color = default(Color?), Action complete_action = null)
        {
            // complete_action is forwarded so callers learn when the image has arrived.
            return AwardBase.Load(LocalPath, ServerPath, ColliderSize, NewIconPos, file_name, parent, depth, is_new, click, color, complete_action);
        } 
    }
}

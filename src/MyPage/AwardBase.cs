/*
 * Builds award images: the static Load creates a bare GameObject, attaches an AwardBase, starts an
 * asset bundle download and, when a click action is given, makes the object clickable. When the
 * asset arrives it is instantiated under that object and given button-press scaling, the requested
 * widget depth, an optional new badge and the stored tint; only then is LoadEnd set. A failed
 * download stops the wait icon and offers a retry popup that restarts the same download.
 */
using UnityEngine;
using System;

namespace MyPage
{
    internal class AwardBase : MonoBehaviour
    {
        private const string NEW_ICON_PATH = "Prefabs/MyPage/Emblem/AwardNewIcon";
        private Color m_Color;
        private GameObject m_NewIcon;
        private bool m_IsLoad;

        public AwardBase() : base()
        {
        }

        /// <summary>
        /// Becomes true only in the download callback; callers poll it to know the image is ready.
        /// </summary>
        public bool LoadEnd
        {
            get
            {
                return this.m_IsLoad;
            }
            private set
            {
                this.m_IsLoad = value;
            }
        }

        public static GameObject Load(string local_path, string download_path, Vector2 size, Vector2 new_icon_pos, string file_name, Transform parent = null, int depth = 0, bool is_new = false, Action click = null, Color? color = default(Color?), Action complete_action = null)
        {
            var obj = new GameObject();
            var award = obj.AddComponent<AwardBase>();
            award.LoadEnd = false;
            // A null color defaults to white, so images are untinted unless a tint is passed.
            if (color == null)
            {
                color = Color.white;
            }
            award.m_Color = color.Value;
            // The URL is download_path followed by file_name, e.g. "Award/Guild/" + "a_guild0012".
            var url = download_path + file_name;
            award.AssetBundleLoad(url, award.gameObject, depth, is_new, new_icon_pos, complete_action);
            award.SetClickAction(award.gameObject, click, size, depth);
            if (parent != null)
            {
                award.transform.parent = parent;
            }
            award.transform.localScale = Vector3.one;
            award.transform.localPosition = Vector3.zero;
            return award.gameObject;
        }

        private void AssetBundleLoad(string url, GameObject obj, int depth, bool is_new, Vector2 new_icon_pos, Action complete_action)
        {
            var loadui = Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto");
            var loaduiobj = UnityEngine.Object.Instantiate(loadui);
            AssetBundleObjects load_obj = null;
            Action<UnityEngine.Object> func_act = asset =>
            {
                // Skips the work if the award or its object was destroyed while the download ran;
                // Unity's overloaded null check catches destroyed objects.
                if (obj != null && this != null && this.gameObject != null)
                {
                    var asset_obj = UnityEngine.Object.Instantiate(asset) as GameObject;
                    asset_obj.transform.parent = obj.transform;
                    asset_obj.transform.localScale = Vector3.one;
                    asset_obj.transform.localPosition = Vector3.zero;
                    SetButtonScale(obj, asset_obj.transform);
                    var m_Widgets = asset_obj.GetComponentsInChildren<UIWidget>();
                    foreach (var widget in m_Widgets)
                    {
                        widget.depth = depth;
                    }
                    if (is_new)
                    {
                        // The badge sits 16 above the image depth, and its own widgets take one
                        // more.
                        SetNewIcon(is_new, asset_obj.transform, new_icon_pos, depth + 16);
                    }
                    // Runs after the badge is attached, so the badge widgets get the same tint as
                    // the image.
                    SetColor(this.m_Color);
                    // Set before complete_action so the callback already sees the image as loaded.
                    LoadEnd = true;
                    if (complete_action != null)
                    {
                        complete_action();
                    }
                    load_obj = null;
                }
            };
            Action error_act = () =>
            {
                if (obj != null && this != null && this.gameObject != null)
                {
                    WaitIcon.Stop();
                    // The retry calls AssetBundleLoad again with the same arguments, starting a
                    // fresh loader.
                    PopupError.Open(load_obj, () =>
                    {
                        AssetBundleLoad(url, obj, depth, is_new, new_icon_pos, complete_action);
                    });
                }
            };
            // The loader's result is kept in load_obj, which the error handler hands to
            // PopupError.
            load_obj = loaduiobj.LoadStart(url, func_act, error_act, true);
        }

        private void SetClickAction(GameObject obj, Action click, Vector2 size, int depth)
        {
            if (click == null)
            {
                return;
            }
            // The collider is added before the widget so autoResizeBoxCollider can size it to the
            // given dimensions.
            var collider = obj.AddComponent<BoxCollider>();
            if (collider == null)
            {
                return;
            }
            var widget = obj.AddComponent<UIWidget>();
            widget.autoResizeBoxCollider = true;
            widget.SetDimensions((int)size.x, (int)size.y);
            widget.depth = depth;

            var click_action = obj.AddComponent<OnClickCallAction>();
            click_action.m_Action = click;
        }

        private void SetButtonScale(GameObject obj, Transform tween_target)
        {
            UIButtonScale btn_scl = obj.AddComponent<UIButtonScale>();
            if (btn_scl != null)
            {
                btn_scl.tweenTarget = tween_target;
                btn_scl.hover = Vector3.one;
                // Pressing shrinks the loaded image to 95% over 0.05 seconds; hover keeps it at
                // full size.
                btn_scl.pressed = Vector3.one * 0.95f;
                btn_scl.duration = 0.05f;
            }
        }

        public void SetColor(Color _color)
        {
            this.m_Color = _color;
            var widgets = GetComponentsInChildren<UIWidget>();
            foreach (var widget in widgets)
            {
                widget.color = this.m_Color;
            }
        }

        public void SetNewIcon(bool flag, Transform parent = null, Vector2 icon_pos = default(Vector2), int depth = 0)
        {
            // Any earlier badge is destroyed first, so each award holds at most one; a false flag
            // only removes it.
            if (m_NewIcon != null)
            {
                Destroy(m_NewIcon);
            }
            if (!flag)
            {
                return;
            }
            m_NewIcon = Instantiate(Resources.Load<GameObject>(NEW_ICON_PATH));
            m_NewIcon.transform.parent = parent;
            m_NewIcon.transform.localScale = Vector3.one;
            m_NewIcon.transform.localPosition = icon_pos;
            var m_Widgets = m_NewIcon.GetComponentsInChildren<UIWidget>();
            foreach (var widget in m_Widgets)
            {
                widget.depth = depth + 1;
            }
        }
    }
}

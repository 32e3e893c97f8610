/*
 * Drives a popup dialog button whose look and click sound come from a Type preset. Setting type or
 * enabled rewrites the main sprite and an optional second-layer sprite, choosing between the
 * normal and disabled names. A null second-layer name hides that layer. The static presets pair a
 * background sprite with a label sprite, and a click plays the preset's sound and runs onClick
 * only while the button is enabled.
 */
using UnityEngine;
using System;

public class PopupButton : MonoBehaviour {
	/// <summary>
	/// Immutable description of a button: sprite names for the normal and disabled states, an
	/// optional atlas name for the second layer, and the tap sound. Constructors that omit the
	/// disabled names reuse the normal ones, and any omitted field stays null.
	/// </summary>
	public class Type {
		public readonly string normalSprite;
		public readonly string normalSecondLayer;
		public readonly string disabledSprite;
		public readonly string disabledSecondLayer;
		public readonly string secondLayerAtlas;
		public readonly CommonAudio.SE seNo;

		/// <summary>
		/// With this constructor both second-layer names are null, so updateSprite hides that layer
		/// in both states.
		/// </summary>
		public Type(string normalSprite_, CommonAudio.SE seNo_) {
			normalSprite = normalSprite_;
			disabledSprite = normalSprite_;
			seNo = seNo_;
		}
		public Type(string normalSprite_, string normalSecondLayer_, CommonAudio.SE seNo_) {
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = normalSprite_;
			disabledSecondLayer = normalSecondLayer_;
			seNo = seNo_;
		}
		public Type(string normalSprite_, string normalSecondLayer_, string disabledSprite_, string disabledSecondLayer_, CommonAudio.SE seNo_) {
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = disabledSprite_;
			disabledSecondLayer = disabledSecondLayer_;
			seNo = seNo_;
		}
		public Type(string normalSprite_, string normalSecondLayer_, string disabledSprite_, string disabledSecondLayer_, string secondLayerAtlas_, CommonAudio.SE seNo_) {
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = disabledSprite_;
			disabledSecondLayer = disabledSecondLayer_;
			secondLayerAtlas = secondLayerAtlas_;
			seNo = seNo_;
		}

		/// <summary>
		/// Compares every field by value, and a null argument gives false. It does not override
		/// object.Equals, so == on two Type objects still compares references.
		/// </summary>
		public bool Equals(Type b) {
			return b != null
			&& normalSprite == b.normalSprite
			&& normalSecondLayer == b.normalSecondLayer
			&& disabledSprite == b.disabledSprite
			&& disabledSecondLayer == b.disabledSecondLayer
			&& secondLayerAtlas == b.secondLayerAtlas
			&& seNo == b.seNo;
		}
	}

	/// <summary>
	/// Each call makes a new instance of the prefab from Resources and returns its PopupButton
	/// component.
	/// </summary>
	public static PopupButton load() {
		return (Instantiate(Resources.Load("Prefabs/Frontmost/PopupButton")) as GameObject).GetComponent<PopupButton>();
	}

	[SerializeField]UISprite m_SecondLayer;
	[SerializeField]UIAtlas[] m_Atlases;

	/// <summary>
	/// Because this field is not serialized, each new instance starts from typeOk whatever the
	/// prefab holds.
	/// </summary>
	[NonSerialized] Type m_Type = typeOk;
	public Type type {
		get { return m_Type; }
		set {
			m_Type = value;
			updateSprite();
		}
	}

	[NonSerialized] bool m_Enabled = true;
	/// <summary>
	/// This property hides Behaviour.enabled. Assigning false switches to the disabled sprites and
	/// makes OnClick ignore clicks, but it leaves the component itself active.
	/// </summary>
	public bool enabled {
		get { return m_Enabled; }
		set {
			m_Enabled = value;
			updateSprite();
		}
	}

	void updateSprite() {
		if (m_Enabled) {
			setSprite(m_Type.normalSprite);
			setSecondLayer(m_Type.normalSecondLayer, m_Type.secondLayerAtlas);
		} else {
			setSprite(m_Type.disabledSprite);
			setSecondLayer(m_Type.disabledSecondLayer, m_Type.secondLayerAtlas);
		}
	}
	void setSprite(string spriteName) {
		if (spriteName != null) {
			setSprite(GetComponent<UISprite>(), spriteName, null);
		}
	}
	/// <summary>
	/// A non-null name sets the second layer and shows it, and a null name hides it.
	/// </summary>
	void setSecondLayer(string spriteName, string atlasName) {
		if (spriteName != null) {
			setSprite(m_SecondLayer.GetComponent<UISprite>(), spriteName, atlasName);
			m_SecondLayer.gameObject.SetActive(true);
		} else {
			m_SecondLayer.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// The atlas is swapped only when an atlas name is given and the sprite already has an atlas.
	/// The first entry of m_Atlases with that name is used, and with no match the current atlas
	/// stays. Pixel-perfect sizing is applied only when an atlas is set.
	/// </summary>
	void setSprite(UISprite sprite, string spriteName, string atlasName) {
		if (sprite != null) {
			if (atlasName != null && sprite.atlas != null) foreach (var a in m_Atlases) {
				if (a.name == atlasName) {
					sprite.atlas = a;
					break;
				}
			}
			sprite.spriteName = spriteName;
			if (sprite.atlas != null) {
				sprite.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// Runs after the tap sound on each click while the button is enabled. If it is left null, a
	/// click only plays the sound.
	/// </summary>
	[NonSerialized] public Action onClick = null;

	/// <summary>
	///   [BattleUtil予約語]ゲーム開始後も無効になるボタン
	/// </summary>
	[NonSerialized] public static readonly Type typeOk = new Type("tx_c_btn_m1_re", "tx_c1_btn_ok", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeYes = new Type("tx_c_btn_m1_re", "tx_c1_btn_yes", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeNo = new Type("tx_c_btn_m1_bl", "tx_c1_btn_no", CommonAudio.SE.CANCEL);
	[NonSerialized] public static readonly Type typeCancel = new Type("tx_c_btn_m1_bl", "tx_c1_btn_cancel", CommonAudio.SE.CANCEL);
	[NonSerialized] public static readonly Type typeClose = new Type("tx_c_btn_m1_gr", "tx_c1_btn_clause", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeDelete = new Type("tx_c_btn_m1_bl", "tx_c1_btn_delete", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeUpdate = new Type("tx_c_btn_m1_re", "tx_c_btn_update", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeBack = new Type("tx_c_btn_m1_gr", "tx_c1_btn_back", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeRetry = new Type("tx_c_btn_m1_re", "tx_c1_btn_retry", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeOver = new Type("tx_c_btn_m1_re", "tx_c_btn_ago1", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeUnder = new Type("tx_c_btn_m1_bl", "tx_c_btn_ago2", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typePower = new Type("tx_c_btn_m1_gr", "tx_c1_btn_Strengthen", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeUnit = new Type("tx_c_btn_m1_gr", "tx_c1_btn_unitlist", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeSummonPointTrade = new Type("tx_c_btn_m1_bl", "tx_c1_btn_pointtrade", CommonAudio.SE.NOMAL_TAP);
	/// <summary>
	///   [BattleUtil予約語]ゲーム開始後に無効になるボタン
	/// </summary>
	[NonSerialized] public static readonly Type typeSend = new Type("tx_c_btn_m1_re", "tx_c1_btn_send", "tx_c_btn_m1_bla", "tx_c_btn_send_off", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeDecide = new Type("tx_c_btn_m1_re", "tx_c_btn_decide_on", "tx_c_btn_m1_bla", "tx_c_btn_decide_off", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeFriend = new Type("tx_c_btn_m1_re", "tx_c1_btn_friend", "tx_c_btn_m1_off", "tx_c1_btn_friend_off", CommonAudio.SE.NOMAL_TAP);
	[NonSerialized] public static readonly Type typeGvg = new Type("tx_c_btn_m1_re", "tx_c1_btn_guildbattle", "tx_c_btn_m1_off", "tx_c1_btn_guildbattle_off", CommonAudio.SE.NOMAL_TAP);
	/// <summary>
	/// This is the only preset that names a second-layer atlas, so its label is moved onto the
	/// atlas called menu1 before its sprite name is set.
	/// </summary>
	[NonSerialized] public static readonly Type typeTake = new Type("tx_c_btn_m1_re", "tx_m_rule_btn_take_rd", "tx_c_btn_m1_bla", "tx_m_rule_btn_take_gy", "menu1", CommonAudio.SE.NOMAL_TAP);

	/// <summary>
	/// Receives NGUI's OnClick message. While the button is disabled, the click is ignored and no
	/// sound plays.
	/// </summary>
	void OnClick() {
		if (m_Enabled) {
			CommonAudio.PlaySE(m_Type.seNo);
			if (onClick != null) onClick();
		}
	}
}

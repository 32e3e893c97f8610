/*
 * Darkens a serialized list of NGUI widgets toward black. Awake records each widget's starting
 * colour, and setting FadeValue lerps every widget from that colour to black, where 0 keeps the
 * original and 1 is full black.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

	public class WidgetsFade: MonoBehaviour {

		[SerializeField]
		private List<UIWidget> m_NGUIWidget = new List<UIWidget>();
		
		private List<Color> m_WidgetDefaultColor = new List<Color>();	


		private float m_FadeValue = 0.0f;
		public float FadeValue {
			get {
				return m_FadeValue;
			}
			set {
				if(m_FadeValue != value) {
					m_FadeValue = value;
					Fade(m_FadeValue);
				}
			}
		}
		
		private void Fade(float value) {
			for (int i = 0; i < m_NGUIWidget.Count; i++) {//透明度 0%(Color.white) ～ 100%(Color.black)
				m_NGUIWidget[i].color = Color.Lerp(m_WidgetDefaultColor[i], Color.black, value);
			}
		}

		void Awake() {
			for (int i = 0; i < m_NGUIWidget.Count; i++) {
				m_WidgetDefaultColor.Add(m_NGUIWidget[i].color);
			}
		}

	}

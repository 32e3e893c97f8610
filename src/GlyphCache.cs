/*
 * Gathers every distinct text element passed in for each font size into one label per size.
 * Callers add text by size, then call update to copy each accumulated string into its label; clear
 * empties the labels and sets. The component is made from a prefab on first use and held through a
 * weak reference.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;










	public class GlyphCache : MonoBehaviour
	{
		private class Value
		{
			private UILabel m_Label;
			private string m_Text = string.Empty;
			private Dictionary<string, char> m_Set = new Dictionary<string, char>();

			public Value(UILabel label)
			{
				m_Label = label;
			}

			public void add(string text)
			{
				if(0 < text.Length) {
					// Text elements keep surrogate pairs and combining sequences whole, so each
					// counts as one entry; the dictionary value is ignored and only its key marks
					// an element as seen.
					var enumerator = StringInfo.GetTextElementEnumerator(text);
					while(enumerator.MoveNext()) {
						string s = enumerator.GetTextElement();
						char c;
						if(m_Set.TryGetValue(s, out c) == false) {
							m_Text += s;
							m_Set.Add(s, '.');
						}
					}
				}
			}

			public void update()
			{
				m_Label.text = m_Text;
				Debug.Log("GlyphCache " + m_Text.Length);
			}

			public void clear()
			{
				m_Label.text = string.Empty;
				m_Text = string.Empty;
				m_Set.Clear();
			}

			public void destroy()
			{
				GameObject.Destroy(m_Label.gameObject);
			}
		}

		[NonSerialized]
		private static WeakReference m_Instance = new WeakReference(null);

		public static GlyphCache instance
		{
			get {
				// If the prefab fails to load, this returns null.
				var value = m_Instance.Target as GlyphCache;
				if(value == null) {
					var go = Instantiate(Resources.Load<GameObject>("Prefabs/MyPage/Utility/GlyphCache"));
					if(go != null) {
						value = go.GetComponent<GlyphCache>();
						m_Instance.Target = value;
					}
				}
				return value;
			}
		}

		[SerializeField]
		private Transform m_Root = null;
		[SerializeField]
		private UILabel m_Origin = null;
		[NonSerialized]
		private Dictionary<int, Value> m_Values = new Dictionary<int, Value>();

		public void add(int fontSize, string text)
		{
			Value value;
			// The first add for a size clones the origin label under the root with an identity
			// transform and that size.
			if(m_Values.TryGetValue(fontSize, out value) == false) {
				var label = GameObject.Instantiate(m_Origin);
				label.transform.parent = m_Root;
				label.transform.localPosition = Vector3.zero;
				label.transform.localRotation = Quaternion.identity;
				label.transform.localScale = Vector3.one;
				label.gameObject.SetActive(true);

				label.fontSize = fontSize;

				value = new Value(label);

				m_Values.Add(fontSize, value);
			}

			value.add(text);
		}

		public void update()
		{
			foreach(var value in m_Values.Values) {
				value.update();
			}
		}

		public void clear()
		{
			// Labels and their entries in the dictionary stay; only their text and seen sets are
			// emptied.
			foreach(var value in m_Values.Values) {
				value.clear();
			}
		}
	}

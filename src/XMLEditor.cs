/*
 * Loads the general data XML once in Awake. getDataGeneral walks the root's children for the first
 * node whose Index attribute equals the id's decimal string, and parses its nine fields. If no
 * node matches, it returns a default sGeneralParam. Callers such as MagicCircle depend on Awake
 * having run first.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class XMLEditor : MonoBehaviour {

	XmlDocument	xmlDataGeneral;

	public	sGeneralParam	GetDataGeneral( int idGeneral ){
		return getDataGeneral( idGeneral );
	}

	public sGeneralParam getDataGeneral( int idGeneral ) {
		sGeneralParam paramData = new sGeneralParam();
		
		XmlNode root = xmlDataGeneral.DocumentElement;

		foreach (XmlNode node in root.ChildNodes) {
			// A plain string comparison, so an Index written as "01" does not match id 1.
			if( node.Attributes["Index"].Value == idGeneral.ToString() ){
				paramData.paramID                = int.Parse( node["paramID"].InnerText );				// id
				paramData.paramImageID                = int.Parse( node["paramImageID"].InnerText );		// image
				paramData.paramHp                = int.Parse( node["paramHp"].InnerText );				// HP
				paramData.paramDefense                = int.Parse( node["paramDefense"].InnerText );	// デフォルト防御力
				// Floats use the invariant culture so a dot decimal parses on any locale; the int
				// fields above use int.Parse's default culture.
				paramData.paramBulletHitRange                = float.Parse( node["paramBulletHitRange"].InnerText, CultureInfo.InvariantCulture );		// 弾着弾判定範囲
				paramData.paramObjectHitRange                = float.Parse( node["paramObjectHitRange"].InnerText, CultureInfo.InvariantCulture );		// その他オブジェクト判定範囲
				paramData.paramPriorityOffset                = float.Parse( node["paramPriorityOffset"].InnerText, CultureInfo.InvariantCulture );		// 描画ソート用オフセット
				paramData.paramIconOffset                = float.Parse( node["paramIconOffset"].InnerText, CultureInfo.InvariantCulture );			// キャラアイコンオフセット
				paramData.paramHpBarOffset                = float.Parse( node["paramHpBarOffset"].InnerText, CultureInfo.InvariantCulture );			// hpバーオフセット
				return paramData;
			}
		}
		return paramData;
	}

	// Use this for initialization
	void Awake () {
		TextAsset temp = (TextAsset)Resources.Load("Xml/Battle/DataGeneral", typeof(TextAsset));

		xmlDataGeneral = new XmlDocument();
		xmlDataGeneral.LoadXml(temp.text);
	}
}

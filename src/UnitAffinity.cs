using System.IO;
using System.Xml;

/// <summary>
/// Army (class) match-up rates, read from the GetMyPage unit_affinity_xml kept in
/// dataContainer.UnitAffinityXml:
/// &lt;UnitAffinity&gt;&lt;Affinity my="0" target="1" rate="120"/&gt;...&lt;/UnitAffinity&gt;
/// with rate in percent. Pairs not listed, or an empty xml, give 1.0.
/// </summary>
public class UnitAffinity
{
	private const int ARMY_MAX = (int)eARMY_TYPE.eEVOLVE + 1;

	private float[,] mRate = new float[ARMY_MAX, ARMY_MAX];

	public void SetAffinityData()
	{
		for( int i = 0; i < ARMY_MAX; i++ )
		{
			for( int j = 0; j < ARMY_MAX; j++ )
			{
				mRate[i, j] = 1.0f;
			}
		}
		if( string.IsNullOrEmpty( dataContainer.UnitAffinityXml ) )
		{
			return;
		}
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( new StringReader( dataContainer.UnitAffinityXml ) );
		foreach( XmlNode node in xmlDoc.DocumentElement.SelectNodes( "Affinity" ) )
		{
			int nMy = int.Parse( node.Attributes["my"].Value );
			int nTarget = int.Parse( node.Attributes["target"].Value );
			if( nMy >= 0 && nMy < ARMY_MAX && nTarget >= 0 && nTarget < ARMY_MAX )
			{
				mRate[nMy, nTarget] = int.Parse( node.Attributes["rate"].Value ) * 0.01f;
			}
		}
	}

	public float GetAffinityRate( eARMY_TYPE eMyArmy, eARMY_TYPE eTargetArmy )
	{
		return mRate[(int)eMyArmy, (int)eTargetArmy];
	}
}

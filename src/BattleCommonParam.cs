/*
 * Holds battle-wide tuning values read once from the Xml/Battle/BattleCommonParam text resource.
 * SetBattleCommonParamData fills the fields from the first Common entry whose Index is 0, and the
 * getters only return stored values. Until that load runs, every getter returns zero. The
 * per-rarity tables hold zeros at all indices.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class BattleCommonParam
{
	int				mStartSp;
	float			mUnitAttackRangeStartRate;
	float			mUnitParamUpRate;
	float			mUnitLifeRecoveryRate;
	float			mStartBoostRate;
	int				mStartBoostSp;
	float			mAddBoostRate;
	int				mAddBoostSp;
	float			mBaseWaveTime;
	float			mMaxNextWaveTime;
	/// <summary>
	/// Both per-rarity tables are indexed by the eRARITY_TYPE value cast to int and sized to
	/// eRARITY_TYPE.MAX in the constructor.
	/// </summary>
	int[]			mRarityWaitCount;
	int[]			mRarityTpUp;
	int				mRecoveryCount;
	float			mRecoveryRate;

	/// <summary>
	/// Fields not set here keep their default of zero; the two arrays must be created here because
	/// the XML load writes into them by index.
	/// </summary>
	public BattleCommonParam()
	{
		mStartSp			= 0;
		mUnitParamUpRate	= 0.0f;
		mBaseWaveTime		= 0.0f;
		mMaxNextWaveTime	= 0.0f;
		mRarityWaitCount = new int[(int)eRARITY_TYPE.MAX];
		mRarityTpUp = new int[(int)eRARITY_TYPE.MAX];
		mRecoveryCount		= 0;
		mRecoveryRate		= 0.0f;
	}

	public void SetBattleCommonParamData()
	{
		XmlDocument xmlDoc;
		// The as-cast gives null if the asset is missing or is not a TextAsset, and the following
		// text.text access then throws before any field is changed.
		TextAsset text = Resources.Load("Xml/Battle/BattleCommonParam", typeof(TextAsset)) as TextAsset;
		
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(text.text);
		
		XmlNode Root = xmlDoc.DocumentElement;
		
		foreach(XmlNode Child1 in Root.ChildNodes){
			if(Child1.Name == "Common")
			{
				// The loop runs only for i = 0, so only children whose Index attribute is "0" are
				// read. If several match, the last one read wins. A child without an Index
				// attribute makes the attribute lookup null and throws.
				for (int i = 0; i < 1; i++)
				{
					foreach(XmlNode Child2 in Child1.ChildNodes){
						if(Child2.Attributes["Index"].Value == i.ToString()){
							mStartSp			= int.Parse(Child2["StartSp"].InnerText);
							// Floats are parsed with InvariantCulture so a '.' decimal separator
							// works on any device locale. The int.Parse calls use the current
							// culture.
							mUnitAttackRangeStartRate	= float.Parse(Child2["UnitAttackRangeStartRate"].InnerText, CultureInfo.InvariantCulture);
							mUnitParamUpRate	= float.Parse(Child2["UnitParamUpRate"].InnerText, CultureInfo.InvariantCulture);
							mUnitLifeRecoveryRate = float.Parse(Child2["UnitLifeRecoveryRate"].InnerText, CultureInfo.InvariantCulture);
							mStartBoostRate		= float.Parse(Child2["StartBoostRate"].InnerText, CultureInfo.InvariantCulture);
							mStartBoostSp		= int.Parse(Child2["StartBoostSp"].InnerText);
							mAddBoostRate		= float.Parse(Child2["AddBoostRate"].InnerText, CultureInfo.InvariantCulture);
							mAddBoostSp			= int.Parse(Child2["AddBoostSp"].InnerText);
							mBaseWaveTime		= float.Parse(Child2["BaseWaveTime"].InnerText, CultureInfo.InvariantCulture);
							mMaxNextWaveTime	= float.Parse(Child2["MaxNextWaveTime"].InnerText, CultureInfo.InvariantCulture);
							mRarityWaitCount[(int)eRARITY_TYPE.N]	= int.Parse(Child2["RarityWaitN"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.R]	= int.Parse(Child2["RarityWaitR"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.HR]	= int.Parse(Child2["RarityWaitHR"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.SR]	= int.Parse(Child2["RarityWaitSR"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.SSR]	= int.Parse(Child2["RarityWaitSSR"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.LR]	= int.Parse(Child2["RarityWaitLR"].InnerText);
							mRarityWaitCount[(int)eRARITY_TYPE.UR]	= int.Parse(Child2["RarityWaitUR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.N] = int.Parse(Child2["RarityTpN"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.R] = int.Parse(Child2["RarityTpR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.HR] = int.Parse(Child2["RarityTpHR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.SR] = int.Parse(Child2["RarityTpSR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.SSR] = int.Parse(Child2["RarityTpSSR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.LR] = int.Parse(Child2["RarityTpLR"].InnerText);
							mRarityTpUp[(int)eRARITY_TYPE.UR] = int.Parse(Child2["RarityTpUR"].InnerText);
							mRecoveryCount		= int.Parse(Child2["RecoveryCount"].InnerText);
							// RecoveryRate is stored in XML as an integer percent; for example 25
							// becomes 0.25f.
							mRecoveryRate		= int.Parse(Child2["RecoveryRate"].InnerText) * 0.01f;
						}
					}
				}
			}
		}
	}

	public int GetStartSp()
	{
		return mStartSp;
	}
	
	public float GetUnitAttackRangeStartRate()
	{
		return mUnitAttackRangeStartRate;
	}

	public float GetUnitParamUpRate()
	{
		return mUnitParamUpRate;
	}

	public float GetUnitLifeRecoveryRate()
	{
		return mUnitLifeRecoveryRate;
	}

	public float GetStartBoostRate()
	{
		return mStartBoostRate;
	}

	public int GetStartBoostSp()
	{
		return mStartBoostSp;
	}

	public float GetAddBoostRate()
	{
		return mAddBoostRate;
	}

	public int GetAddBoostSp()
	{
		return mAddBoostSp;
	}

	public float GetBaseWaveTime()
	{
		return mBaseWaveTime;
	}

	public float GetMaxNextWaveTime()
	{
		return mMaxNextWaveTime;
	}

	public int GetRarityWaitCount(eRARITY_TYPE eType)
	{
		// An eType outside 0 to MAX-1, including MAX itself, throws IndexOutOfRangeException.
		return mRarityWaitCount[(int)eType];
	}

	public int GetRarityTpUp(eRARITY_TYPE eType)
	{
		return mRarityTpUp[(int)eType];
	}

	public int GetRecoveryCount()
	{
		return mRecoveryCount;
	}

	/// <summary>
	/// Returns mRecoveryRate, the fraction taken from the XML percent, not a rarity value.
	/// </summary>
	public float GetRarityRate()
	{
		return mRecoveryRate;
	}
}

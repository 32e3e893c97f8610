/*
 * Opens the duel opponent's status popup: Open loads the prefab and calls _Open, which adds a
 * transparent fence, stores the defence value, applies the duel atlas to every listed sprite,
 * fills opponent info, then appears.
 */
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class DuelStatusInfoWindow : BaseOpponentStatusWindow {

	private UIAtlas m_DuelAtlas;
	[SerializeField]
	private UISprite[] m_DuelSprite;

	public static void Open(BaseEnemyStatus _enemy,UIAtlas _duel,int _defence = 0)
	{
		PopupBase.load<DuelStatusInfoWindow>("Prefabs/MyPage/Duel/DuelStatusInfoWindow")._Open(_enemy,_duel,_defence);
	}

	private void _Open(BaseEnemyStatus _enemy,UIAtlas _duel,int _defence = 0)
	{
		m_Type = eType.Duel;
		
		PopupFence.create().setParent(transform).setAlpha(0.0f);
		
		m_Defence = _defence;

		// Only the first atlas passed is kept; later opens reuse it.
		if(m_DuelAtlas == null)
		{
			m_DuelAtlas = _duel;
		}

		SetAtlas();

		SetOpponentInfo(_enemy);	
		
		m_UnitWindowIdx = -1;
		m_UnitNameWindow.GetComponent<UIPanel>().depth = 3;
		appear();
		
		gameObject.SetActive(true);
	}

	void SetAtlas()
	{
		for(int i = 0; i < m_DuelSprite.Length; ++i)
		{
			m_DuelSprite[i].atlas = m_DuelAtlas;
		}
	}
}

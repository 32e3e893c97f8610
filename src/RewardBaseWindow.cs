/*
 * Builds and shows a popup that lists reward items with name and amount labels, two messages and
 * an OK button. _Open destroys icons left from an earlier call, makes one ItemIcon per entry under
 * the grid pivot, clones the base name and amount labels onto each icon, and lays the icons out.
 * It then sets the message text and assigns the OK action before appearing. Update polls Escape
 * every frame and runs that same OK action, so Escape does nothing until _Open has assigned it.
 * Awake keeps the window hidden until it is opened.
 */
using UnityEngine;

/**
 * オバケシュガークエスト個別報酬用ウィンドウ規定クラス
 */
///////////////////////////////////////////////////
//オバケシュガーラッシュレイド戦個別報酬ウィンドウ
///////////////////////////////////////////////////
public class RewardBaseWindow : PopupStackable
{
	/** OKボタン */
	[SerializeField] OnClickCallAction	m_OKButton			= null;
	/** メッセージ */
	[SerializeField] UILabel[]			m_Message			= null;
	/** 景品名 */
	[SerializeField] UILabel			m_ItemName			= null;
	/** 枠組用のUIウィジェット */
	[SerializeField] UIWidget			m_Frame				= null;
	/** アイテム表示ピボット */
    [SerializeField] UIGrid				m_ItemPivot			= null;
    [SerializeField] UILabel            m_BaseItemName      = null;
    [SerializeField] UILabel            m_BaseItemNum       = null;
    /** 実際に表示するアイテム群 */
	ItemIcon[]							m_ItemIcon			= null;

    /// <summary>
    /// Local offsets for the cloned labels: the DUEL values are used when type is 0, and the TOWER
    /// values for any other type.
    /// </summary>
    readonly Vector3                    DUEL_ITEM_NAME_POS  = new Vector3(  0f,  -68f, 0);
    readonly Vector3                    DUEL_ITEM_NUM_POS   = new Vector3( 42f,  -34f, 0);
    readonly Vector3                    TOWER_ITEM_NAME_POS = new Vector3(  3f,    -56f, 0);
    readonly Vector3                    TOWER_ITEM_NUM_POS  = new Vector3( 37f,    -34f, 0);

	/**
	 * データを生成する
	 * @param	datalist 生成するアイテムリスト
	 */
    protected void _Open(string message1, string message2, LitJson.CalreTo.PresentContainer[] datalist, System.Action complete = null, float fscale = 1f, float iscale = 0.9f, int type=0 )
	{
		//個別報酬取得ウィンドウ開始
		if (m_ItemIcon != null)
		{
			//生成したアイコンは一度廃棄する
			for(int i = 0; i < m_ItemIcon.Length; i++)
			{
				// Destroy only takes effect at the end of the frame, so the icon is detached first
				// to keep it out of the pivot's children when Reposition runs later in this call.
				m_ItemIcon[i].transform.parent = null;
				Destroy(m_ItemIcon[i].gameObject);
			}
		}
		//報酬群
		m_ItemIcon = new ItemIcon[datalist.Length];

		//報酬アイテムを生成して設定する
		for(int i = 0; i < datalist.Length; i++)
		{
			// The array was just allocated, so this check always passes and a new icon is fetched
			// for each entry.
			if(m_ItemIcon[i]==null){
				m_ItemIcon[i] = ItemIcon.GetInstance(m_ItemPivot.transform);
			}
			m_ItemIcon[i].gameObject.SetActive(true);
            m_ItemIcon[i].Set(datalist[i], iscale, fscale);
            if( type == 1 ){
                // アイコンの拡大率を調整する
                m_ItemIcon[i].transform.GetChild(0).GetChild(0).localScale = new Vector3( 1.125f, 1.125f, 1f );
            }
            // Labels are added only when the icon has no child named namelabel. They are found
            // again below by the names namelabel and numlabel, so those names must stay in step.
            if( m_ItemIcon[i].transform.FindChild("namelabel") == null ){
                GameObject item_name = Instantiate(m_BaseItemName.gameObject);
                item_name.transform.parent        = m_ItemIcon[i].transform;
                item_name.transform.localPosition = ( type == 0 ) ? DUEL_ITEM_NAME_POS : TOWER_ITEM_NAME_POS;
                item_name.transform.localScale    = Vector3.one;
                item_name.name = "namelabel";
                GameObject item_num = Instantiate(m_BaseItemNum.gameObject);
                item_num.transform.parent        = m_ItemIcon[i].transform;
                item_num.transform.localPosition = DUEL_ITEM_NUM_POS;
                item_num.transform.localPosition = ( type == 0 ) ? DUEL_ITEM_NUM_POS : TOWER_ITEM_NUM_POS;
                item_num.transform.localScale    = Vector3.one;
                item_num.name = "numlabel";
            }
            // 名前とか数量とか
            UILabel nameLabel = m_ItemIcon[i].transform.FindChild("namelabel").GetComponent<UILabel>();
            UILabel numLabel = m_ItemIcon[i].transform.FindChild("numlabel").GetComponent<UILabel>();
            nameLabel.text = datalist[i].name;
            // For example, an amount of 3 shows ×3. An amount of 1 or less hides this label just
            // below.
            numLabel.text = "×"+datalist[i].amount.ToString();
            nameLabel.gameObject.SetActive(true);
            numLabel.gameObject.SetActive(true);
            // 数が1なら表示しない
            if( datalist[i].amount <= 1 ){
                numLabel.gameObject.SetActive(false);
            }
		}

		//アイテム群を横位置に再設定する
		m_ItemPivot.Reposition();

		//メッセージ設定すぐする
		if (m_Message[0] != null)
		{
			// The frame grows by the change in the first message's height. For example, a message
			// going from 40 to 64 makes the frame 24 taller, and shorter text shrinks it.
			int before_height = m_Message[0].height;
			m_Message[0].text = message1;
            m_Frame.height += m_Message[0].height - before_height;
		}
		if (m_Message[1] != null)
		{
			// 短いのでスケーリングしない
			m_Message[1].text = message2;
		}

		// The action plays the tap sound, closes the window, then calls complete if one was given.
		// The Escape key runs this same delegate.
		m_OKButton.m_Action = delegate {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				close();
				if(complete != null){complete();}
		};

		appear(null);
		gameObject.SetActive(true);
	}

	//ESCボタン(戻るボタン)を押されたときの処理
	void EscapeKeyAction(){

		//Android端末とWindowsエディタ以外では実行しない
		if(Application.platform != RuntimePlatform.Android &&
		   Application.platform != RuntimePlatform.WindowsEditor)
		{return;}
		
		//ボタン入力ではない場面はボタン処理は行わない
		if(WaitIcon.IsMoving() == true)
		{return;}
		
		// GetKeyUp is true only on the frame the key is released, so one press fires the action
		// once.
		if(Input.GetKeyUp(KeyCode.Escape)== false)
		{return;}

		if(m_OKButton != null){
			if(m_OKButton.m_Action != null){
				m_OKButton.m_Action();
			}
		}
	}
	/**
	 * アクティブにしないように
	 */
	void Awake()
	{
		//最初は非表示にしておく
		gameObject.SetActive(false);
	}

	/**
	 * 毎フレーム呼び出し
	 */
	void Update()
    {
		EscapeKeyAction();
	}
	/*
	 * close.
	 */
	public override void close()
	{
		// Adds nothing of its own and only defers to the base close.
		base.close();
	}
}

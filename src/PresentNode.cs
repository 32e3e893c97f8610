/*
 * Shows one present entry in a list. GetInstance instantiates the prefab from Resources and
 * optionally parents it. Awake collects the child labels and sprites into dictionaries keyed by
 * name. Set fills the title, message, elapsed time and limit labels from a PresentContainer,
 * passes the data on to the item frame and wires the get button to the given callback. Set reads
 * m_Labels, so it must run after Awake, and a missing label name throws KeyNotFoundException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.Specialized; // データ受渡用
using LitJson.CalreTo;

public class PresentNode : MonoBehaviour {
    [SerializeField]
    PresentItemFrameBase_v2 MyPresentItem;
    [SerializeField]
    OnClickCallAction m_GetButton;

    ItemIcon m_ItemIcon;
    Dictionary<string, UISprite> m_Sprites;
    Dictionary<string, UILabel> m_Labels;


    public static PresentNode GetInstance(Transform parent = null)
    {
        var prefab = Resources.Load<PresentNode>("Prefabs/MyPage/Home/PresentNode");
        var obj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (parent != null)
        {
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            obj.transform.SetParent(parent, false);
        }
        return obj;
    }

	public void Set(PresentContainer param, System.Action click)
	{   
        m_Labels["ItemTitle"].text = param.name;
        m_Labels["Subject"].text = param.message_text;

		// Multiplying by 1000L makes the product a long, so large time_ago values do not overflow
		// int; 90 becomes 90000.
		long Elapsed = param.time_ago*1000L;
        m_Labels["TimeStamp"].text = SummonUtil.GetLastTime(Elapsed);

        //期限の無いプレゼント対応
        if (param.contents_type==2)
        {
            m_Labels["LimitValue"].effectColor = new Color32(103, 82, 55, 0xFF);
            m_Labels["LimitValue"].color = Color.white;
            m_Labels["LimitValue"].text = "なし";

        }
        else
        {
            // Any other contents_type shows a countdown built from limit_time.
            SetLimitLabel(param.limit_time);
        }

        // 表示データの整合
        MyPresentItem.Set(param);

		// アイテムリスト更新用
		m_GetButton.m_Action = click;
	}



	void SetLimitLabel(long second)
	{
	    // The seconds are cast to int before building the span. Only the two largest non-zero
	    // units are shown: 90061 seconds gives 1 day 1 hour 1 minute, shown as days and hours, and
	    // 59 seconds shows 0 minutes.
	    TimeSpan ts = new TimeSpan(0,0,(int)second);
	    string str = "受取期限：あと";
	    if(0<ts.Days){
		    str += ts.Days.ToString()+"日";
		    str += ts.Hours.ToString()+"時間";
	    }
	    else if(0<ts.Hours){
		    str += ts.Hours.ToString()+"時間";
		    str += ts.Minutes.ToString()+"分";
	    }
	    else{
		    str += ts.Minutes.ToString()+"分";
	    }
	    m_Labels["LimitValue"].text = str;
	    // Under one day left, the label switches to red text with a yellow outline; otherwise it
	    // uses white text with a brown outline.
	    if(ts.Days==0){
		    m_Labels["LimitValue"].effectColor = new Color32(255, 240, 0, 0xFF);
		    m_Labels["LimitValue"].color = new Color32(255, 0, 0, 0xFF);
	    }
	    else{
		    m_Labels["LimitValue"].effectColor = new Color32(103, 82, 55, 0xFF);
		    m_Labels["LimitValue"].color = Color.white;
	    }
	}
	
	void Awake () {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, true);
    }
}

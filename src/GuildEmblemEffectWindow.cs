/*
 * Shows a popup that describes a clan emblem's effects. Open loads the prefab and starts a
 * coroutine, which fetches a layout XML from the server and parses its message templates. The
 * coroutine waits on is_load_xml, then fills the effect label and shows the window. The server
 * callback sets that flag both after parsing and on a nonzero result code, which skips parsing.
 * The close button closes the window, and so does the Escape key on Android or in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using UnityEngine;

using CalreTo.LordeNo;
using LitJson.CalreTo;

public class GuildEmblemEffectWindow : PopupStackable
{
  private Dictionary<string, UILabel> m_Labels;
  private Dictionary<string, OnClickCallAction> m_Clicks;
  private bool is_load_xml = false;

  /// <summary>
  /// Each EmblemData entry gives one template pair. m_NormalMessage takes the effect value as {0};
  /// m_LimitMessage also takes the limit as {1}.
  /// </summary>
  private class EffectMessage
  {
    public int m_EffectType;
    public string m_NormalMessage;
    public string m_LimitMessage;
  }
  private EffectMessage[] m_EffectMessages = null;

  public static void Open(EmblemEffectContainer effect)
  {
    var own = PopupBase.load<GuildEmblemEffectWindow>("Prefabs/MyPage/Emblem/GuildEmblemEffectWindow");
    own._Open(effect);
  }

  private void _Open(EmblemEffectContainer effect)
  {
    // A null effect leaves the window inactive, because Awake hides it and only LoadXml shows it.
    if(effect == null) return;
    WaitIcon.Go(0.8f);
    this.is_load_xml = false;
    GlobalCoroutine.GoCoroutine(LoadXml(effect));
  }

  private void Awake(){
    m_Labels = MyPageUtility.ListupComponent<UILabel>( gameObject );
    m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>( gameObject );
    m_Clicks["CloseButton"].m_Action = () => {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      this.close();
    };
    // Stays hidden until the XML has loaded.
    gameObject.SetActive(false);
  }
  
  private void EscapeKeyAction()
  {
    // Escape is handled only on Android and in the desktop editors.
    if (Application.platform != RuntimePlatform.Android
      && Application.platform != RuntimePlatform.WindowsEditor
      && Application.platform != RuntimePlatform.OSXEditor)
    {
      return;
    }
    if (WaitIcon.IsMoving())
    {
      return;
    }
    if (Input.GetKeyUp(KeyCode.Escape))
    {
      if (m_Clicks.ContainsKey("CloseButton") && m_Clicks["CloseButton"].m_Action != null)
      {
        m_Clicks["CloseButton"].m_Action();
      }
    }
  }
  
  private void Update()
  {
    EscapeKeyAction();
  }

  public override void close()
  {
    base.close();
  }

  private IEnumerator LoadXml(EmblemEffectContainer effect)
  {
    // Declared before it is assigned so that the lambda can refer to itself and pass itself to
    // PopupError.GetHandler.
    Action get_xml = null;
    get_xml = () => {
      WaitIcon.Go(0.8f);
      dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
        "GuildEmblemEffectWindow.xml", 
        (GetLayoutXmlRes) => {
          if(GetLayoutXmlRes.Rescode == 0)
          {
            DecompressSwitching(GetLayoutXmlRes.XmlData);
          }
          else
          {
            this.is_load_xml = true;
          }
        }, 
      PopupError.GetHandler(get_xml), 
      () => {
      }, 
      WaitIcon.Progress));
    };
    get_xml();

    while (!this.is_load_xml) 
      yield return null;

    WaitIcon.Stop();
    gameObject.SetActive(true);

    m_Labels["EffectText"].text = string.Empty;

    var param = effect.emblem_effect_all_type;
    var limit = effect.emblem_effect_limited_type;
    if (this.m_EffectMessages != null)
    {
      // Messages with a non-negative type match the effect arrays by position, and the -1 entry is
      // the fallback. Example: values {5,0} with limits {3,0} format only the first message, using
      // its limit template with 5 and 3.
      var messages = System.Array.FindAll(this.m_EffectMessages, x => x.m_EffectType >= 0);
      for (int i = 0; i < messages.Length; i++)
      {
        if(param[i] > 0)
        {
          if(limit[i] > 0)
          {
            string msg = string.Format(messages[i].m_LimitMessage, param[i], limit[i]);
            msg = msg.Replace("=br=", "\n");
            m_Labels["EffectText"].text += msg;
          }
          else
          {
            string msg = string.Format(messages[i].m_NormalMessage, param[i]);
            msg = msg.Replace("=br=", "\n");
            m_Labels["EffectText"].text += msg;
          }
        }
      }
      // No effect produced text, so the type -1 fallback message is shown.
      if(string.IsNullOrEmpty(m_Labels["EffectText"].text))
      {
        var default_message = System.Array.Find(this.m_EffectMessages, x => x.m_EffectType == -1);
        m_Labels["EffectText"].text = default_message.m_NormalMessage;
      }
    }
    this.appear();
  }

  private void DecompressSwitching(string xml_text)
  {
    XmlDocument xml_document = new XmlDocument();
    // A null resolver stops the parser from fetching external entities or DTDs.
    xml_document.XmlResolver = null;
    xml_document.LoadXml(xml_text);
    XmlElement root = xml_document.DocumentElement;

    // Only version 0.1 is parsed. Other versions leave the templates as they were but still
    // release the waiting coroutine.
    switch((root)["Version"].InnerText) {
      case "0.1":
        this.DecompressXmlVer(xml_text);
        break;
      default:
        break;
    }

    this.is_load_xml = true;
  } 

  private void DecompressXmlVer(string xml_text)
  {
    Debug.Log("xml Load start");
      
    XmlDocument xml_document = new XmlDocument();
    xml_document.XmlResolver = null;
    xml_document.LoadXml(xml_text);

    List<EffectMessage> list = new List<EffectMessage>();

    XmlElement root = xml_document.DocumentElement;
    XmlNodeList nodeList = root.GetElementsByTagName("EmblemData");
    for(int i = 0; i < nodeList.Count; i++)
    {
      XmlNode EmblemNode = nodeList[i];
      XmlNode typeNode = EmblemNode.Attributes["type"];
      // An entry is skipped if it lacks the type attribute, or a Normal or Limit child carrying a
      // str attribute. The rest of the load goes on.
      if(typeNode == null) continue;

      XmlNode Normal = EmblemNode.SelectSingleNode("Normal");
      if(Normal == null) continue;
      XmlNode NormalStrNode = Normal.Attributes["str"];
      if(NormalStrNode == null) continue;

      XmlNode Limit = EmblemNode.SelectSingleNode("Limit");
      if(Limit == null) continue;
      XmlNode LimitStrNode = Limit.Attributes["str"];
      if(LimitStrNode == null) continue;

      EffectMessage message = new EffectMessage();
      message.m_EffectType = int.Parse(typeNode.Value);
      message.m_NormalMessage = NormalStrNode.Value;
      message.m_LimitMessage = LimitStrNode.Value;
      list.Add(message);
    }
    this.m_EffectMessages = list.ToArray();
  }  
}

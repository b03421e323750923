/*
 * A notice-list row: the Title and Date setters write straight to their two Inspector-assigned
 * labels, and a touch hands the stored Informations entry to CallBack when one is set.
 */
using UnityEngine;
using Network;

public class PartsRootNoticeItem : MonoBehaviour {

    [SerializeField]
    private UILabel m_TitleText;

    [SerializeField]
    private UILabel m_DateText;

    public Network.Api.DataModel.Informations info
    {
        get;
        set;
    }

    public string Title
    {
        set
        {
            this.m_TitleText.text = value;
        }
    }

    public string Date
    {
        set
        {
            m_DateText.text = value;
        }
    }

    public System.Action<Network.Api.DataModel.Informations> CallBack
    {
        get;
        set;
    }

    public void OnTouchItem()
    {
        if (this.CallBack != null)
        {
            this.CallBack(this.info);
        }
    }

}

/*
 * A help-list row: the Title setter writes straight to the Inspector-assigned label, and a touch
 * hands the stored Helps entry to CallBack when one is set.
 */
using UnityEngine;
using Network;

public class PartsRootHelpItem : MonoBehaviour {

    [SerializeField]
    private UILabel m_TitleText;

    public Network.Api.DataModel.Helps help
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

    public System.Action<Network.Api.DataModel.Helps> CallBack
    {
        get;
        set;
    }

    public void OnTouchItem()
    {
        if (this.CallBack != null)
        {
            this.CallBack(this.help);
        }
    }
}

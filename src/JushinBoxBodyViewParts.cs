/*
 * Updates one part of the box body whenever the body broadcasts MSG_SetupInfo. partsId picks what
 * the part does, and partsRoot supplies the current mode and the message texts.
 */
using UnityEngine;

public class JushinBoxBodyViewParts : MonoBehaviour
{
    #region enum
    public enum eParts
    {
        /// <summary>
        /// The switch has no case for None, so a part set to None ignores the broadcast.
        /// </summary>
        None,
        TabGroup,
        PresentMessage,
        FriendMessage,
    }
    public enum eView
    {
        None,
        Present,
        Friend,
    }
    #endregion

    #region Inspector members
    [SerializeField]
    JushinBoxBodyView		partsRoot;
    [SerializeField]
    eParts					partsId;

    [SerializeField]
    eView					viewId;
    #endregion

    #region Private members
    #endregion

    #region Public methods
    public void MSG_SetupInfo()
    {
        // Without a root, the broadcast is ignored and nothing changes.
        if (this.partsRoot == null)
        {
            return;
        }

        switch (this.partsId)
        {
            case eParts.TabGroup:
                {
			        // Children are shown only when this tab group's view matches the root's mode.
			        // A viewId of None never matches, so its children are always hidden.
			        bool isView = ((this.viewId == eView.Present && this.partsRoot.Mode == JushinBoxBodyView.eMode.Present) || (this.viewId == eView.Friend && this.partsRoot.Mode == JushinBoxBodyView.eMode.Friend));
			        for (int i = 0; i < this.gameObject.transform.childCount; i++)
                    {
				        this.gameObject.transform.GetChild(i).gameObject.SetActive(isView);
                    }
                }
                break;
		    case eParts.PresentMessage:
                {
                    // Message parts need a UILabel on the same object; without one the text stays
                    // unchanged.
                    UILabel cmpMesType = this.GetComponent<UILabel>();
                    if (cmpMesType != null)
                    {
                        cmpMesType.text = this.partsRoot.PresentMessage;
                    }
                }
		        break;
		    case eParts.FriendMessage:
                {
                    UILabel cmpMesType = this.GetComponent<UILabel>();
                    if (cmpMesType != null)
                    {
                        cmpMesType.text = this.partsRoot.FriendMessage;
                    }
                }
		        break;
        }
    }
    #endregion

    #region MonoBehaviour
    void Start()
    {
    }
    #endregion
}

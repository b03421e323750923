/*
 * Writes the luck value held by the UserData singleton into a label whenever Setup is called; the
 * frame sprite is only exposed through a read-only property.
 */
using UnityEngine;

namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;
    using Buff;

    public class LuckInfo : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_Luck;

        [SerializeField]
        private UISprite m_BaseFrame;

        public void Setup( MainCharacter nyankoData)
        {
            LuckText = UserData.Instance.Luck.ToString();
        }

        private string LuckText
        {
            get { return m_Luck.text; }
            set { m_Luck.text = value; }
        }

        private UISprite BaseFrame
        {
            get { return m_BaseFrame; }
        }
    }
}

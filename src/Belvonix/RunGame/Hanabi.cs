/*
 * Keeps a UI sprite's name in step with a serialized color choice. Setting Color stores the value
 * and swaps the sprite at once. OnEnable applies the stored value again, so a color chosen in the
 * Inspector, or set while the object was inactive, shows up when the object becomes active.
 */
using System;
using UnityEngine;

namespace Belvonix.RunGame
{
    /// <summary>
    /// 花火クラス。
    /// </summary>
    public class Hanabi :MonoBehaviour
    {
        /// <summary>
        /// Hanabi色列挙型
        /// これは色の名前を意味しないので、思ったとおりの色でない場合もあります。
        /// </summary>
        public enum ColorType
        {
            Blue,
            Red,
            Yellow
        }
        /// <summary>花火色</summary>
        [SerializeField]
        ColorType m_ColorType;
        [SerializeField]
        UISprite m_HanabiSprite;

        // UISprite
        UISprite HanabiSprite
        {
            get { return m_HanabiSprite; }
        }

        /// <summary>
        /// 色
        /// </summary>
        public ColorType Color {
            get { return m_ColorType; }
            set {
                m_ColorType = value;
                ChangeSprite(value);
            }
        }

        void ChangeSprite(ColorType colorType)
        {
            HanabiSprite.spriteName = GetSpriteName(colorType);
        }

        /// <summary>
        /// Builds the sprite name by adding a suffix to a shared prefix, so Red gives
        /// "ef_hanabi_red". Any value outside the three members, such as an integer cast to
        /// ColorType, throws NotImplementedException.
        /// </summary>
        string GetSpriteName(ColorType colorType)
        {
            var path = "ef_hanabi_";
            if(colorType == ColorType.Blue) {
                return path + "blue";
            } else if(colorType == ColorType.Red) {
                return path + "red";
            } else if(colorType == ColorType.Yellow) {
                return path + "yellow";
            } else {
                throw new NotImplementedException();
            }
        }

        void OnEnable()
        {
            ChangeSprite(Color);
        }
    }
}

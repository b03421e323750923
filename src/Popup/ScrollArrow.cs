/*
 * Shows or hides a scroll arrow sprite as the scrollbar value changes. An Upper arrow hides once
 * the value rises above the threshold, and an Under arrow hides once it drops below. With a
 * threshold of 0.9 on an Upper arrow, 0.95 hides the arrow and 0.9 shows it.
 */
using UnityEngine;
using Belvonix;


namespace Popup
{
    public class ScrollArrow : MonoBehaviour
    {
        [SerializeField] private Threshold m_Threshold;
        [SerializeField] private UISprite m_Sprite;
        [SerializeField, Range(0, 1.0f)] private float m_ThresholdValue;

        public enum Threshold { Upper, Under }

        Threshold ThresholdType { get { return m_Threshold; } }
        UISprite Sprite { get { return m_Sprite; } }
        float ThresholdValue { get { return m_ThresholdValue; } }

        public void OnScrollbarValueChanged(float value)
        {
            switch (ThresholdType)
            {
                case Threshold.Upper:
                    // A value exactly equal to the threshold keeps the sprite shown, in both
                    // modes.
                    if (value > ThresholdValue)
                        Sprite.enabled = false;
                    else
                        Sprite.enabled = true;
                    break;
                case Threshold.Under:
                    if (value < ThresholdValue)
                        Sprite.enabled = false;
                    else
                        Sprite.enabled = true;
                    break;
            }
        }
    }
}

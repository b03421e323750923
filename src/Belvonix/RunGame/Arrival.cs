/*
 * Runs the goal-arrival sequence: StartAnimation plays the remaining-meter fade and the ARRIVAL
 * text move, shows the castle, and lights the fireworks one after another. NumPlaying counts the
 * two started tweens and each tween's finish callback lowers it, so IsAnimationEnd turns true once
 * both tweens have ended. The castle and the fireworks are not counted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Belvonix.RunGame
{
    /// <summary>
    /// ゴール到着演出のクラス
    /// </summary>
    public class Arrival : MonoBehaviour
    {
        [SerializeField]
        TweenPosition m_ArrivalTweenPos;
        [SerializeField]
        TweenAlpha m_RemainMeterTweenAlpha;
        [SerializeField]
        List<Hanabi> m_HanabiList;
        [SerializeField]
        GameObject m_CastleUp;

        //再生アニメーションのカウンター
        int NumPlaying
        {
            get;
            set;
        }

        TweenAlpha RemainMeterTweenAlpha
        {
            get { return m_RemainMeterTweenAlpha; }
        }

        TweenPosition ArrivalTweenPosition
        {
            get { return m_ArrivalTweenPos; }
        }

        List<Hanabi> HanabiList
        {
            get { return m_HanabiList; }
        }

        GameObject CastlePop
        {
            get { return m_CastleUp; }
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        public void StartAnimation(bool isSpecialGoal = false)
        {
            // The counter is reset before the tweens start, because each PlayAnimation call adds
            // one and each finished tween takes one away.
            NumPlaying = 0;

            //距離計アニメーション開始
            PlayAnimation(RemainMeterTweenAlpha);

            //ARRIVAL文字アニメーション開始
            PlayAnimation(ArrivalTweenPosition);

            //城を隆起させる
            CastlePop.SetActive(true);

            //花火アニメーション開始
            StartCoroutine(FireHanabi(isSpecialGoal));
        }

        /// <summary>
        /// アニメーションが終わったか
        /// </summary>
        public bool IsAnimationEnd
        {
            get
            {
                // Only the two tweens are counted, so this can be true while fireworks are still
                // being lit.
                return NumPlaying == 0 ? true : false;
            }
        }

        //花火アニメーションを点火
        IEnumerator FireHanabi(bool isSpecialGoal)
        {
            if (isSpecialGoal == false)
            {
                // For a normal goal the loop stops at Count - 1, so the last firework in the list
                // is lit only for a special goal. With 4 entries, indices 0 to 2 light up at 0.25
                // s steps. An empty list lights nothing.
                for (int i = 0; i < HanabiList.Count - 1; i++)
                {
                    var hanabi = HanabiList[i];
                    hanabi.gameObject.SetActive(true);

                    //次の花火
                    yield return new WaitForSeconds(0.25f);
                }
            }
            else
            {
                foreach (var hanabi in HanabiList)
                {
                    hanabi.gameObject.SetActive(true);

                    //次の花火
                    yield return new WaitForSeconds(0.25f);
                }
            }
        }

        //アニメーション再生
        void PlayAnimation(UITweener tweener)
        {
            tweener.enabled = true;
            // The finished callback is what lowers NumPlaying; without it IsAnimationEnd would
            // never become true.
            tweener.AddOnFinished(OnTweenFinished);
            NumPlaying++;
        }

        /// <summary>
        /// アニメーションが終わったらカウントを減らす
        /// </summary>
        void OnTweenFinished()
        {
            NumPlaying--;
        }
    }
}

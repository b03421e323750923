/*
 * Shows one support character. Setup stores the parameter and starts a coroutine that initializes
 * the icon loader and name loader with the character's id and lights the rarity stars. IsSetupEnd
 * goes false in Setup and true once that work is done. Since Unity runs a coroutine synchronously
 * up to its first yield, the flag is already true when Setup returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OrganizeTop
{
    /// <summary>
    /// とり表示コンポーネント.
    /// </summary>
    public class ToriInfo : MonoBehaviour
    {
        /// <summary>
        /// The number of star sprites SetRarityStar walks through, so m_Stars needs at least this
        /// many entries.
        /// </summary>
        private const int EVOLVE_MAX = 6;

        [SerializeField] private Icon.Icon m_IconLoader = null;
        [SerializeField] private UISprite m_Thumb = null;
        [SerializeField] private Icon.Icon m_NameLoader = null;
        [SerializeField] private UISprite m_ToriName = null;
        [SerializeField] private UIButton m_InfoButton = null;
        [SerializeField] private List<UISprite> m_Stars;

        /// <summary>
        /// セットアップ開始.
        /// </summary>
        /// <param name="param"></param>
        public void Setup(ToriInfoParam param)
        {
            Param = param;
            // Reset before the coroutine starts, so a caller polling the flag never sees the
            // previous setup's true value.
            this.IsSetupEnd = false;
            // StartCoroutine requires this component's GameObject to be active.
            StartCoroutine(SetupRoutine());
        }

        public bool IsSetupEnd { get; private set; }

        void Start()
        {

        }

        /// <summary>
        /// セットアップ開始.
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetupRoutine()
        {
            //Icon
            IconLoader.Initialize(Icon.Category.Pet, Param.ToriData.support_character_id, Icon.Size.S, 30);
            //Name
            NameLoader.Initialize(Icon.Category.Pet, Param.ToriData.support_character_id, Icon.Size.Label, 30);
            //レアリティ
            this.SetRarityStar(Param.ToriData.BaseData.rarity, Param.ToriData.BaseData.rarity);

            //終了
            this.IsSetupEnd = true;
            // The flag is set before the only yield, so all of the work happens in the coroutine's
            // first step.
            yield return null;
        }

        #region props.

        /// <summary>
        /// パラメーター.
        /// </summary>
        private ToriInfoParam Param { get; set; }

        /// <summary>
        /// 右上ニャンコローダー.
        /// </summary>
        private Icon.Icon IconLoader { get { return m_IconLoader; } }

        /// <summary>
        /// メインサムネ.
        /// </summary>
        private UISprite Thumb { get { return m_Thumb; } }

        /// <summary>
        /// 名前ローダー.
        /// </summary>
        private Icon.Icon NameLoader { get { return m_NameLoader; } }
        /// <summary>
        /// 名前.
        /// </summary>
        private UISprite ToriName { get { return m_ToriName; } }

        /// <summary>
        /// 詳細情報.
        /// </summary>
        private UIButton InfoButton { get { return m_InfoButton; } }

        /// <summary>
        /// レアリティ.
        /// </summary>
        private List<UISprite> Stars { get { return m_Stars; } }

        #endregion props.

        /// <summary>
        /// レアリティ.
        /// </summary>
        /// <param name="curLv"></param>
        /// <param name="maxLv"></param>
        private void SetRarityStar(int curLv, int maxLv)
        {
            // For curLv 3 and maxLv 5, stars 0–2 are filled, stars 3–4 are shown empty, and star 5
            // is hidden. SetupRoutine passes the same rarity for both arguments, so rarity 3 gives
            // three filled stars and three hidden ones.
            for (int i = 0; i < EVOLVE_MAX; i++)
            {
                UISprite star = this.Stars[i];
                star.enabled = true;
                if (i < curLv)
                {
                    UIUtil.SetToriRarityStar(ref star, true);
                }
                else if (i < maxLv)
                {
                    UIUtil.SetToriRarityStar(ref star, false);
                }
                else
                {
                    star.enabled = false;
                }
            }
        }
    }

}

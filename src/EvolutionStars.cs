/*
 * Plays a staggered sequence of looping star animations. While enabled, Update advances a timer
 * and activates each star once its start time has passed; disabling hides them all. SetEnable acts
 * only when the state changes, and on turning on it resets the timer and spaces the start times
 * 0.15 seconds apart by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionStars : MonoBehaviour
{
    private float m_elapsedTime = 0.0f;
    private bool m_isEnable = false;

    [SerializeField]
    private List<Animation> m_starList = new List<Animation>();
    private List<float> m_startTimeList = new List<float>();


    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].gameObject.SetActive(false);
            m_starList[i].wrapMode = WrapMode.Loop;
            // One start time per star, so the two lists share indices.
            m_startTimeList.Add(0.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //エフェクト開始時刻処理
        if (m_isEnable)
        {
            m_elapsedTime += Time.deltaTime;

            for (int i = 0; i < m_starList.Count; i++)
            {
                // Example: 0.35 seconds after enabling, stars 0, 1 and 2 (start times 0, 0.15 and
                // 0.3) are active, while star 3 at 0.45 is still hidden.
                if (m_starList[i].gameObject.activeSelf == false && m_startTimeList[i] <= m_elapsedTime)
                {
                    m_starList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetEnable( bool enable )
    {
        // エフェクトがオンになった時の初期化処理
        if (m_isEnable != enable)
        {
            //エフェクトON
            if (enable)
            {
                m_elapsedTime = 0.0f;

                for (int i = 0; i < m_startTimeList.Count; i++)
                {
                    //エフェクトの発生間隔
                    m_startTimeList[i] = (i * 0.15f);
                }
            }
            else 
            {
                // Turning off only hides the stars; the timer and start times are reset the next
                // time the effect is turned on.
                for (int i = 0; i < m_starList.Count; i++)
                {
                    m_starList[i].gameObject.SetActive(false);
                }
            }
        
            m_isEnable = enable;

        }




    }
}

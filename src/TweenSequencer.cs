/*
 * Plays a list of UITweener components one after another and reports when the last has finished.
 * Start records each tweener's duration, because PlaySingle multiplies it by SpeedRate on every
 * run. Play stops any running sequence, restores those durations, resets and disables every
 * tweener, and starts PlayAll. PlayAll waits for each tweener's finished callback before starting
 * the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenSequencer : MonoBehaviour
{
    #region Members

    [SerializeField]
    private List<UITweener> m_Tweeners;
    [SerializeField]
    private MonoBehaviour m_Target;
    [SerializeField]
    private bool m_IsPlayOnStart = true;
    [SerializeField]
    private float m_SpeedRate = 1.0f;

    #endregion

    #region Properties
    private List<UITweener> Tweeners { get { return m_Tweeners; } }
    private bool IsPlayOnStart { get { return m_IsPlayOnStart; } }
    private MonoBehaviour Target { get { return m_Target; } }
    /// <summary>
    /// The serialized rate becomes a duration factor: a rate of 2 gives 0.5, halving each duration.
    /// </summary>
    private float SpeedRate { get { return 1f / m_SpeedRate; } }
    private List<float> Durations { get; set; }

    /// <summary>
    /// アニメーションの再生が完了したならtrue、それ以外はfalseだよ～
    /// </summary>
    public bool IsPlayEnd { get; private set; }
    #endregion



    #region Methods

    public void Play()
    {
        StopAllCoroutines();
        IsPlayEnd = false;

        for (int i = 0; i < Tweeners.Count; i++)
        {
            // Restoring the recorded durations keeps the SpeedRate scaling from compounding over
            // repeated plays.
            Tweeners[i].duration = Durations[i];
            Tweeners[i].enabled = false;
            Tweeners[i].ResetToBeginning();
        }

        StartCoroutine(PlayAll(Tweeners));
    }

    #endregion

    #region Implements

    void Start()
    {
        Durations = new List<float>();
        foreach(var tweener in Tweeners)
        {
            Durations.Add(tweener.duration);
        }

        if (IsPlayOnStart) { Play(); }
    }

    void OnGUI()
    {
        if (GUILayout.Button("Play")) { Play(); }
    }

    #endregion

    #region Coroutine

    private IEnumerator PlayAll(IEnumerable<UITweener> playlist)
    {
        foreach (var play in playlist)
        {
            yield return StartCoroutine(PlaySingle(play));
        }

        IsPlayEnd = true;
    }

    private IEnumerator PlaySingle(UITweener item)
    {
        bool isPlayEnd = false;
        EventDelegate.Callback onFinished = () => { isPlayEnd = true; };
        EventDelegate eventDelegate = new EventDelegate(onFinished);

        item.AddOnFinished(eventDelegate);
        // When a Target is set, the tweener's object is moved under it before playing.
        if (Target != null) { item.transform.parent = Target.transform; }
        item.enabled = true;
        item.PlayForward();
        // The duration is scaled after PlayForward has already started the tween.
        item.duration *= SpeedRate;

        // Waits frame by frame until the finished callback sets the local flag, then removes the
        // callback so later plays don't trigger it.
        while (!isPlayEnd) { yield return null; }

        item.RemoveOnFinished(eventDelegate);
    }
    #endregion
}

/*
 * Plays this object's legacy Animation with a sound effect and sets IsAnimationEnd once a
 * per-frame coroutine sees that the animation is no longer playing.
 */
using UnityEngine;
using System.Collections;

public class LevelUpDirect : MonoBehaviour
{

    /// <summary>
    /// 再生開始
    /// </summary>
    public void StartAnimation()
    {
        IsAnimationEnd = false;

        StartCoroutine( AnimationRoutine() );

        SoundManager.Instance.Play( 304, SoundManager.Port.Effect );
    }

    /// <summary>
    /// 再生終了したかどうか
    /// </summary>
    public bool IsAnimationEnd { get; private set; }


    private IEnumerator AnimationRoutine()
    {
        GetComponent<Animation>().Play();
        while( GetComponent<Animation>().isPlaying ) yield return null;

        IsAnimationEnd = true;
    }
}

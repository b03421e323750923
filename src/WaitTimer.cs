/*
 * Coroutine-based timer: Wait clears IsWaitEnd and sets it again after the given seconds, using
 * the passed MonoBehaviour to run the coroutine, so polling IsWaitEnd shows when the time is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitTimer
{
    public bool IsWaitEnd { get; private set; }

    private MonoBehaviour CoroutineExecuter { get; set; }

    public WaitTimer(MonoBehaviour coroutineExecuter)
    {
        CoroutineExecuter = coroutineExecuter;
    }

    public void Wait(float sec)
    {
        IsWaitEnd = false;
        CoroutineExecuter.StartCoroutine(WaitRoutine(sec));
    }

    IEnumerator WaitRoutine(float sec)
    {
        yield return new WaitForSeconds(sec);
        IsWaitEnd = true;
    }
}

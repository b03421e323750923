/*
 * Plays a queued sequence of 2D scale tweens on one GameObject, using a borrowed MonoBehaviour to
 * run its coroutines. AddTween appends a command and returns this object, so calls can be chained.
 * Play then runs the commands in order, each waiting for its own time before the next starts, and
 * sets IsPlayEnd after the last one. With an empty list, IsPlayEnd is already true when Play
 * returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScaleUpdater
{
	class Cmd
	{
		public float x {get;private set;}
		public float y{get;private set;}
		public float time {get;private set;}
		
		public Cmd(float x,float y,float time)
		{
			this.x=x;
			this.y=y;
			this.time=time;
		}
	}
	
	
	
    public bool IsPlayEnd { get; private set; }
    private List<Cmd> CommandList { get; set; }
    private GameObject Target { get; set; }
    private MonoBehaviour Executer { get; set; }

    public ScaleUpdater(MonoBehaviour executer)
    {
        CommandList = new List<Cmd>();
        this.Executer = executer;
    }

    /// <summary>シーケンスに再生する拡縮を追加する</summary>
    public ScaleUpdater AddTween(float x, float y, float time)
    {
        CommandList.Add(new Cmd(x, y, time));
        return this;
    }

    /// <summary>シーケンスを再生する</summary>
    public void Play(GameObject target)
    {
        Target = target;
        IsPlayEnd = false;
        Executer.StartCoroutine(ScalingRoutine());
    }


    IEnumerator ScalingRoutine()
    {
        foreach (Cmd cmd in CommandList)
        {
            yield return Executer.StartCoroutine(ExecuteCommand(cmd));
        }

        IsPlayEnd = true;
    }

    private IEnumerator ExecuteCommand(Cmd command)
    {
        // Z is held at 1. iTween animates the scale while this coroutine waits the same time, so
        // the next command starts only after this one ends.
        iTween.ScaleTo(Target, new Vector3(command.x, command.y, 1f), command.time);
        yield return new WaitForSeconds(command.time);
    }
}

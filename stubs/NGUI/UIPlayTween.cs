// Stand-in for NGUI (Tasharen Entertainment): UIPlayTween, which plays the tweens of its target when the object is clicked.
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	// Null means "this object", as in NGUI; not serialized, so the engine does not fill it with a placeholder.
	[System.NonSerialized] public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

	UITweener[] mTweens;
	int mActive = 0;

	void OnClick()
	{
		if (enabled) Play(true);
	}

	void Update()
	{
		// A tween meant to disable its target that ended without telling us (stopped by hand) is handled here.
		if (disableWhenFinished != DisableCondition.DoNotDisable && mTweens != null)
		{
			bool isFinished = true;
			bool properDirection = true;
			for (int i = 0; i < mTweens.Length; i++)
			{
				UITweener tw = mTweens[i];
				if (tw == null || tw.tweenGroup != tweenGroup) continue;
				if (tw.enabled)
				{
					isFinished = false;
					break;
				}
				if ((int)tw.direction != (int)disableWhenFinished)
				{
					properDirection = false;
					break;
				}
			}
			if (isFinished)
			{
				if (properDirection) NGUITools.SetActive(Target, false);
				mTweens = null;
			}
		}
	}

	GameObject Target
	{
		get { return tweenTarget != null ? tweenTarget : gameObject; }
	}

	/// <summary>Plays the target's tweens of this group forward, in reverse, or (Toggle) back from where they are.</summary>
	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = Target;

		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}

		mTweens = go.GetComponents<UITweener>();
		if (mTweens.Length == 0)
		{
			if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(go, false);
			return;
		}

		if (playDirection == Direction.Reverse) forward = !forward;

		for (int i = 0; i < mTweens.Length; i++)
		{
			UITweener tw = mTweens[i];
			if (tw == null || tw.tweenGroup != tweenGroup) continue;
			++mActive;

			if (playDirection == Direction.Toggle)
			{
				EventDelegate.Add(tw.onFinished, OnFinished, true);
				tw.Toggle();
			}
			else
			{
				if (resetOnPlay || (resetIfDisabled && !tw.enabled))
				{
					tw.Play(forward);
					tw.ResetToBeginning();
				}
				EventDelegate.Add(tw.onFinished, OnFinished, true);
				tw.Play(forward);
			}
		}
	}

	void OnFinished()
	{
		if (--mActive != 0) return;
		UITweener tw = UITweener.current;
		if (disableWhenFinished != DisableCondition.DoNotDisable && tw != null && (int)tw.direction == (int)disableWhenFinished)
			NGUITools.SetActive(Target, false);
		mTweens = null;
	}
}

/*
 * Shows one floating damage number over the active boss. Setting Value fills the label and runs
 * init, which places the number at the boss's screen position and styles it by whether the hit
 * struck a weak point and by its size. Each normalProc frame then bounces it, scales it in over
 * six frames, holds it for a second and fades it out before raising OnFinish with this object.
 * With no active boss or an unset label, init jumps straight to Finish and nothing is shown.
 */
using System;
using UnityEngine;

public class BossDamage : GameBase
{
	private enum State
	{
		Start,
		Jump,
		Wait,
		End,
		Finish
	}

	public CharacterParameter parameter;

	private System.Collections.Generic.List<UISprite> sprites;

	private State status;

	private float animeCount;

	private int jumpNum;

	private float size = 1f;

	private UIPanel panel;

	private UILabel label;

	private Vector2 movePower;

	private Vector3 basePosition;

	public Action<GameObject> OnFinish = delegate
	{
	};

	/// <summary>
	/// Write-only; the text must be set before init runs, because init parses it and skips the
	/// whole display when it is still unset.
	/// </summary>
	public int Value
	{
		set
		{
			if (label == null)
			{
				label = base.gameObject.GetComponentInChildren<UILabel>();
			}
			label.text = value.ToString();
			init();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		panel = GetComponent<UIPanel>();
		sprites = new System.Collections.Generic.List<UISprite>(base.gameObject.GetComponentsInChildren<UISprite>());
		label = base.gameObject.GetComponentInChildren<UILabel>();
		label.text = string.Empty;
	}

	protected override void init()
	{
		base.init();
		status = State.Start;
		animeCount = 0f;
		panel.alpha = 1f;
		base.transform.localScale = Vector3.zero;
		if (label.text != string.Empty && controller.rungame.BossManager.CurrentActiveBoss != null)
		{
			RunGame rungame = controller.rungame;
			jumpNum = 3;
			// Small random sideways drift and an upward launch of 1.5–2.5 units per second, so
			// several numbers shown at once do not overlap exactly.
			movePower = new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.5f, 2.5f));
			Vector3 vector = rungame.CameraLeaf.WorldToViewportPoint(rungame.BossManager.CurrentActiveBoss.transform.position);
			// Viewport coordinates run 0–1 and are scaled to a 480 by 854 local space; a boss at
			// viewport (0.5, 0.5) gives a base of (240, 427). The number starts 20 units above
			// this base and falls back to it.
			basePosition = new Vector3(vector.x * 480f, vector.y * 854f, 0f);
			base.transform.localPosition = basePosition + Vector3.up * 20f;
			if (controller.rungame.BossManager.CurrentActiveBoss.IsWeakPoint(parameter.Element))
			{
				label.color = Color.red;
				size = 1.2f;
				foreach (UISprite sprite in sprites)
				{
					sprite.enabled = true;
				}
				SingletonMonoBehaviour<SoundManager>.Instance.Play(105, SoundManager.Port.Hit);
			}
			else
			{
				label.color = Color.white;
				size = 1f;
				foreach (UISprite sprite2 in sprites)
				{
					sprite2.enabled = false;
				}
				SingletonMonoBehaviour<SoundManager>.Instance.Play(206, SoundManager.Port.Hit);
			}
			// Larger numbers get larger text, for example 42 gives 24 and 750 gives 32; values of
			// 1000 or more keep whatever size the label already had.
			int num = int.Parse(label.text);
			if (num < 10)
			{
				label.fontSize = 20;
			}
			else if (num < 100)
			{
				label.fontSize = 24;
			}
			else if (num < 500)
			{
				label.fontSize = 28;
			}
			else if (num < 1000)
			{
				label.fontSize = 32;
			}
		}
		else
		{
			status = State.Finish;
		}
	}

	protected override void normalProc()
	{
		base.normalProc();
		if (jumpNum >= 0)
		{
			Vector3 vector = movePower * Time.deltaTime;
			base.transform.Translate(vector);
			// Constant downward pull of 16 units per second squared; each landing below the base
			// snaps the number back onto it.
			movePower.y -= 16f * Time.deltaTime;
			if (base.transform.localPosition.y <= basePosition.y)
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, basePosition.y, 0f);
				jumpNum--;
				if (jumpNum == 0)
				{
					status = State.Wait;
				}
				else
				{
					// Each bounce reverses and damps the speed, so landing at −2.1 relaunches at
					// 0.7; after three landings the count reaches zero and the state moves to
					// Wait.
					movePower.y = (0f - movePower.y) / 3f;
				}
			}
		}
		switch (status)
		{
		case State.Start:
			// Counts frames rather than seconds, so the scale grows from 0 to size in six frames
			// whatever the frame rate.
			animeCount += 1f;
			base.transform.localScale = Vector3.one * (animeCount / 6f) * size;
			if (animeCount >= 6f)
			{
				status = State.Wait;
				animeCount = 0f;
			}
			break;
		case State.Wait:
			animeCount += Time.deltaTime;
			if (animeCount >= 1f)
			{
				status = State.End;
				animeCount = 0f;
			}
			break;
		case State.End:
		{
			animeCount += Time.deltaTime;
			// Alpha drops three times per second, so the fade takes about a third of a second;
			// after that OnFinish fires once and Finish stops every state branch.
			float num = 1f - animeCount * 3f;
			if (num > 0f)
			{
				panel.alpha = num;
				break;
			}
			panel.alpha = 0f;
			OnFinish(base.gameObject);
			status = State.Finish;
			break;
		}
		}
	}

	public void SetParameter(CharacterParameter param)
	{
		parameter = param;
	}
}

/*
 * Base component for popups that slide in and out with a position tween driven by a UIPlayTween in
 * toggle mode. Initialize runs once, on the first Start or Translate: it records each child
 * UIPanel with its depth, sets the tween from 800 above to the centre, deactivates the object and
 * plays a sound. Each Translate flips between appearing and leaving, reactivates the object and
 * sends OnClick, the message the UIPlayTween responds to. OnFinishedTranslate deactivates the
 * object after a leave, and subclasses hook the virtual On* methods and register named buttons
 * routed through OnClickButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPlayTween))]
[RequireComponent(typeof(TweenPosition))]
public class PopupBase : MonoBehaviour
{
	public bool IsReady
	{
		get
		{
			return this.m_isReady;
		}
		private set
		{
			this.m_isReady = value;
		}
	}

	public bool IsSetup
	{
		get
		{
			return this.m_isSetup;
		}
		set
		{
			this.m_isSetup = value;
		}
	}

	public bool DoDestroy
	{
		get
		{
			return this.m_doDestroy;
		}
		set
		{
			this.m_doDestroy = value;
		}
	}

	public int DepthMin { get; private set; }

	public int DepthMax { get; private set; }

	public int SoundId
	{
		get
		{
			return this.soundId;
		}
	}

	public bool IsPut { get; protected set; }

	private void Awake()
	{
		this.ButtonActions = new Dictionary<string, Action>(2);
		this.IsPut = false;
		this.OnAwake();
	}

	private void Start()
	{
		// doneCalled lets ForceStart run OnStart early; Unity's own Start afterwards then does
		// nothing, so OnStart runs at most once.
		if (!this.doneCalled)
		{
			this.doneCalled = true;
			this.OnStart();
		}
	}

	private void Update()
	{
		this.OnUpdate();
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
		this.Initialize();
	}

	protected virtual void OnUpdate()
	{
	}

	public virtual void Setup(PopupParamBase param)
	{
	}

	public void ForceStart()
	{
		this.Start();
	}

	public virtual void CleanUp()
	{
	}

	public virtual void Refresh(PopupParamBase param)
	{
	}

	public int GetLayer()
	{
		return base.gameObject.layer;
	}

	public void SetLayer(string layer)
	{
		UIUtil.SetLayer(layer, base.transform);
	}

	public void SetLayer(int layerIndex)
	{
		UIUtil.SetLayer(layerIndex, base.transform);
	}

	/// <summary>
	/// Needs Initialize to have run, since the panel list is filled there. Each panel's recorded
	/// depth is offset by baseDepth, raised if needed so the lowest lands at 0: depths -5 and 3
	/// with baseDepth 2 give minimum -3, so baseDepth becomes 5 and depths become 0 and 8. With no
	/// panels, DepthMin and DepthMax stay at int.MaxValue and int.MinValue.
	/// </summary>
	public void SetDepth(int baseDepth)
	{
		int num = 2147483647;
		foreach (KeyValuePair<UIPanel, int> element in this.m_childUIPanelList)
		{
			int num2 = element.Value + baseDepth;
			if (num2 < num)
			{
				num = num2;
			}
		}
		if (num < 0)
		{
			baseDepth += Mathf.Abs(num);
		}
		this.DepthMin = int.MaxValue;
		this.DepthMax = int.MinValue;
		foreach (KeyValuePair<UIPanel, int> element2 in this.m_childUIPanelList)
		{
			element2.Key.depth = element2.Value + baseDepth;
			if (element2.Key.depth < this.DepthMin)
			{
				this.DepthMin = element2.Key.depth;
			}
			if (this.DepthMax < element2.Key.depth)
			{
				this.DepthMax = element2.Key.depth;
			}
		}
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}

	/// <summary>
	/// Initialize here covers a Translate before Start; its first run deactivates the object, which
	/// the SetActive(true) below undoes.
	/// </summary>
	public void Translate()
	{
		this.Initialize();
		this.m_isAppearing = !this.m_isAppearing;
		base.gameObject.SetActive(true);
		base.gameObject.SendMessage("OnClick");
		if (this.m_isAppearing)
		{
			this.OnBeginTranslateAppear();
		}
		else
		{
			this.OnBeginTranslateLeave();
		}
	}

	public bool IsShowing()
	{
		return base.gameObject.activeInHierarchy;
	}

	public bool IsTranslating()
	{
		return this.m_tween.enabled == true;
	}

	public bool IsAppearing()
	{
		return this.m_tween.enabled && this.m_isAppearing == true;
	}

	public bool IsHiding()
	{
		return this.m_tween.enabled && !this.m_isAppearing;
	}

	protected void Initialize()
	{
		this.Initialize(new Vector3(0f, 800f, -10f), new Vector3(0f, 0f, -10f));
	}

	/// <summary>
	/// The null check on m_tween makes setup run once; later calls with other positions change
	/// nothing.
	/// </summary>
	protected void Initialize(Vector3 tweenFrom, Vector3 tweenTo)
	{
		if (this.m_tween == null)
		{
			this.IsReady = true;
			this.SetupUIPanelFromChildren();
			this.m_tween = base.GetComponent<TweenPosition>();
			this.m_playTween = base.GetComponent<UIPlayTween>();
			this.m_tween.from = tweenFrom;
			this.m_tween.to = tweenTo;
			this.m_tween.style = UITweener.Style.Once;
			this.m_tween.duration = 0.2f;
			this.m_tween.ResetToBeginning();
			this.m_playTween.playDirection = AnimationOrTween.Direction.Toggle;
			this.m_playTween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
			this.m_playTween.resetOnPlay = false;
			this.m_playTween.resetIfDisabled = false;
			this.m_playTween.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
			base.gameObject.SetActive(false);
			base.gameObject.transform.localPosition = this.m_tween.from;
			EventDelegate.Set(this.m_tween.onFinished, new EventDelegate.Callback(this.OnFinishedTranslate));
			this.m_isAppearing = false;
			this.sePlay();
		}
	}

	/// <summary>
	/// These depths are the base values SetDepth offsets; panels or depths changed after this are
	/// not picked up.
	/// </summary>
	private void SetupUIPanelFromChildren()
	{
		if (this.m_childUIPanelList != null)
		{
			this.m_childUIPanelList.Clear();
			this.m_childUIPanelList = null;
		}
		this.m_childUIPanelList = new List<KeyValuePair<UIPanel, int>>();
		this.GetUIPanelFromChildrenRecursively(base.transform);
	}

	private void GetUIPanelFromChildrenRecursively(Transform parent)
	{
		UIPanel component = parent.GetComponent<UIPanel>();
		if (component != null)
		{
			this.m_childUIPanelList.Add(new KeyValuePair<UIPanel, int>(component, component.depth));
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			this.GetUIPanelFromChildrenRecursively(parent.GetChild(i));
		}
	}

	protected virtual void OnBeginTranslateAppear()
	{
	}

	protected virtual void OnFinishedTranslateAppear()
	{
	}

	protected virtual void OnBeginTranslateLeave()
	{
	}

	protected virtual void OnFinishedTranslateLeave()
	{
	}

	/// <summary>
	/// Translate has already flipped m_isAppearing, so it tells which transition just ended.
	/// </summary>
	private void OnFinishedTranslate()
	{
		if (!this.m_isAppearing)
		{
			base.gameObject.SetActive(false);
			this.OnFinishedTranslateLeave();
		}
		else
		{
			this.OnFinishedTranslateAppear();
		}
	}

	/// <summary>
	/// Skipped silently when the sound manager reports the sound not ready; subclasses may change
	/// soundId.
	/// </summary>
	private void sePlay()
	{
		if (!SingletonMonoBehaviour<SoundManager>.Instance.IsReady(this.SoundId))
		{
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.Play(this.SoundId, SoundManager.Port.Effect, 0, 100);
	}

	/// <summary>
	/// Hooks OnClickButton to the first child UIButton whose GameObject name matches and stores the
	/// action under that name. Returns false if the name is already registered or no such button is
	/// found among active children.
	/// </summary>
	protected bool AddButtonAction(string name, Action action)
	{
		if (!this.ButtonActions.ContainsKey(name))
		{
			foreach (UIButton uibutton in base.gameObject.GetComponentsInChildren<UIButton>())
			{
				if (uibutton.gameObject.name == name)
				{
					EventDelegate.Add(uibutton.onClick, new EventDelegate.Callback(this.OnClickButton));
					this.ButtonActions.Add(name, action);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false when the name isn't registered or no matching button is found; in the latter
	/// case the action stays stored.
	/// </summary>
	protected bool RemoveButtonAction(string name)
	{
		if (this.ButtonActions.ContainsKey(name))
		{
			foreach (UIButton uibutton in base.gameObject.GetComponentsInChildren<UIButton>())
			{
				if (uibutton.gameObject.name == name)
				{
					EventDelegate.Remove(uibutton.onClick, new EventDelegate.Callback(this.OnClickButton));
					this.ButtonActions.Remove(name);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// UIButton.current is the button being clicked; its name selects the stored action, and an
	/// unmatched name only logs a warning.
	/// </summary>
	public void OnClickButton()
	{
		string name = UIButton.current.name;
		foreach (KeyValuePair<string, Action> keyValuePair in this.ButtonActions)
		{
			if (keyValuePair.Key == name)
			{
				keyValuePair.Value();
				return;
			}
		}
		Debug.LogWarning("was not taken any step. name : " + name);
	}

	public const float InOutDuration = 0.2f;

	private List<KeyValuePair<UIPanel, int>> m_childUIPanelList;

	private TweenPosition m_tween;

	private UIPlayTween m_playTween;

	/// <summary>
	/// Starts false, so the first Translate appears.
	/// </summary>
	private bool m_isAppearing;

	private Dictionary<string, Action> ButtonActions;

	private bool m_isReady;

	private bool m_isSetup;

	private bool m_doDestroy;

	private bool doneCalled;

	protected int soundId = 204;
}

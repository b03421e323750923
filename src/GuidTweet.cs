/*
 * Drives one guide speech balloon. SetMessage fills the label and, for ChangeScene actions, adds a
 * tap marker anchored beside the "img" child. It then starts a coroutine that waits, plays the
 * first legacy Animation clip and only then enables the button's collider. If a display time is
 * given, the coroutine later plays an exit animation and destroys the balloon. Taps are sent to
 * CallbackOnClick, and CallbackFinish runs when the sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuidTweet : MonoBehaviour
{
    [SerializeField]
    private UILabel label = default(UILabel);
    /// <summary>
    /// Handle to the running animation. SetMessage stops it so a new message does not run alongside
    /// an old sequence.
    /// </summary>
    private Coroutine coroutine;
    private GuidTweetParameter guidTweetParameter;

    private GameObject tapObject;

    /// <summary>
    /// Starts as a no-op. SetMessage replaces it with the caller's delegate, which may be null, so
    /// OnTweetClick checks for null before calling it.
    /// </summary>
    public System.Action CallbackOnClick = () => { };

    public System.Action CallbackFinish = () => { };

    private void Awake()
    {
        // The click handler is bound by method name through EventDelegate, so renaming
        // OnTweetClick breaks the binding. The collider stays disabled until the intro animation
        // ends. If no UIButton is found, one is added to this object and an error is logged.
        UIButton button = GetComponentInChildren<UIButton>();
        if (null == button)
        {
            UnityEngine.Debug.LogError("吹き出しにUIButtonがついていません");
            button = gameObject.AddComponent<UIButton>();
        }
        button.onClick.Add(new EventDelegate(this, "OnTweetClick"));
        NGUITools.AddWidgetCollider(button.gameObject);
        button.GetComponent<Collider>().enabled = false;
    }

    public void SetMessage(GuidTweetParameter param, System.Action callbackOnClick, float time = 0, float delay = 0)
    {
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
        }

        // An empty text hides the balloon. No coroutine starts, though any earlier one has already
        // been stopped above.
        if (param.Text == string.Empty)
        {
            gameObject.SetActive(false);
            return;
        }

        label.text = param.Text;
        guidTweetParameter = param;
        CallbackOnClick = callbackOnClick;

        if (param.type == GuidTweetParameter.ActionType.ChangeScene)
        {
            GameObject prefab = Resources.Load<GameObject>("GamePrefabs/UIs/GameMain/balloon_tap");
            prefab = GameObject.Instantiate(prefab) as GameObject;
            prefab.transform.SetParent(transform, false);

            UISprite tapSprite = prefab.GetComponent<UISprite>();
            UISprite imgSprite = this.transform.FindChild("img").GetComponent<UISprite>();


            // NGUI anchors: relative 1 is the target's right edge and 0 its bottom, and the
            // absolute values are pixel offsets. For types 1 and 2 the marker runs from 147 px
            // left of the right edge to 17 px past it, 164 px wide, between 34 and 8 px below the
            // bottom. Type 3 spans 40 to 204 px right of the edge and 66 to 40 px below it, the
            // same 164 by 26 size. Any other type keeps the prefab's anchors.
            switch (param.BalloonType)
            {
                case 1:
                case 2:
                    tapSprite.leftAnchor.target = imgSprite.leftAnchor.target;
                    tapSprite.leftAnchor.relative = 1.0f;
                    tapSprite.leftAnchor.absolute = -147;

                    tapSprite.rightAnchor.target = imgSprite.rightAnchor.target;
                    tapSprite.rightAnchor.relative = 1.0f;
                    tapSprite.rightAnchor.absolute = 17;

                    tapSprite.bottomAnchor.target = imgSprite.bottomAnchor.target;
                    tapSprite.bottomAnchor.relative = 0.0f;
                    tapSprite.bottomAnchor.absolute = -34;

                    tapSprite.topAnchor.target = imgSprite.topAnchor.target;
                    tapSprite.topAnchor.relative = 0.0f;
                    tapSprite.topAnchor.absolute = -8;
                    break;
                case 3:
                    tapSprite.leftAnchor.target = imgSprite.leftAnchor.target;
                    tapSprite.leftAnchor.relative = 1.0f;
                    tapSprite.leftAnchor.absolute = 40;

                    tapSprite.rightAnchor.target = imgSprite.rightAnchor.target;
                    tapSprite.rightAnchor.relative = 1.0f;
                    tapSprite.rightAnchor.absolute = 204;

                    tapSprite.bottomAnchor.target = imgSprite.bottomAnchor.target;
                    tapSprite.bottomAnchor.relative = 0.0f;
                    tapSprite.bottomAnchor.absolute = -66;

                    tapSprite.topAnchor.target = imgSprite.topAnchor.target;
                    tapSprite.topAnchor.relative = 0.0f;
                    tapSprite.topAnchor.absolute = -40;
                    break;
            }

            // Reapplies the anchors at once so the marker is placed before the animation starts.
            tapSprite.ResetAnchors();
            tapSprite.UpdateAnchors();
        }

        coroutine = StartCoroutine(animationCoroutine(time, delay));
    }

    private IEnumerator animationCoroutine(float time, float delay)
    {
        // Alpha 1 out of 255 makes the label almost invisible during the delay.
        label.color = new Color32(255, 255, 255, 1);
        yield return new WaitForSeconds(delay);

        if (GetComponent<Animation>() != null)
        {
            int num = 0;
            List<string> animationNameList = new List<string>();
            // Clip names are collected in iteration order. Index 0 is played as the intro, and
            // index 1, if present, as the exit.
            foreach (AnimationState anim in GetComponent<Animation>())
            {
                animationNameList.Add(anim.name);
                num++;
            }

            GetComponent<Animation>()[animationNameList[0]].speed = 1;
            GetComponent<Animation>()[animationNameList[0]].time = 0;
            GetComponent<Animation>().Play(animationNameList[0]);
            while (GetComponent<Animation>().isPlaying) { yield return null; }

            UIButton button = GetComponentInChildren<UIButton>();
            // Enabled only after the intro finishes, so taps during the intro are ignored.
            button.GetComponent<Collider>().enabled = true;

            // A time of 0 keeps the balloon on screen: the coroutine clears itself and calls
            // CallbackFinish right after the intro. With a single clip, the exit plays it
            // backwards from its end at speed -1.
            if (time != 0)
            {
                yield return new WaitForSeconds(time);

                if (animationNameList.Count == 1)
                {
                    GetComponent<Animation>()[animationNameList[0]].speed = -1;
                    GetComponent<Animation>()[animationNameList[0]].time = GetComponent<Animation>()[animationNameList[0]].length;
                    GetComponent<Animation>().Play(animationNameList[0]);
                }
                else
                {
                    GetComponent<Animation>()[animationNameList[1]].speed = 1;
                    GetComponent<Animation>()[animationNameList[1]].time = 0;
                    GetComponent<Animation>().Play(animationNameList[1]);
                }

                while (GetComponent<Animation>().isPlaying) { yield return null; }
                CallbackFinish();
                Destroy(this.gameObject);
                yield break;
            }
        }
        // Also reached when there is no Animation component. Then the finish callback runs right
        // after the delay, and the collider stays disabled.
        coroutine = null;

        CallbackFinish();
    }

    private void OnTweetClick()
    {
        if (CallbackOnClick != null)
        {
            CallbackOnClick();
        }
    }
}

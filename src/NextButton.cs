using UnityEngine;

/// <summary>
/// Pulse on click: scales up, and the finished handler then plays it back down.
/// </summary>
public class NextButton : MonoBehaviour
{
    /// <summary>
    /// スケールTween
    /// </summary>
    TweenScale tweenScale
    {
        get { return m_ScaleUp; }
    }
    [SerializeField]
    TweenScale m_ScaleUp;


    /// <summary>
    /// 対象UIButton
    /// </summary>
    UIButton button { get; set; }

    // Use this for initialization
    void Start()
    {
        button = GetComponent<UIButton>();
        button.onClick.Add(new EventDelegate(OnButtonDown));
        // This finish handler also fires when the reverse play ends, which calls PlayReverse again
        // on a tween that is already back at its start.
        tweenScale.onFinished.Add(new EventDelegate(OnButtonScaleUpEnd));

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 押された
    /// </summary>
    public void OnButtonDown()
    {
        tweenScale.PlayForward();
    }

    /// <summary>
    /// 拡大終了
    /// </summary>
    public void OnButtonScaleUpEnd()
    {
        tweenScale.PlayReverse();
    }

    /// <summary>
    /// 縮小終了
    /// </summary>
    public void OnButtonScaleDownEnd()
    {

    }
}

/*
 * Exposes its Summon11ListView and relays close and tab touches to callbacks. SwitchDisplay
 * records the mode and broadcasts MSG_SetupInfo to every descendant. OnTouchPresentTab records the
 * mode and leaves any refresh to CallbackSwitchDisplay.
 */
using UnityEngine;

public class Summon11BodyView : MonoBehaviour
{
    /// <summary>
    /// モード.
    /// </summary>
    public enum eMode
    {
        Present,
    }

    /// <summary>
    /// 閉じるボタンが押下された場合のダイアログコールバック
    /// </summary>
    public System.Action CallbackClose { get; set; }

    [SerializeField] private Summon11ListView summon11ListView = null;

    /// <summary>
    /// モード
    /// </summary>
    public eMode Mode { get; private set; }

    public System.Action CallbackSwitchDisplay { get; set; }   //モード切替

    /// <summary>
    /// アイテムリストビュー.
    /// </summary>
    public Summon11ListView Summon11ListView
    {
        get
        {
            return this.summon11ListView;
        }
    }
    void Awake()
    {

    }

    public void SwitchDisplay(eMode mode)
    {
        // With DontRequireReceiver, descendants lacking MSG_SetupInfo are skipped instead of
        // raising an error.
        this.Mode = mode;

        // メッセージを投げて現在のモードに応じたUIの反映を行う.
        this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);

    }


    /// <summary>
    /// 閉じるボタン押下時.
    /// </summary>
    public void OnTouchClose()
    {
        if (this.CallbackClose != null)
        {
            this.CallbackClose();
        }
    }

    public void OnTouchPresentTab()
    {
        // Unlike SwitchDisplay, nothing is broadcast here; only the callback is fired.
        this.Mode = eMode.Present;

        // コールバック送信します
        if (this.CallbackSwitchDisplay != null)
        {
            this.CallbackSwitchDisplay();
        }
    }

}

/*
 * Plays a pop-up animation for one child object, either HP or time, and applies its bonus once.
 * SetStart activates the chosen child and starts its animation. Update then applies the bonus when
 * the ExtendPopup clip passes 0.85 seconds, or, failing that, when the animation stops. It then
 * hides the child and sets IsEnd. Start must have found the children before SetStart is called.
 */
using UnityEngine;

/// <summary>
/// 呪いゲージが溜まった際の一時補助アイテムクラス。
/// </summary>
public class ExtendController : MonoBehaviour {
    enum State {
        None,
        WaitAnimation,
        Num,
    }
    public enum ExtendType {
        Hp,
        Time,
        Num,
    }

    State status;
    ExtendType type;
    public bool IsEnd {get;private set;}
    GameObject[] extendObjects = new GameObject[(int)ExtendType.Num];
    readonly float UPDATE_SCECOND = 0.85f;
    bool isUpdateEnd = false;
    //==================================================
    //初期化処理群
    //==================================================
    void Start() {
        // The names must be in the same order as ExtendType (Hp, then Time), because each index
        // doubles as an enum value.
        string[] children = {"HpBase","TimeBase"};
        for(int i = 0;i < extendObjects.Length;i++) {
            extendObjects[i] = transform.FindChild(children[i]).gameObject;
            extendObjects[i].SetActive(false);
        }
        status = State.None;
    }

    void Update() {
        switch(status) {
            case State.None:
                break;
            case State.WaitAnimation:
                if( ! extendObjects[(int)type].GetComponent<Animation>().isPlaying) {
                    extendObjects[(int)type].gameObject.SetActive(false);
                    status = State.None;
                    // This catches a clip that ends before reaching 0.85 seconds, so the bonus is
                    // still applied once.
                    if( !isUpdateEnd) {
                        updateExtend(type);
                    }
                    IsEnd = true;
                }else if(! isUpdateEnd && extendObjects[(int)type].GetComponent<Animation>()["ExtendPopup"].time > UPDATE_SCECOND) {
                    updateExtend(type);
                }
                break;
        }
    }
    /// <summary>
    /// アニメーションの開始を行う
    /// </summary>
    /// <param name="type"></param>
    public void SetStart(ExtendType type) {
        this.type = type;
        isUpdateEnd = false;
        IsEnd = false;
        extendObjects[(int)type].SetActive(true);
        Animation animetion = extendObjects[(int)type].GetComponent<Animation>();
        animetion.Play();
        status = State.WaitAnimation;

	    if((int)type == (int)ExtendType.Hp) {
		    // Only the HP pop-up plays a sound effect.
		    SoundManager.Instance.Play(102, SoundManager.Port.Effect);
	    }
    }
    void updateExtend(ExtendType type) {
        // Without a run game, nothing is applied and isUpdateEnd stays false.
        if(Controller.getInstance().rungame == null) {
            return;
        }
        switch(type) {
            case ExtendType.Hp:
                // HP adds 15 health and Time adds 30 to the boss timer. Setting isUpdateEnd
                // afterwards keeps Update from applying the same bonus again.
                Controller.getInstance().rungame.Skill.AddHealth(15);
                break;
            case ExtendType.Time:
                Controller.getInstance().rungame.BossManager.AddTimer(30);
                break;
        }
        isUpdateEnd = true;
    }
}

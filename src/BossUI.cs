/*
 * Drives the boss-fight overlay. Awake finds scene objects by name, hides the boss root and the
 * start and end animations, and gives every boss-view renderer one shared material copy. It also
 * links pooled damage popups so they return to their pool. Start reads from the controller whether
 * this is a boss run, and uses that to decide whether the timer is visible and whether the speed
 * grade is disabled. SetUI and ResetUI bracket each encounter, while other callers push HP,
 * special-gauge, damage and timer values in between. Several coroutines are started by string name
 * so that StopCoroutine can cancel them by the same name.
 */
using UnityEngine;
using System.Collections;

public class BossUI : MonoBehaviour{

    // =========================================
    // パラメータ
    // =========================================
	/// <summary>アイコン画像の場所</summary>
	private const string iconPathBase = "UIs/Common/Boss/";

    /// <summary>
    /// Holds the label created by the last InBossLabel call. InAnimationPlay destroys it once any
    /// start or end animation finishes, and a newer InBossLabel call overwrites the reference.
    /// </summary>
    GameObject labelObject;
    
    /// <summary>
    /// SetTimer checks the Lv2 threshold before the Lv1 threshold, so Lv2 must be the smaller time.
    /// With 45 and 30, 40 seconds left gives the Lv1 color, 20 seconds gives the Lv2 color, and 50
    /// seconds gives the default color.
    /// </summary>
    public float timerColorLv1Second = 45;
    public Color timerColorLv1Value = new Color(1.0f, 0.5f, 0.0f);
    public float timerColorLv2Second = 30;
    public Color timerColorLv2Value = Color.red;

    private RunGame runGame;
    private Transform center_ui;
    private Transform boss_ui;
    private Run.UIManager uiManager;
    private Animation startBoss;
    private Animation endBoss;

    private ObjectPool bossUIPool;
    private BossHealthGaugeController hpGauge;
    private UISprite specialGauge;
    private UILabel specialDamage;
    private Renderer bossViewEffect;
    private UISprite specialGaugeFull;

    private UILabel bossTimer;
    private Color bossTimerDefaultColor;

    /// <summary>
    /// Records whether the last SetSpecialGauge value was at or above 1. The glow and the ready
    /// notice therefore fire once per crossing, not on every call.
    /// </summary>
    private bool isSpecialGaugeMax = false;

    void Awake() {
        center_ui = GameObject.Find("Center").transform;
		var topTransform = GameObject.Find("Top").transform.FindChild("Param");
        boss_ui = GameObject.Find("BossRoot").transform;
        boss_ui.gameObject.SetActive(false);

        bossUIPool = GameObject.Find("BossUIPool").GetComponent<ObjectPool>();

        hpGauge = boss_ui.FindChild("HPGauge").GetComponent<BossHealthGaugeController>();

        specialDamage = boss_ui.FindChild("SpecialDamage").GetComponent<UILabel>();
        specialDamage.alpha = 0;

        // Only the popups already under the pool when Awake runs are subscribed. Each one calls
        // poolObject when it finishes, which puts it back into the pool.
        BossDamage[] components = bossUIPool.GetComponentsInChildren<BossDamage>();
        foreach(BossDamage component in components) {
            component.OnFinish += poolObject;
        }

        specialGauge = boss_ui.FindChild("Attack/Bar").GetComponent<UISprite>();

        bossViewEffect = center_ui.FindChild("BossViewEffect").GetComponentInChildren<Renderer>();
        // One new copy of the material is assigned to every renderer under BossViewEffect.
        // viewFadeIn then changes the alpha of all of them through a single color assignment.
        bossViewEffect.material = new Material(bossViewEffect.material);
        var bossViewRenderers = center_ui.FindChild("BossViewEffect").GetComponentsInChildren<Renderer>();
        foreach(var renderer in bossViewRenderers) {
            renderer.material = bossViewEffect.material;
        }

        bossTimer = topTransform.FindChild("Timer").GetComponent<UILabel>();
        // Saved so SetTimer can restore the original color while the time is above both
        // thresholds.
        bossTimerDefaultColor = bossTimer.color;

        specialGaugeFull = specialGauge.transform.FindChild("Full").GetComponent<UISprite>();

        startBoss = center_ui.FindChild("BossAnimPanel/BossStart").GetComponent<Animation>();
        startBoss.gameObject.SetActive(false);
        endBoss = center_ui.FindChild("BossAnimPanel/BossEnd").GetComponent<Animation>();
        endBoss.gameObject.SetActive(false);

        string iconPath = "UIs/Common/Boss/boss_base_icon/";
		// Passing false to SetParent keeps the instantiated position as a local offset, so the
		// label sits 142 units below the start animation's origin.
		GameObject label = Instantiate(Resources.Load<GameObject>(iconPath+"BossStartLabel" ) as GameObject, Vector3.down * 142, Quaternion.identity) as GameObject;
		label.transform.SetParent(startBoss.transform, false);

		label = Instantiate(Resources.Load<GameObject>(iconPath+"BossEndLabel" ) as GameObject, Vector3.down * 96, Quaternion.identity) as GameObject;
        label.transform.SetParent(endBoss.transform, false);

        isSpecialGaugeMax = false;
    }

    void Start() {
	    Controller controller = Controller.getInstance();

	    runGame = controller.rungame;

	    // In a boss run the timer is shown from the start; otherwise it stays hidden until SetUI.
	    bossTimer.gameObject.SetActive(controller.GameData.RunGame.IsBossRun);

        uiManager = runGame.UI;
        if(controller.GameData.RunGame.IsBossRun) {
            uiManager.SetEnableSpeedGrade(false);
        }
    }

    /// <summary>
    /// BOSS登場の際に呼ぶ
    /// </summary>
    /// <param name="gradeId">ゲージレベル</param>
    public void SetUI(int gradeId) {
        // Sets up the HP gauge for this grade, shows the boss root and timer, then fades the
        // panel's alpha from 0 to 1 over 0.1 seconds.
        hpGauge.Initialize(gradeId);
        boss_ui.gameObject.SetActive(true);
        bossTimer.gameObject.SetActive(true);

        boss_ui.GetComponent<UIPanel>().alpha = 0;
        TweenAlpha.Begin(boss_ui.gameObject, 0.1f, 1);
    }

    /// <summary>
    /// BOSSが死んだ時に呼ぶ
    /// </summary>
    public void ResetUI() {
        boss_ui.gameObject.SetActive(false);
        // In a boss run the timer stays visible after the boss dies; otherwise it is hidden with
        // the boss UI.
        if(!Controller.getInstance().GameData.RunGame.IsBossRun) {
            bossTimer.gameObject.SetActive(false);
        }
    }

    //===========================================
    // HP/ゲージ
    //===========================================
    /// <summary>
    /// HP更新
    /// </summary>
    /// <param name="ratio">現在の残量</param>
    public void SetHpRatio(float ratio) {
        hpGauge.SetSetHealthRatio(ratio);

        // Moves the gauge opposite to the player's local x, scaled by six. A player at x = 2 puts
        // the gauge at x = -12.
        hpGauge.transform.localPosition = new Vector3(-runGame.Player.NyankoLocalPosition.x * 6, 0, 0);
    }

    /// <summary>
    /// ゲージアニメーション（前後移動
    /// </summary>
    /// <param name="value">現在の値</param>
    public void SetSpecialGauge(float value) {

        // 一定値を超えていたら呪いゲージを光らせて必殺通知
        if(!isSpecialGaugeMax && value >= 1.0f) {
            specialGaugeFull.gameObject.SetActive(true);
            // The ready notice appears only while a boss is active. The flag is set either way, so
            // the notice is not shown later for the same full gauge.
            if(runGame.BossManager.CurrentActiveBoss != null) {
                uiManager.ShowSpecialAttackReady();
            }
            isSpecialGaugeMax = true;
        } else if(isSpecialGaugeMax && value < 1.0f) {
            specialGaugeFull.gameObject.SetActive(false);
            isSpecialGaugeMax = false;
        }

        // アニメーションを滑らかにするためゲージの値とアニメーションを分けている
        float dist = specialGauge.fillAmount - value;
        // Jumps larger than 0.05 are animated; smaller ones are set directly. For example, 0.50 to
        // 0.52 snaps, while 0.50 to 0.80 animates. Any running fade is stopped first so two fades
        // never change the fill at the same time.
        if(dist > 0.05f || dist < -0.05f)
        {
            StopCoroutine("specialGaugeFade");
            StartCoroutine("specialGaugeFade",value);
        }
        else
        {
            specialGauge.fillAmount = value;
        }
    }

    /// <summary>
    /// The direction is chosen once, from the fill at the start. Each frame the fill moves 0.03
    /// down or 0.01 up, so 0.8 to 0.5 takes about 10 frames and 0.5 to 0.8 about 30. The last step
    /// can overshoot the target, and the final assignment removes that.
    /// </summary>
    IEnumerator specialGaugeFade(float value)
    {
        // 減っていく場合はタメて
        if(specialGauge.fillAmount > value) {
            while(specialGauge.fillAmount > value) {
                yield return new WaitForEndOfFrame();
                specialGauge.fillAmount-=0.03f;
            }
        } else {
            while(specialGauge.fillAmount < value) {
                yield return new WaitForEndOfFrame();
                specialGauge.fillAmount+=0.01f;
            }
        }
        specialGauge.fillAmount = value;
    }

    /// <summary>
    /// ボス遭遇
    /// </summary>
    public void StartViewEffect() {
        // The float array holds the start alpha, the end alpha and a frame count. The encounter
        // fades in from 0 to 0.55 over 90 frames, and EndViewEffect fades out from 0.55 to 0 over
        // 15 frames.
        StartCoroutine("viewFadeIn", new float[]{0f, 0.55f , 90}) ;
    }
    public void EndViewEffect() {
        StartCoroutine("viewFadeIn", new float[] { 0.55f, 0f,15 }) ;
        // Also hides both animation objects, which cuts off any start or end animation still
        // showing.
        endBoss.gameObject.SetActive(false);
        startBoss.gameObject.SetActive(false);
    }
    public void InBossLabel(string bundleName,int id,int level) {
        // Loads the label prefab from the per-bundle folder and places it 46 units below the start
        // animation. The level is written to both the main label and its effect label, and the
        // start animation plays after 1.8 seconds.
        string iconPath = iconPathBase + bundleName + "/BossLabel";
        labelObject = Instantiate(Resources.Load(iconPath)as GameObject, Vector3.down * 46, Quaternion.identity) as GameObject;
        labelObject.transform.SetParent(startBoss.transform,false);
        labelObject.GetComponent<UISprite>().spriteName = Icon.IconDefine.GetSpriteName(Icon.Category.Boss, id, id, Icon.Size.Label);
        startBoss.transform.FindChild("Lv/font").GetComponent<UILabel>().text = level.ToString();
        startBoss.transform.FindChild("Lv/fontEffect").GetComponent<UILabel>().text = level.ToString();
        StartCoroutine(InAnimationPlay(startBoss, 1.8f));
    }
    /// <summary>
    /// ボス終了演出表示
    /// </summary>
    /// <param name="delay">演出の再生待機時間</param>
    public void InBossEnd(float delay, int seId, int bgmId, float bgmFadeTime) {
        StartCoroutine(InAnimationPlay(endBoss, delay, seId, bgmId, bgmFadeTime));
    }
    // ＢＯＳＳ始まり、終わりのアニメーションを再生
    IEnumerator InAnimationPlay(Animation anime, float delay, int seID = 0, int bgmId = 0, float bgmFadeTime = 0.0f) {
        // The sound is played before the delay, and a zero ID means no sound. The BGM is switched
        // only after the animation finishes, and a zero ID leaves it unchanged.
        if(seID!=0) {
            SoundManager.Instance.Play(seID, SoundManager.Port.Boss);
        }

        yield return new WaitForSeconds(delay);

        // The clip is rewound to time 0 at normal speed, so a second play starts from the
        // beginning.
        anime[anime.clip.name].speed = 1;
        anime[anime.clip.name].time = 0;
        anime.gameObject.SetActive(true);
        anime.Play();
        //再生中のみ待機
        while(anime.isPlaying) {
            yield return null;
        }

        if(bgmId != 0) {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgmId, bgmFadeTime);
        }

        if(labelObject!=null) {
            Destroy(labelObject);
        }
    }

    IEnumerator viewFadeIn(float[] fadelist) {

        // 始点と終点
        int count = (int)fadelist[2];

        Color col = new Color(1,1,1,fadelist[0]);
        bossViewEffect.material.color = col;

        // 動作開始よりちょっと前
        yield return new WaitForEndOfFrame();

        for (int i = 1; i <= count;i++) {
            col.a = fadelist[0] + (fadelist[1] - fadelist[0])*i/count ;
            bossViewEffect.material.color = col;
            yield return new WaitForEndOfFrame();
        }
    }

    //===========================================
    // ダメージ
    //===========================================
    /// <summary>
    /// ダメージ表示
    /// </summary>
    /// <param name="damage">ダメージ値</param>
    /// <param name="param">キャラクターのパラメータ</param>
    public void Damage(int damage, CharacterParameter param) {
        GameObject gameObject = bossUIPool.getPool("damage");
        // When the pool returns nothing for "damage", the hit is simply not displayed.
        if(gameObject != null) {
            BossDamage bossDamage = gameObject.GetComponent<BossDamage>();
            bossDamage.SetParameter(param);
            bossDamage.Value = damage;
        }
    }

    void poolObject(GameObject obj) {
        // Uses the object's name as the pool key when returning it.
        bossUIPool.setPool(obj, obj.name);
    }

    //===========================================
    // ボスへの必殺ダメージ
    //===========================================
    public void SpecialDamage(int damage) {
        if(!specialDamage.gameObject.activeSelf) {
            specialDamage.gameObject.SetActive(true);
        }

        specialDamage.text = damage.ToString();
        // The font grows by one point per character, so 12345 is drawn at size 37.
        specialDamage.fontSize = 32 + specialDamage.text.Length;
        specialDamage.alpha = 1;

        var scale = TweenScale.Begin(specialDamage.gameObject, 0.1f, Vector3.one);
        scale.from = Vector3.one;
        scale.to = Vector3.one * 1.2f;
        scale = TweenScale.Begin(specialDamage.gameObject, 0.1f, Vector3.one);
        scale.delay = 0.1f;
        scale.from = Vector3.one * 1.2f;
        scale.to = Vector3.one;
    }

    public void SpecialDamageFinal() {
        var scale = TweenScale.Begin(specialDamage.gameObject, 0.2f, Vector3.one);
        scale.from = Vector3.one;
        scale.to = Vector3.one * 1.3f;

        // The scale tween and the fade run independently. The fade starts 1.5 seconds after this
        // call.
        StartCoroutine("specialDamageFadeOut");
    }

    IEnumerator specialDamageFadeOut() {
        yield return new WaitForSeconds(1.5f);
        float alpha = 1;
        while(alpha > 0) {
            // Alpha drops by 0.2 per second, so a full fade takes about five seconds after the
            // wait. The final assignment clears any negative leftover.
            alpha -= Time.deltaTime * 0.2f;
            specialDamage.alpha = alpha;
            yield return null;
        }
        specialDamage.alpha = 0;
    }

    //===========================================
    // ボス終了までのタイマー
    //===========================================
    public void SetTimer(float time){
        // The displayed seconds are rounded up, so 90.4 shows "01:31" and 59.2 shows "01:00". The
        // color thresholds below compare against the unrounded time.
        int second = Mathf.CeilToInt(time);
        int minute = second/60;
        int sec = second % 60;
        bossTimer.text = string.Format("{0:D2}:{1:D2}",minute,sec);

        Color col;
        if(time <= timerColorLv2Second) {
            col = timerColorLv2Value;
        } else if(time <= timerColorLv1Second) {
            col = timerColorLv1Value;
        } else {
            col = bossTimerDefaultColor;
        }

        bossTimer.color = col;
    }
}

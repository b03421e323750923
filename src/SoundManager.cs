/*
 * Plays background music and sound effects from one object that survives scene loads, and loads
 * the data they need. Sound ids are looked up in a CSV table that LoadDatabase reads from an asset
 * bundle. Each effect must then be loaded with LoadSE before Play can use it, and its handle stays
 * in soundResources until it is unloaded. Effects play on one AudioSource per Port, where priority
 * and a short retrigger guard decide whether a new clip may replace the playing one, with any idle
 * port as a fallback. Music switches between two looping sources, so a new track fades in on one
 * while the old track fades out on the other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// サウンド管理
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    //--------------------------------------------------------------
    #region 定数
    public enum ResidentType
    {
        /// <summary>
        /// The values are compared with the CSV resident column as ints, so the numbering must
        /// match that column.
        /// </summary>
        None,
        Rungame,
        UI,
        All,
    };

    /// <summary>
    /// 音再生用ポート
    /// </summary>
    public enum Port : int
    {
        /// <summary>
        /// Each value is used as an index into parameters, so the values must stay 0-based and
        /// without gaps.
        /// </summary>
        Item,
        Hit,
        Effect,
        Boss,
    };

    public const int PRIORITY_MIN = 0;
    public const int PRIORITY_MAX = 255;
    const int PRIORITY_DEFAULT = 0;
    public const int VOLUME_MIN = 0;
    public const int VOLUME_MAX = 100;
    const int VOLUME_DEFAULT = 100;
    const float VOLUME_RATIO = 100f;
    const float MAIN_VOLUME = 1f;
    const int BGM_NUM = 2;
    const string DB_FILE_NAME = "sound_files";
    #endregion

    //--------------------------------------------------------------
    #region パブリックプロパティ

    /// <summary>
    /// BGM再生にエラーがある？
    /// </summary>
    public bool IsError { get; private set; }

    /// <summary>
    /// メイン音量
    /// </summary>
    public float MainVolume
    {
        set
        {
            mainVolume = value;
        }

        get
        {
            // When both of these exist, the saved SE volume is returned and the value set through
            // the setter is ignored.
            if (Controller.isExist() && SingletonMonoBehaviour<SaveDataManager>.IsExist)
            {
                return SingletonBase<Data.UserData>.Instance.SeVolume;
            }
            else
            {
                return mainVolume;
            }
        }
    }
    #endregion

    //--------------------------------------------------------------
    #region パブリックメソッド

    public void PlayBGM(int id, float time = 0f, float delay = 0f, float volume = 1f)
    {
        // デフォルト値の場合は設定中の音量を使う
        if (volume == 1f)
        {
            // A caller passing exactly 1f gets the saved BGM volume, so full volume cannot be
            // asked for directly when it differs from the saved setting.
            volume = SingletonBase<Data.UserData>.Instance.BgmVolume;
        }

        // This needs the database to have finished loading.
        SoundDatabase database = getDataBase(id);
        if (database == null)
        {
            return;
        }

        // The same track is not restarted. It is matched by clip name against the CSV file_name.
        if (IsPlayBGM() && CurrentBGMSource.clip.name == database.file_name)
        {
            return;
        }

        stopCurrentFadeBGM();
        stopEndFadeBGM();
        // The old track fades out over the same time as the new one fades in, which gives a
        // crossfade.
        StopBGM(time);

        AudioClip clip = Resources.Load("Sounds/BGM/" + database.file_name) as AudioClip;

        // SubAudioSource is read before CurrentBGMSource is reassigned, so the new track goes on
        // the source that is not fading out.
        CurrentBGMSource = SubAudioSource;
        CurrentBGMSource.clip = clip;
        // The new track starts silent, and SetBGMVolume below raises it to the target over time.
        CurrentBGMSource.volume = 0f;
        CurrentBGMSource.pitch = 1f;
        CurrentBGMSource.Play();

        SetBGMVolume(volume, time, 0f);
    }

    public void StopBGM(float time = 0f)
    {
        if (CurrentBGMSource != null)
        {
            stopEndFadeBGM();

            // A third stop while an older track is still fading cuts that older track off at once,
            // so at most one source is fading out.
            if (EndBGMSource != null && CurrentBGMSource != EndBGMSource)
            {
                EndBGMSource.Stop();
            }

            // CurrentBGMSource is not cleared here, so IsPlayBGM stays true during the fade-out.
            EndBGMSource = CurrentBGMSource;
            endFadeCoroutine = endFadeBGM(EndBGMSource, time);
            StartCoroutine(endFadeCoroutine);
        }
    }

    public void StopBGMImmediate()
    {
        stopCurrentFadeBGM();
        stopEndFadeBGM();

        foreach (AudioSource audio in bgmSources)
        {
            audio.Stop();
        }

        // Clearing the current source makes SetBGMVolume and SetBGMPitch do nothing until the next
        // PlayBGM.
        CurrentBGMSource = null;
    }

    public bool IsPlayBGM()
    {
        return (CurrentBGMSource != null && CurrentBGMSource.isPlaying);
    }

    public void SetBGMVolume(float volume, float time = 0f, float delay = 0f)
    {
        stopCurrentFadeBGM();

        if (CurrentBGMSource == null)
        {
            return;
        }

        // The fade starts from the source's present volume, so a change made in the middle of a
        // fade continues smoothly.
        currentCoroutine = currentFadeBGM(CurrentBGMSource, time, CurrentBGMSource.volume, volume, delay);
        StartCoroutine(currentCoroutine);
    }

    public void ResetBGMVolume()
    {
        // This sets full volume, not the saved BGM volume that PlayBGM uses.
        SetBGMVolume(1f, 0f, 0f);
    }

    public void SetBGMPitch(float pitch)
    {
        if (CurrentBGMSource != null)
        {
            CurrentBGMSource.pitch = pitch;
        }
    }

    public void ResetBGMPitch()
    {
        SetBGMPitch(1f);
    }

    private IEnumerator currentFadeBGM(AudioSource bgm, float time, float startVolume, float endVolume, float delay)
    {
        // When the volume is already at the target, it is set at once and any delay is skipped.
        if (startVolume != endVolume)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            // Real time is used, so fades keep running when Time.timeScale is 0.
            float startTime = Time.realtimeSinceStartup;

            while (true)
            {
                // The fade stops as soon as another source becomes current, so a crossfade does
                // not keep changing the old track.
                if (CurrentBGMSource != bgm)
                {
                    break;
                }

                float ratio = 1f;

                if (time > 0f)
                {
                    float passTime = Time.realtimeSinceStartup - startTime;
                    // With time 2 and 1 s passed, ratio is 0.5, so a fade from 0 to 0.8 gives 0.4.
                    // A time of 0 or less gives ratio 1 and jumps to the end.
                    ratio = Mathf.Clamp(passTime / time, 0f, 1f);
                }

                if (ratio < 1f)
                {
                    float vol = Mathf.Lerp(startVolume, endVolume, ratio);

                    bgm.volume = vol;
                }
                else
                {
                    bgm.volume = endVolume;
                    break;
                }

                yield return null;
            }
        }
        else
        {
            bgm.volume = endVolume;
        }

        // Clearing the field here tells stopCurrentFadeBGM that no fade is running.
        currentCoroutine = null;
    }

    private void stopCurrentFadeBGM()
    {
        if (null != currentCoroutine)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = null;
    }

    private IEnumerator endFadeBGM(AudioSource bgm, float time)
    {
        // A source that is already silent is stopped at once without a fade.
        if (bgm.volume == 0f)
        {
            bgm.Stop();
            endFadeCoroutine = null;
            yield break;
        }

        float startTime = Time.realtimeSinceStartup;
        float startVolume = bgm.volume;

        while (true)
        {
            float ratio = 1f;

            if (time > 0f)
            {
                float passTime = Time.realtimeSinceStartup - startTime;
                ratio = Mathf.Clamp(passTime / time, 0f, 1f);
            }

            if (ratio < 1f)
            {
                // The volume drops linearly to zero over time, and the source is then stopped.
                float vol = Mathf.Lerp(startVolume, 0f, ratio);
                bgm.volume = vol;
            }
            else
            {
                bgm.volume = 0f;
                bgm.Stop();
                endFadeCoroutine = null;
                break;
            }

            yield return null;
        }
    }

    private void stopEndFadeBGM()
    {
        if (null != endFadeCoroutine)
        {
            StopCoroutine(endFadeCoroutine);
        }

        endFadeCoroutine = null;
    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="port">再生ポート、すでに再生中の場合は二重掛けになるのを防ぐため、上書きされる</param>
    /// <param name="priority">優先度(0-255)、他の音より小さい場合は再生されない</param>
    /// <param name="volume">ボリューム(0-100)</param>
    /// <returns></returns>
    public bool Play(int id, Port port, int priority = PRIORITY_DEFAULT, int volume = VOLUME_DEFAULT)
    {
        // With the default values, priority is 0 and volume is 100.
        return Play(id, port, priority, volume, false);
    }

    public bool PlayLoop(int id, Port port, int priority = PRIORITY_DEFAULT, int volume = VOLUME_DEFAULT)
    {
        return Play(id, port, priority, volume, true);
    }

    public void Stop()
    {
        // This works because Port values are 0..3 and match the order of parameters.
        int length = Enum.GetValues(typeof(Port)).Length;

        for (int i = 0; i < length; i++)
        {
            Stop((Port)i);
        }
    }

    public void Stop(Port port)
    {
        parameters[(int)port].AudioSource.Stop();
    }

    public void Stop(int id)
    {
        if (!soundResources.ContainsKey(id))
        {
            return;
        }

        // Every port currently holding this clip is stopped, whichever port it was started on.
        AudioClip clip = SingletonMonoBehaviour<ResourceManager>.Instance.GetAsset(soundResources[id]) as AudioClip;

        int length = Enum.GetValues(typeof(Port)).Length;

        for (int i = 0; i < length; i++)
        {
            if (parameters[i].AudioSource.clip == clip)
            {
                Stop((Port)i);
            }
        }
    }

    /// <summary>
    /// データベース読み込み開始
    /// </summary>
    public void LoadDatabase()
    {
        StartCoroutine(loadDatabaseCoroutine());
    }

    /// <summary>
    /// データベース読み込み完了？
    /// </summary>
    /// <returns></returns>
    public bool IsReadyDatabase()
    {
        return (database != null && database.IsReady);
    }

    /// <summary>
    /// データベース破棄
    /// </summary>
    public void UnloadDatabase()
    {
        if (IsReadyDatabase())
        {
            database = null;
        }
        else
        {
            // When loading has not finished, database is left as it is.
            StopCoroutine("loadDatabaseCoroutine");
        }
    }

    public void LoadSE(int id)
    {
        LoadSE(null, id);
    }

    /// <summary>
    /// 読み込み開始
    /// </summary>
    /// <param name="handle">アセットバンドルのハンドル、switch文で大量に呼ばれる場合はハンドルを指定する</param>
    /// <param name="id">ID</param>
    public void LoadSE(ResourceHandle<AssetBundleResource> handle, int id)
    {
        StartCoroutine(loadSECoroutine(handle, id));
    }

    /// <summary>
    /// 常駐している音を読み込む
    /// </summary>
    public void LoadResidentSE()
    {
        foreach (var item in database.ParsedDatas)
        {
            // Every resident type other than 0 is loaded, so this covers Rungame, UI and All.
            if (item.Value.resident != 0)
            {
                LoadSE(item.Value.id);
            }
        }
    }

    public void LoadResidentSE(ResidentType type)
    {
        foreach (var item in database.ParsedDatas)
        {
            if (item.Value.resident == (int)type)
            {
                LoadSE(item.Value.id);
            }
        }
    }

    /// <summary>
    /// 読み込み完了？
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public bool IsReady(int id)
    {
        return (soundResources.ContainsKey(id) && soundResources[id].IsReady);
    }

    public bool IsReady()
    {
        // With no sounds requested this returns true.
        foreach (var item in soundResources)
        {
            if (item.Value.IsReady == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// アンロード
    /// </summary>
    /// <param name="id"></param>
    public void UnloadSE(int id)
    {
        if (soundResources.ContainsKey(id))
        {
            SingletonMonoBehaviour<ResourceManager>.Instance.ReleaseAsset(soundResources[id]);
            soundResources.Remove(id);
        }
    }

    public void UnloadSE()
    {
        foreach (var item in soundResources)
        {
            SingletonMonoBehaviour<ResourceManager>.Instance.ReleaseAsset(item.Value);
        }

        soundResources.Clear();
    }

    public void UnloadSE(ResidentType type)
    {
        foreach (var item in database.ParsedDatas)
        {
            // Entries with resident 0 are unloaded together with every type.
            if (item.Value.resident == 0 /* 必須データ */ || item.Value.resident == (int)type)
            {
                UnloadSE(item.Value.id);
            }
        }
    }

    public void Clear()
    {
        UnloadDatabase();
        UnloadSE();
    }
    #endregion

    //--------------------------------------------------------------
    #region プライベートメソッド
    private bool Play(int id, Port port, int priority, int volume, bool loop)
    {
        // Priority is clamped to 0..255 and volume to 0..100.
        priority = Mathf.Max(0, Mathf.Min(PRIORITY_MAX, priority));
        volume = Mathf.Max(0, Mathf.Min(VOLUME_MAX, volume));

        // Only ids already requested through LoadSE can be played.
        if (!soundResources.ContainsKey(id))
        {
            return false;
        }

        AudioParameter parameter = parameters[(int)port];
        AudioClip clip = SingletonMonoBehaviour<ResourceManager>.Instance.GetAsset(soundResources[id]) as AudioClip;

        if (!isPlayable(parameter, clip, priority))
        {
            // When the chosen port refuses, the first idle port in enum order is used instead, and
            // false is returned when every port is busy.
            parameter = getAvailablePort();
        }

        if (parameter == null)
        {
            return false;
        }

        if (parameter.AudioSource.isPlaying)
        {
            parameter.AudioSource.Stop();
        }

        parameter.AudioSource.clip = clip;
        // MainVolume 0.8 with volume 50 gives 0.8 × 0.5 = 0.4.
        parameter.AudioSource.volume = MainVolume * (volume / VOLUME_RATIO);
        parameter.AudioSource.loop = loop;
        parameter.AudioSource.Play();
        // The priority is stored so that later calls on this port compare against it.
        parameter.Priority = priority;

        return true;
    }

    private bool isPlayable(AudioParameter param, AudioClip clip, int priority)
    {
        // Blocks the same clip from being retriggered within 0.05 s so it does not double up. A
        // lower priority than the playing sound is refused unless that sound is about to end.
        if (param.AudioSource.isPlaying)
        {
            if (param.AudioSource.time < 0.05f && param.AudioSource.clip == clip)
            {
                return false;
            }

            // A tie goes to the new sound, so an equal priority replaces the playing one.
            if (param.Priority <= priority)
            {
                return true;
            }

            // A higher-priority sound with 0.1 s or less left may still be replaced.
            if (param.AudioSource.clip.length - param.AudioSource.time <= 0.1f)
            {
                return true;
            }

            return false;
        }

        return true;
    }

    private AudioParameter getAvailablePort()
    {
        int length = Enum.GetValues(typeof(Port)).Length;

        for (int i = 0; i < length; i++)
        {
            if (parameters[i].AudioSource.isPlaying == false)
            {
                return parameters[i];
            }
        }

        return null;
    }
    #endregion

    //--------------------------------------------------------------
    #region バトル終了前

    public void CurrentBgmFadeOut()
    {
        // Fades from the current volume of the source toward 0 over 0.1 s.
        float startVolume = (CurrentBGMSource != null) ? CurrentBGMSource.volume : 0f;
        currentCoroutine = currentFadeBGM(CurrentBGMSource, 0.1f, startVolume, 0f, 0f);
        StartCoroutine(currentCoroutine);
    }

    public void CurrentBgmFadeIn()
    {
        // Fades in toward the saved BGM volume. Unlike SetBGMVolume, this does not stop an earlier fade first, so
        // it overwrites currentCoroutine while the earlier fade may still be running.
        currentCoroutine = currentFadeBGM(CurrentBGMSource, 0.3f, 0f, SingletonBase<Data.UserData>.Instance.BgmVolume, 0f);
        StartCoroutine(currentCoroutine);
    }
    #endregion

    //--------------------------------------------------------------
    #region プライベート変数
    class SoundDatabase
    {
        /// <summary>
        /// These properties mirror the CSV columns, and rows are keyed by id.
        /// </summary>
        public int id { get; set; }
        public string file_name { get; set; }

        // 常駐タイプ
        public int resident { get; set; }
    }

    /// <summary>
    /// 音再生用ポートに付随するパラメータ
    /// </summary>
    class AudioParameter
    {
        public AudioSource AudioSource { get; set; }
        public int Priority { get; set; }
    }

    /// <summary>
    /// The parsed sound table. It is assigned before parsing finishes, so a non-null value alone
    /// does not mean it is ready.
    /// </summary>
    CSVPerser<int, SoundDatabase> database;

    /// <summary>
    /// メイン音量
    /// </summary>
    float mainVolume;

    /// <summary>
    /// Holds one entry per Port, indexed by the enum value.
    /// </summary>
    AudioParameter[] parameters;
    /// <summary>
    /// Two sources let one track fade out while the next fades in.
    /// </summary>
    AudioSource[] bgmSources;
    IEnumerator currentCoroutine;
    IEnumerator endFadeCoroutine;

    /// <summary>
    /// Handles are added as soon as loading starts, so an id can be present here before its clip is
    /// ready.
    /// </summary>
    Dictionary<int, ResourceHandle<AssetResource>> soundResources = new Dictionary<int, ResourceHandle<AssetResource>>();

    AudioSource CurrentBGMSource { get; set; }

    AudioSource SubAudioSource
    {
        get
        {
            // With two sources this returns the one that is not current. When nothing is current,
            // it returns the first source.
            foreach (AudioSource audioSource in bgmSources)
            {
                if (audioSource != CurrentBGMSource)
                {
                    return audioSource;
                }
            }

            return null;
        }
    }

    AudioSource EndBGMSource { get; set; }
    #endregion

    //--------------------------------------------------------------
    #region MonoBehaviourメソッド

    protected override void LateAwake()
    {
        // The object is kept across scene loads, so loaded sounds and running music survive scene
        // changes.
        DontDestroyOnLoad(gameObject);

        // 初期化
        int length = Enum.GetValues(typeof(Port)).Length;

        parameters = new AudioParameter[length];
        for (int i = 0; i < parameters.Length; i++)
        {
            parameters[i] = new AudioParameter();
            // The sources are added with playOnAwake off, so nothing plays until Play is called.
            parameters[i].AudioSource = gameObject.AddComponent<AudioSource>();
            parameters[i].AudioSource.playOnAwake = false;
            parameters[i].Priority = PRIORITY_DEFAULT;
        }

        bgmSources = new AudioSource[BGM_NUM];

        for (int i = 0; i < bgmSources.Length; i++)
        {
            bgmSources[i] = gameObject.AddComponent<AudioSource>();
            bgmSources[i].playOnAwake = false;
            // Only the BGM sources loop by default. Effect sources set loop on each Play.
            bgmSources[i].loop = true;
            bgmSources[i].pitch = 1f;
        }

        MainVolume = MAIN_VOLUME;
    }

    private void Update()
    {
    }
    #endregion

    //--------------------------------------------------------------
    #region プライベートメソッド

    //データベース読込み進率用いた処理
    public Action<float> loadDatabaseHandler;

    /// <summary>
    /// ロードの進捗が何％か通知。
    /// </summary>
    /// <param name="progress"></param>
    void setProgress(float progress)
    {
        if (null != loadDatabaseHandler)
        {
            loadDatabaseHandler(progress);
        }
    }

    private IEnumerator loadDatabaseCoroutine()
    {
        IsError = false;

        // A second call while loading or after loading returns without resetting anything.
        if (database != null)
        {
            yield break;
        }
        // Progress is reported as 0.1, 0.3, 0.8, 0.9 and 1 through loadDatabaseHandler.
        setProgress(0.1f);// 開始処理計上

        ResourceManager resourceManager = SingletonMonoBehaviour<ResourceManager>.Instance;

        // CSVファイルを読み込む
        string path = "Datas/master/" + DB_FILE_NAME;
        float dataLoadTimer = 0f;

        ResourceHandle<AssetBundleResource> bundle = resourceManager.LoadAssetBundle(path);

        // load bundle
        while (!bundle.IsReady)
        {
            yield return null;
            // This uses scaled deltaTime, so the 10 s limit does not advance while the time scale
            // is 0.
            dataLoadTimer += Time.deltaTime;
            if (10.0f <= dataLoadTimer)
            {
                // After a timeout IsError is true and database stays null, so LoadDatabase can be
                // called again.
                IsError = true;
                resourceManager.UnloadAssetBundle(bundle, false);
                bundle = null;
                yield break;
            }
        }

        setProgress(0.3f);// アセットバンドル呼出し完了
        ResourceLoadMode loadMode = ResourceLoadMode.Immediate;

        // load asset
        dataLoadTimer = 0f;
        ResourceHandle<AssetResource> asset = resourceManager.LoadAsset(bundle, DB_FILE_NAME, typeof(TextAsset), loadMode);
        while (!asset.IsReady)
        {
            yield return null;
            dataLoadTimer += Time.deltaTime;
            if (10.0f <= dataLoadTimer)
            {
                IsError = true;
                resourceManager.UnloadAssetBundle(bundle, false);
                bundle = null;
                yield break;
            }
        }

        setProgress(0.8f);// Asset読込み完了

        // CSVパース
        dataLoadTimer = 0f;
        database = new CSVPerser<int, SoundDatabase>();

        database.Parse(this, resourceManager.GetAsset(asset) as TextAsset, new string[] { "id" });

        // The parse wait has no time limit.
        while (!database.IsReady)
        {
            yield return null;
        }

        setProgress(0.9f);// データパース完了

        resourceManager.UnloadAssetBundle(bundle, false);
        bundle = null;

        setProgress(1f);// データ破棄、すべて完了
    }

    /// <summary>
    /// SE読込み
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private IEnumerator loadSECoroutine(ResourceHandle<AssetBundleResource> handle, int id)
    {
        // An id that is already loaded, or still loading, is not requested twice.
        if (soundResources.ContainsKey(id))
        {
            yield break;
        }

        // When the database is not ready, the request is dropped silently, so the database must be
        // loaded first.
        if (!IsReadyDatabase())
        {
            yield break;
        }

        SoundDatabase data = getDataBase(id);

        if (data == null)
        {
            yield break;
        }

        string name = data.file_name;

        // ハンドルが渡される場合はアセットバンドル読込み時間分がカットされているので
        // 呼ぶ側に任せる(判定文エラーになるので)
        if (handle == null)
        {
            string path = "Sounds/SE/" + name;
            handle = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetBundle(path);
            // load bundle
            while (!handle.IsReady)
            {
                yield return null;
            }
        }
        ResourceLoadMode loadMode = ResourceLoadMode.Immediate;

        // The asset name is the last part of file_name, so "se/jump" is looked up as "jump".
        name = Path.GetFileName(name);
        soundResources.Add(data.id, SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsset(handle, name, typeof(AudioClip), loadMode));

        // load asset
        while (!IsReady(data.id))
        {
            yield return null;
        }

        // The bundle is unloaded once the clip is ready, and this includes a handle passed in by
        // the caller.
        SingletonMonoBehaviour<ResourceManager>.Instance.UnloadAssetBundle(handle, false);
    }

    private SoundDatabase getDataBase(int id)
    {
        // Returns null for an id that is not in the CSV, and callers treat that as unknown.
        if (database.ParsedDatas.ContainsKey(id))
        {
            return database.ParsedDatas[id];
        }

        return null;
    }
    #endregion
}

/*
 * Drives the loading scene that runs before the run game through a per-frame state machine:
 * Initialize, then Connection, then Load, then Finish. Each state reads the shared stateStep as
 * its own step enum, and ChangeState resets that step to zero. Unless the load is a restart,
 * Connection sends a quest start request and waits for OnConnectionEnd to fill apiResult. It then
 * applies the response and starts the coroutines named in loadCoroutines. Each coroutine reports
 * completion through LoadCoroutineEnd, and Load waits until every one has done so. Finish unloads
 * the tracked bundles and requests the change to nextSceneName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunGameLoadScene : SceneBase
{
	private delegate IEnumerator LoadCoroutineHandle(int coroutineId);

	private enum FInishStep
	{
		Start,
		End
	}

	private enum InitializeStep
	{
		Start,
		End
	}

	/// <summary>
	/// NextStep advances to the next member, so reordering these members changes the flow.
	/// </summary>
	private enum ConnectionStep
	{
		Start,
		BeginningRequestStartAndBundleLoad,
		BeginningRequestWait,
		BeginningRequestEnd,
		ErrorDispStart,
		ErrorDispWait,
		ErrorDispEnd,
		End
	}

	private enum State
	{
		Initialize,
		Connection,
		Load,
		Finish
	}

	private const bool isMemClearCoroutineEnd = false;

	[SerializeField]
	private ProgressController m_Progress;

	private ResourceManager resourceManager;

	private RunGameRuntimeData runtimeData;

	private Network.Api.ApiRequestResult apiResult;

	/// <summary>
	/// These strings are method names handed to StartCoroutine, so they must match the coroutine
	/// methods exactly. The array index is the coroutineId used to pick each coroutine's bundle and
	/// asset name lists.
	/// </summary>
	private string[] loadCoroutines;

	/// <summary>
	/// Counts coroutines that have called LoadCoroutineEnd. UpdateLoad leaves the Load state once
	/// this equals loadCoroutines.Length.
	/// </summary>
	private int loadEndCount;

	private Dictionary<string, ResourceHandle<AssetBundleResource>> bundles;

	/// <summary>
	/// Holds bundle entry names per coroutine, indexed like loadCoroutines, so one coroutine's
	/// bundles can be released without touching another's.
	/// </summary>
	private List<string>[] loadBundleNameLists;

	private List<string>[] loadAssetNameLists;

	private List<AssetLoadRequest> assetLoadRequests;

	private State state;

	private int stateStep;

	private const float SCENE_CHANGE_DELAY = 1f;

	private const string NEXT_SCENE_NAME_OK = "RunGame";

	private string nextSceneName;

	private ProgressController Progress
	{
		get
		{
			return this.m_Progress;
		}
	}

	protected override void Awake()
	{
		// Releases unreferenced assets and memory before this scene builds its own lists and
		// handles.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		base.Awake();
		resourceManager = SingletonMonoBehaviour<ResourceManager>.Instance;
		runtimeData = SingletonMonoBehaviour<RunGameRuntimeData>.Instance;
		bundles = new Dictionary<string, ResourceHandle<AssetBundleResource>>();
		assetLoadRequests = new List<AssetLoadRequest>();
		loadCoroutines = new string[2] { "CommonLoadCoroutine", "BossLoadCoroutine" };
		loadBundleNameLists = new List<string>[loadCoroutines.Length];
		loadAssetNameLists = new List<string>[loadCoroutines.Length];
		for (int i = 0; i < loadCoroutines.Length; i++)
		{
			loadBundleNameLists[i] = new List<string>();
			loadAssetNameLists[i] = new List<string>();
		}
		loadEndCount = 0;
	}

	protected override void Start()
	{
		base.Start();
		controller.game_flg = Controller.GAME_FLG.RUNGAME_LOAD;
		nextSceneName = "RunGame";
		Progress.Current = 0;
		// Progress is counted in finished coroutines, not assets. With two coroutines, Current
		// goes 0, 1, 2 out of a Total of 2.
		Progress.Total = loadCoroutines.Length;
		Progress.FormatType = ProgressController.Format.Percentage;
		Progress.IsDisplay = true;
		TapjoyAdvertiseData tapjoyData = Controller.getInstance().AdvertiseData.Tapjoy;
		tapjoyData.isViaResultScene = true;
	}

	protected override void Update()
	{
		base.Update();
		// While is_lock is set the state machine does not advance. UpdateFinish sets it, which
		// freezes the scene once the scene change has been requested.
		if (!controller.is_lock)
		{
			switch (state)
			{
			case State.Initialize:
				UpdateInitialize();
				break;
			case State.Connection:
				UpdateConnection();
				break;
			case State.Load:
				UpdateLoad();
				break;
			case State.Finish:
				UpdateFinish();
				break;
			}
		}
	}

	private void UpdateInitialize()
	{
		Debug.Log("UpdateInitialize : " + stateStep);
		switch ((InitializeStep)stateStep)
		{
		case InitializeStep.Start:
			// Stays on Start frame after frame until the secondary master data is ready.
			if (SingletonBase<Data.MasterData>.Instance.IsReadySecondary)
			{
				NextStep();
			}
			break;
		case InitializeStep.End:
		{
			State changeState = State.Connection;
			ChangeState(changeState);
			break;
		}
		}
	}

	private void UpdateConnection()
	{
		Debug.Log("UpdateConnection : " + stateStep);
		switch ((ConnectionStep)stateStep)
		{
		case ConnectionStep.Start:
			// During the tutorial, if a progress-save connection is still running, this step
			// returns every frame without advancing until it finishes.
			if (!SingletonBase<Data.UserData>.Instance.IsTutorialEnd)
			{
				TutorialManager tutorialManager = TutorialManager.getInstance();
				if (tutorialManager != null && tutorialManager.IsProgressSaveConnect)
				{
					break;
				}
			}
			NextStep();
			break;
		case ConnectionStep.BeginningRequestStartAndBundleLoad:
			// On a restart the previous quest data is kept and no request is sent; jumping to End
			// goes straight to the Load state. The load coroutines are started on this path too,
			// so UpdateLoad can reach Finish once loadEndCount reaches the number of coroutines.
			if (!controller.GameData.RunGameLoad.IsRestart)
			{
				// Run and boss data are wiped before the request; ReflectQuestStartDeta refills
				// BossDatas and SequenceId from the response.
				controller.GameData.RunGame.ClearData();
				controller.GameData.RunGame.ClearBossData();
				// Resetting apiResult makes BeginningRequestWait wait for this request's callback
				// and not act on an older result.
				apiResult = null;
				SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.RequestQuest(Network.Api.QuestProtocol.start, OnConnectionEnd, controller.GameData);
				NextStep();
			}
			else
			{
				for (int j = 0; j < loadCoroutines.Length; j++)
				{
					StartCoroutine(loadCoroutines[j], j);
				}
				ChangeStep((int)ConnectionStep.End);
			}
			break;
		case ConnectionStep.BeginningRequestWait:
			if (apiResult != null)
			{
				NextStep();
			}
			break;
		case ConnectionStep.BeginningRequestEnd:
			// The wait step guarantees apiResult is non-null here.
			if (apiResult.IsSucceed())
			{
				ReflectQuestStartDeta(apiResult.response_parameter as Network.Api.Response.QuestStartResponse);
				for (int j = 0; j < loadCoroutines.Length; j++)
				{
					StartCoroutine(loadCoroutines[j], j);
				}
				ChangeStep((int)ConnectionStep.End);
			}
			else
			{
				ChangeStep((int)ConnectionStep.ErrorDispStart);
			}
			break;
		case ConnectionStep.ErrorDispStart:
			// The popup is shown once, then the flow moves to ErrorDispWait, which idles until
			// onTapOkBuutonErrorPopup advances it to ErrorDispEnd.
			PopupManager.Instance.SystemErrShow(SingletonBase<Data.MasterData>.Instance.GetMessagText(150), SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiResult), onTapOkBuutonErrorPopup);
			NextStep();
			break;
		case ConnectionStep.ErrorDispWait:
			break;
		case ConnectionStep.ErrorDispEnd:
			// The normal target scene is replaced by the error default scene, but Finish still
			// runs and unloads bundles as usual.
			nextSceneName = Controller.GetSceneName(GetErrorDefaultScene());
			ChangeState(State.Finish);
			break;
		case ConnectionStep.End:
			ChangeState(State.Load);
			break;
		}
	}

	/// <summary>
	/// Assumes the flow is in ErrorDispWait. NextStep moves it to ErrorDispEnd, which then routes
	/// to Finish.
	/// </summary>
	private void onTapOkBuutonErrorPopup()
	{
		PopupManager.Instance.Hide();
		NextStep();
	}

	private void UpdateLoad()
	{
		// Every started coroutine must call LoadCoroutineEnd exactly once; if one never does, the
		// scene stays in Load.
		if (loadEndCount == loadCoroutines.Length)
		{
			ChangeState(State.Finish);
		}
	}

	private void UpdateFinish()
	{
		switch ((FInishStep)stateStep)
		{
		case FInishStep.Start:
			// Releases every bundle still tracked in bundles and empties the per-coroutine name
			// lists before leaving the scene.
			ClearHandleAndLoadedBundleAll(false);
			Resources.UnloadUnusedAssets();
			GC.Collect();
			Progress.IsDisplay = false;
			// Locking stops Update from running the state machine again, so the End step is never
			// reached through a new frame tick.
			controller.is_lock = true;
			requestChangeScene(nextSceneName, 0f);
			NextStep();
			break;
		case FInishStep.End:
			break;
		}
	}

	private void OnConnectionEnd(Network.Api.ApiRequestResult result)
	{
		apiResult = result;
	}

	/// <summary>
	/// Copies the quest start response into user and run data. The kickoff character replaces the
	/// NyankoList entry with the same main_character_id and becomes the selected one. If no entry
	/// matches, the list and the selection stay as they were.
	/// </summary>
	private void ReflectQuestStartDeta(Network.Api.Response.QuestStartResponse response)
	{
		Data.UserData instance = SingletonBase<Data.UserData>.Instance;
		SingletonBase<Data.UserData>.Instance.UpdataUserData(response.user, response.server_time);
		instance.UserParam = response.user;
		for (int i = 0; i < instance.NyankoList.Count; i++)
		{
			if (instance.NyankoList[i].main_character_id == response.kickoff_main_character.main_character_id)
			{
				instance.NyankoList[i] = response.kickoff_main_character;
				instance.SelectedNyankoIndex = i;
				break;
			}
		}
		SingletonMonoBehaviour<RunGameRuntimeData>.Instance.skills = response.skill;
		instance.CheatItem.SetNum(response.cheat_item);
		controller.GameData.RunGame.BossDatas = response.enemy;
		controller.GameData.RunGame.SequenceId = response.kickoff_setting.sequence_id;
	}


	private IEnumerator RuntimeLoadCoroutine(int coroutineId)
	{
		runtimeData.MapData = SingletonBase<Data.MasterData>.Instance.MapData;
		LoadCoroutineEnd(coroutineId);
		yield break;
	}

	/// <summary>
	/// Loads common effects, then waits frame by frame for the sound database before loading the
	/// run game's resident sound effects. It loads the ThroughMark prefab immediately, releases any
	/// bundles recorded under this coroutine id, and reports completion.
	/// </summary>
	private IEnumerator CommonLoadCoroutine(int coroutineId)
	{
		EffectManager effectManager = SingletonMonoBehaviour<EffectManager>.Instance;
		effectManager.LoadCommon();
		SoundManager soundManager = SingletonMonoBehaviour<SoundManager>.Instance;
		while (!soundManager.IsReadyDatabase())
		{
			yield return null;
		}
		soundManager.LoadResidentSE(SoundManager.ResidentType.Rungame);
		resourceManager.LoadAssetFromResources("GamePrefabs/UIs/RunGame/ThroughMark", typeof(GameObject), ResourceLoadMode.Immediate, "ThroughMark");
		ClearHandleAndLoadedBundle(loadBundleNameLists[coroutineId]);
		LoadCoroutineEnd(coroutineId);
	}

	private IEnumerator PlayerLoadCoroutine(int coroutineId)
	{
		LoadCoroutineEnd(coroutineId);
		yield break;
	}

	private IEnumerator ItemLoadCoroutine(int coroutineId)
	{
		LoadCoroutineEnd(coroutineId);
		yield break;
	}

	private IEnumerator MapLoadCoroutine(int coroutineId)
	{
		LoadCoroutineEnd(coroutineId);
		yield break;
	}

	private IEnumerator BossLoadCoroutine(int coroutineId)
	{
		LoadCoroutineEnd(coroutineId);
		yield break;
	}

	/// <summary>
	/// Runs a memory sweep after each coroutine. Then it bumps the shared completion count and
	/// reflects it in the progress bar.
	/// </summary>
	private void LoadCoroutineEnd(int no)
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		loadEndCount++;
		Progress.Current = loadEndCount;
	}

	/// <summary>
	/// The entry name defaults to the asset name. It is recorded under the coroutine id so
	/// IsReadyAssets can later check that group.
	/// </summary>
	private void LoadAsset(int coroutineId, ResourceHandle<AssetBundleResource> bundle, string assetName, Type assetType, string entryName = null)
	{
		if (entryName == null)
		{
			entryName = assetName;
		}
		loadAssetNameLists[coroutineId].Add(entryName);
		SingletonMonoBehaviour<RunGameRuntimeData>.Instance.LoadAsset(bundle, assetName, assetType, entryName);
	}

	/// <summary>
	/// Returns true for an empty list. A name with no registered handle makes the dictionary
	/// indexer throw KeyNotFoundException.
	/// </summary>
	private bool IsReadyAssets(List<string> fileNames)
	{
		Dictionary<string, ResourceHandle<AssetResource>> assetResourceHandles = SingletonMonoBehaviour<RunGameRuntimeData>.Instance.AssetResourceHandles;
		foreach (string fileName in fileNames)
		{
			if (!assetResourceHandles[fileName].IsReady)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Does nothing if the path is already in bundles. Otherwise it loads immediately, registers
	/// each returned asset handle in the runtime data, and keys the bundle by path. Add throws if
	/// an asset key is already registered. The path is not added to any per-coroutine list, so only
	/// ClearHandleAndLoadedBundleAll releases it.
	/// </summary>
	private void LoadBundleAndAsset(string bundlePath, List<AssetLoadRequest> req)
	{
		if (!bundles.ContainsKey(bundlePath))
		{
			ResourceHandle<AssetBundleResource> handle;
			Dictionary<string, ResourceHandle<AssetResource>> dictionary = SingletonMonoBehaviour<ResourceManager>.Instance.Load(bundlePath, req, ResourceLoadMode.Immediate, out handle);
			foreach (KeyValuePair<string, ResourceHandle<AssetResource>> item in dictionary)
			{
				SingletonMonoBehaviour<RunGameRuntimeData>.Instance.AssetResourceHandles.Add(item.Key, item.Value);
			}
			bundles.Add(bundlePath, handle);
		}
	}

	/// <summary>
	/// Registers the bundle both in bundles and in the coroutine's list so
	/// ClearHandleAndLoadedBundle can release it. Dictionary.Add throws if entryName is already
	/// present.
	/// </summary>
	private void LoadBundle(int coroutineId, string path, string entryName = null)
	{
		if (entryName == null)
		{
			entryName = path;
		}
		ResourceHandle<AssetBundleResource> value = resourceManager.LoadAssetBundle(path);
		bundles.Add(entryName, value);
		loadBundleNameLists[coroutineId].Add(entryName);
	}

	private void ClearHandleAndLoadedBundleAll(bool all)
	{
		// The dictionary is cleared only after the loop, because clearing it during enumeration
		// would invalidate the enumerator.
		foreach (KeyValuePair<string, ResourceHandle<AssetBundleResource>> bundle in bundles)
		{
			resourceManager.UnloadAssetBundle(bundle.Value, all);
		}
		for (int i = 0; i < loadBundleNameLists.Length; i++)
		{
			loadBundleNameLists[i].Clear();
		}
		bundles.Clear();
	}

	/// <summary>
	/// Every name must exist in bundles or the indexer throws. Removing from bundles while
	/// enumerating fileNames is allowed because a different collection is enumerated; fileNames is
	/// emptied afterwards.
	/// </summary>
	private void ClearHandleAndLoadedBundle(List<string> fileNames, bool all = false)
	{
		foreach (string fileName in fileNames)
		{
			resourceManager.UnloadAssetBundle(bundles[fileName], all);
			bundles.Remove(fileName);
		}
		fileNames.Clear();
	}

	private bool IsReadyBundles(List<string> fileNames)
	{
		foreach (string fileName in fileNames)
		{
			if (!bundles[fileName].IsReady)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Resetting the step to 0 starts each state at its Start member.
	/// </summary>
	private void ChangeState(State changeState)
	{
		state = changeState;
		stateStep = 0;
	}

	private void NextStep()
	{
		stateStep++;
	}

	/// <summary>
	/// Jumps directly to a step, skipping the members between.
	/// </summary>
	private void ChangeStep(int step)
	{
		stateStep = step;
	}
}

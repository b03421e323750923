using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's data on the device, under Application.persistentDataPath: the user data
/// (SaveUserData, also the backup string sent to and read from the cloud) and the device settings
/// (SaveDataSetting: settings, guide tweet history, downloaded file digests).
/// It lives on the Controller object. Once enabled it reads the files on its first frame (after the
/// Controller has set up the default user data) and then reports IsReady. A first start on an empty
/// folder creates the settings file (IsCreateSaveFile) and finds no user data (IsFisrt); a later
/// start finds the saved user and loads it.
/// </summary>
public class SaveDataManager : SingletonMonoBehaviour<SaveDataManager>
{
	private SaveUserData saveUserData = null;
	private SaveDataSetting saveSetting = null;
	private bool isReady = false;
	private bool isCreateSaveFile = false;

	/// <summary>
	/// True once the save files have been read.
	/// </summary>
	public bool IsReady
	{
		get { return isReady; }
	}

	/// <summary>
	/// True when there is no saved user yet (a new player).
	/// </summary>
	public bool IsFisrt { get; set; }

	/// <summary>
	/// True when this start made the save file because none existed (first start on the device).
	/// </summary>
	public bool IsCreateSaveFile()
	{
		return isCreateSaveFile;
	}

	protected override void LateAwake()
	{
	}

	private void Update()
	{
		if (!isReady)
		{
			initialize();
		}
	}

	private void initialize()
	{
		saveSetting = new SaveDataSetting();
		if (saveSetting.CheckData() && saveSetting.Load())
		{
			isCreateSaveFile = false;
		}
		else
		{
			// First start here (or a broken file): make a fresh settings file.
			isCreateSaveFile = true;
			saveSetting = new SaveDataSetting();
			saveSetting.Save();
		}

		// Building it gives the player a new id and default profile; a load below replaces both.
		saveUserData = new SaveUserData();

		// The local data is read now, so that whatever scene comes next works on the saved user.
		IsFisrt = true;
		if (saveUserData.CheckData())
		{
			try
			{
				saveUserData.Load(string.Empty);
				IsFisrt = false;
			}
			catch (Exception ex)
			{
				Debug.LogError("SaveDataManager: user data could not be read : " + ex.Message);
			}
		}

		isReady = true;
	}

	private SaveUserData UserDataFile
	{
		get
		{
			if (saveUserData == null)
			{
				saveUserData = new SaveUserData();
			}
			return saveUserData;
		}
	}

	private SaveDataSetting SettingFile
	{
		get
		{
			if (saveSetting == null)
			{
				saveSetting = new SaveDataSetting();
				saveSetting.Load();
			}
			return saveSetting;
		}
	}

	// ---- user data ----

	/// <summary>
	/// Whether a saved user exists.
	/// </summary>
	public bool CheckUserData()
	{
		return UserDataFile.CheckData();
	}

	/// <summary>
	/// Loads the user: from the save file when json is empty, otherwise from that backup string.
	/// Returns false when there was nothing to load or it could not be read.
	/// </summary>
	public bool LoadUserData(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			if (!UserDataFile.CheckData())
			{
				Debug.LogWarning("SaveDataManager: no saved user data");
				return false;
			}
			json = string.Empty;
		}
		try
		{
			UserDataFile.Load(json);
			IsFisrt = false;
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogError("SaveDataManager: user data could not be read : " + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Writes the current user to the save file and returns it as the backup string.
	/// </summary>
	public string SaveUserData()
	{
		return SaveUserData(null);
	}

	/// <summary>
	/// Writes the current user, with the given mission values (null keeps them), and returns it as
	/// the backup string.
	/// </summary>
	public string SaveUserData(List<int> missionDatas)
	{
		return UserDataFile.Save(missionDatas);
	}

	/// <summary>
	/// Records a payment and saves at once, so a paid purchase is not counted twice.
	/// </summary>
	public void SetPaymentData(int paymentNum)
	{
		UserDataFile.SetPaymentData(paymentNum);
		UserDataFile.Save(null);
	}

	// ---- settings ----

	public int GetSetting(SaveDataSetting.Type type)
	{
		return SettingFile.GetSetting(type);
	}

	public void SaveSetting(SaveDataSetting.Type type, int value)
	{
		SettingFile.SetSetting(type, value);
		SettingFile.Save();
	}

	// ---- guide tweets ----

	public List<int> LoadGuidTweetHistory()
	{
		return SettingFile.GuidTweetHistory;
	}

	public void SaveGuidTweetHistory(int id)
	{
		SettingFile.AddGuidTweetHistory(id);
		SettingFile.Save();
	}

	public void GuidTweetHistoryDelete()
	{
		SettingFile.ClearGuidTweetHistory();
		SettingFile.Save();
	}

	// ---- downloaded files ----

	/// <summary>
	/// Digest recorded for a downloaded file, or an empty string.
	/// </summary>
	public string LoadFileHash(string path)
	{
		return SettingFile.GetFileHash(path);
	}

	public void SaveFileHash(string path, string hash)
	{
		SettingFile.SetFileHash(path, hash);
		SettingFile.Save();
	}
}

using System;
using UnityEngine;

/// <summary>
/// Base of the game's save files. Each file is an Easy Save file under
/// Application.persistentDataPath named fileName, encrypted with filePassWord.
/// </summary>
public class SaveDataBase
{
	/// <summary>File name under the persistent data folder.</summary>
	protected string fileName = string.Empty;
	/// <summary>Password the file is encrypted with; empty for a plain file.</summary>
	protected string filePassWord = string.Empty;
	/// <summary>Version of the file's layout.</summary>
	protected string fileVersion = string.Empty;

	private ES2Settings setting = null;

	/// <summary>
	/// Easy Save settings of this file (encryption with filePassWord).
	/// </summary>
	protected ES2Settings Setting
	{
		get
		{
			if (setting == null || setting.encryptionPassword != filePassWord)
			{
				setting = new ES2Settings();
				setting.encrypt = !string.IsNullOrEmpty(filePassWord);
				setting.encryptionPassword = filePassWord;
			}
			return setting;
		}
	}

	/// <summary>
	/// Whether the file exists.
	/// </summary>
	public bool IsExistFile()
	{
		return !string.IsNullOrEmpty(fileName) && ES2.Exists(fileName);
	}

	/// <summary>
	/// Whether the file exists and holds a value under tag. An unreadable file counts as no data.
	/// </summary>
	protected bool dataCheck(string tag)
	{
		if (!IsExistFile())
		{
			return false;
		}
		try
		{
			using (ES2Reader reader = ES2Reader.Create(fileName, Setting))
			{
				return reader.TagExists(tag);
			}
		}
		catch (Exception ex)
		{
			Debug.Log("ES2 Reader Error : " + ex.Message);
			return false;
		}
	}
}

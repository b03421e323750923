// Stand-in for Easy Save 2 (ES2Writer/ES2Reader/ES2Settings/ES2): tagged values kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// How a save file is opened. With encrypt set, the file is AES-encrypted with a key derived from
/// encryptionPassword.
/// </summary>
public class ES2Settings
{
	public bool encrypt;
	public string encryptionPassword;
}

/// <summary>
/// File-level helpers: whether a save file (or one tag in it) exists, and deleting it.
/// </summary>
public static class ES2
{
	public static bool Exists(string path)
	{
		return File.Exists(ES2File.FullPath(path));
	}

	public static void Delete(string path)
	{
		string full = ES2File.FullPath(path);
		if (File.Exists(full))
			File.Delete(full);
	}
}

/// <summary>
/// The file format: a count, then per tag its name, the value's type name and the value as JSON
/// (System.Text.Json), the whole optionally encrypted.
/// </summary>
internal static class ES2File
{
	private static readonly byte[] Magic = Encoding.ASCII.GetBytes("ES2S");

	internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

	internal static string FullPath(string path)
	{
		if (string.IsNullOrEmpty(path))
			throw new ArgumentException("ES2: empty path");
		// ES2 paths may carry "?tag=" parameters; only the file part names the file.
		int q = path.IndexOf('?');
		if (q >= 0)
			path = path.Substring(0, q);
		if (Path.IsPathRooted(path))
			return path;
		return Path.Combine(Application.persistentDataPath, path);
	}

	internal static Dictionary<string, KeyValuePair<string, string>> Load(string fullPath, ES2Settings settings)
	{
		var tags = new Dictionary<string, KeyValuePair<string, string>>();
		if (!File.Exists(fullPath))
			return tags;
		byte[] bytes = File.ReadAllBytes(fullPath);
		if (bytes.Length == 0)
			return tags;
		if (settings != null && settings.encrypt)
			bytes = Decrypt(bytes, settings.encryptionPassword);
		using (var reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
		{
			byte[] magic = reader.ReadBytes(Magic.Length);
			for (int i = 0; i < Magic.Length; i++)
			{
				if (magic.Length != Magic.Length || magic[i] != Magic[i])
					throw new IOException("ES2: " + fullPath + " is not an Easy Save file, or the password is wrong.");
			}
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string tag = reader.ReadString();
				string type = reader.ReadString();
				string json = reader.ReadString();
				tags[tag] = new KeyValuePair<string, string>(type, json);
			}
		}
		return tags;
	}

	internal static void Store(string fullPath, ES2Settings settings, Dictionary<string, KeyValuePair<string, string>> tags)
	{
		var stream = new MemoryStream();
		using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
		{
			writer.Write(Magic);
			writer.Write(tags.Count);
			foreach (var pair in tags)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value.Key);
				writer.Write(pair.Value.Value);
			}
		}
		byte[] bytes = stream.ToArray();
		if (settings != null && settings.encrypt)
			bytes = Encrypt(bytes, settings.encryptionPassword);
		string dir = Path.GetDirectoryName(fullPath);
		if (!string.IsNullOrEmpty(dir))
			Directory.CreateDirectory(dir);
		// Written beside the file first, then moved over it, so a failed write keeps the old save.
		string temp = fullPath + ".tmp";
		File.WriteAllBytes(temp, bytes);
		File.Move(temp, fullPath, true);
	}

	private static byte[] DeriveKey(string password, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(password ?? string.Empty, salt, 10000, HashAlgorithmName.SHA256, 32);
	}

	private static byte[] Encrypt(byte[] plain, string password)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16);
		using (Aes aes = Aes.Create())
		{
			aes.Key = DeriveKey(password, salt);
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(plain, aes.IV);
			byte[] result = new byte[salt.Length + aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(salt, 0, result, 0, salt.Length);
			Buffer.BlockCopy(aes.IV, 0, result, salt.Length, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, result, salt.Length + aes.IV.Length, cipher.Length);
			return result;
		}
	}

	private static byte[] Decrypt(byte[] data, string password)
	{
		if (data.Length < 32)
			throw new IOException("ES2: the encrypted file is too short.");
		byte[] salt = new byte[16];
		byte[] iv = new byte[16];
		Buffer.BlockCopy(data, 0, salt, 0, 16);
		Buffer.BlockCopy(data, 16, iv, 0, 16);
		using (Aes aes = Aes.Create())
		{
			aes.Key = DeriveKey(password, salt);
			try
			{
				return aes.DecryptCbc(new ReadOnlySpan<byte>(data, 32, data.Length - 32), iv);
			}
			catch (CryptographicException)
			{
				throw new IOException("ES2: the file could not be decrypted; the password is wrong or the file is damaged.");
			}
		}
	}
}

/// <summary>
/// Collects tagged values and writes them to the file on Save.
/// </summary>
public class ES2Writer : IDisposable
{
	private readonly string fullPath;
	private readonly ES2Settings settings;
	private readonly Dictionary<string, KeyValuePair<string, string>> pending = new Dictionary<string, KeyValuePair<string, string>>();
	private bool disposed;

	private ES2Writer(string path, ES2Settings settings)
	{
		fullPath = ES2File.FullPath(path);
		this.settings = settings ?? new ES2Settings();
	}

	public static ES2Writer Create(string path, ES2Settings settings)
	{
		return new ES2Writer(path, settings);
	}

	public void Write<T>(T data, string tag)
	{
		if (disposed)
			throw new ObjectDisposedException("ES2Writer");
		if (string.IsNullOrEmpty(tag))
			throw new ArgumentException("ES2: a value needs a tag");
		pending[tag] = new KeyValuePair<string, string>(typeof(T).FullName, JsonSerializer.Serialize(data, ES2File.JsonOptions));
	}

	/// <summary>
	/// Writes the collected tags. With checkForOverwrite the other tags already in the file are
	/// kept (same-named ones replaced); without it the file holds only this writer's tags.
	/// </summary>
	public void Save(bool checkForOverwrite)
	{
		if (disposed)
			throw new ObjectDisposedException("ES2Writer");
		var tags = checkForOverwrite ? ES2File.Load(fullPath, settings) : new Dictionary<string, KeyValuePair<string, string>>();
		foreach (var pair in pending)
			tags[pair.Key] = pair.Value;
		ES2File.Store(fullPath, settings, tags);
		pending.Clear();
	}

	public void Dispose()
	{
		disposed = true;
		pending.Clear();
	}
}

/// <summary>
/// Reads tagged values from a file written by ES2Writer. The file is read on the first access,
/// so a missing or unreadable file surfaces as an exception from Read/TagExists.
/// </summary>
public class ES2Reader : IDisposable
{
	private readonly string fullPath;
	private readonly ES2Settings settings;
	private Dictionary<string, KeyValuePair<string, string>> tags;
	private bool disposed;

	private ES2Reader(string path, ES2Settings settings)
	{
		fullPath = ES2File.FullPath(path);
		this.settings = settings ?? new ES2Settings();
	}

	public static ES2Reader Create(string path, ES2Settings settings)
	{
		return new ES2Reader(path, settings);
	}

	private Dictionary<string, KeyValuePair<string, string>> Tags
	{
		get
		{
			if (disposed)
				throw new ObjectDisposedException("ES2Reader");
			if (tags == null)
			{
				if (!File.Exists(fullPath))
					throw new FileNotFoundException("ES2: no save file at " + fullPath, fullPath);
				tags = ES2File.Load(fullPath, settings);
			}
			return tags;
		}
	}

	public bool TagExists(string tag)
	{
		if (!File.Exists(fullPath))
			return false;
		return Tags.ContainsKey(tag);
	}

	public T Read<T>(string tag)
	{
		KeyValuePair<string, string> entry;
		if (!Tags.TryGetValue(tag, out entry))
			throw new KeyNotFoundException("ES2: tag '" + tag + "' is not in " + fullPath);
		return JsonSerializer.Deserialize<T>(entry.Value, ES2File.JsonOptions);
	}

	public void Dispose()
	{
		disposed = true;
		tags = null;
	}
}

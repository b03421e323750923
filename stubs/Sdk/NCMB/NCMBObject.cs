// Stand-in for the NIFTY Cloud mobile backend SDK (NCMB): objects kept by class name and id in a file of the backend's own (NCMB_DATA_PATH), callbacks answered at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace NCMB
{
	/// <summary>
	/// A backend error: an NCMB error code (e.g. E404001) and its message.
	/// </summary>
	public class NCMBException : Exception
	{
		public string ErrorCode { get; private set; }

		public NCMBException(string errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public override string ToString()
		{
			return "NCMBException(" + ErrorCode + "): " + Message;
		}
	}

	/// <summary>
	/// The backend's data store: per class name, the saved fields of each object by object id. It
	/// lives on the "server", not on the device: a file in the folder named by the environment
	/// variable NCMB_DATA_PATH (else a folder of its own under the user's local data folder), read
	/// for each call and written after each change, so every install on the machine shares it.
	/// </summary>
	internal static class NCMBStore
	{
		private static readonly object gate = new object();
		private static Dictionary<string, Dictionary<string, Dictionary<string, object>>> classes;

		private static string FilePath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("NCMB_DATA_PATH");
				if (string.IsNullOrEmpty(folder))
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ncmb-standin");
				return Path.Combine(folder, "NCMBStore.json");
			}
		}

		/// <summary>
		/// The objects of a class as the file holds them now (string, number and bool fields).
		/// </summary>
		private static Dictionary<string, Dictionary<string, object>> Class(string className)
		{
			classes = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
			if (File.Exists(FilePath))
			{
				var stored = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, JsonElement>>>>(File.ReadAllText(FilePath));
				foreach (var storedClass in stored)
				{
					var objects = new Dictionary<string, Dictionary<string, object>>();
					foreach (var storedObject in storedClass.Value)
					{
						var fields = new Dictionary<string, object>();
						foreach (var field in storedObject.Value)
							fields[field.Key] = Plain(field.Value);
						objects[storedObject.Key] = fields;
					}
					classes[storedClass.Key] = objects;
				}
			}
			Dictionary<string, Dictionary<string, object>> found;
			if (!classes.TryGetValue(className, out found))
			{
				found = new Dictionary<string, Dictionary<string, object>>();
				classes[className] = found;
			}
			return found;
		}

		private static object Plain(JsonElement value)
		{
			long number;
			switch (value.ValueKind)
			{
			case JsonValueKind.String: return value.GetString();
			case JsonValueKind.Number: return value.TryGetInt64(out number) ? (object)number : value.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		/// <summary>
		/// Writes what Class read, with the caller's change.
		/// </summary>
		private static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath + ".new", JsonSerializer.Serialize(classes));
			File.Move(FilePath + ".new", FilePath, true);
		}

		internal static string NewId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 16);
		}

		internal static void Put(string className, string objectId, Dictionary<string, object> fields)
		{
			lock (gate)
			{
				Class(className)[objectId] = new Dictionary<string, object>(fields);
				Write();
			}
		}

		/// <summary>
		/// A copy of the stored fields of one object, or null when there is none.
		/// </summary>
		internal static Dictionary<string, object> Get(string className, string objectId)
		{
			lock (gate)
			{
				Dictionary<string, object> stored;
				return Class(className).TryGetValue(objectId, out stored) ? new Dictionary<string, object>(stored) : null;
			}
		}

		internal static bool Remove(string className, string objectId)
		{
			lock (gate)
			{
				if (!Class(className).Remove(objectId))
					return false;
				Write();
				return true;
			}
		}

		/// <summary>
		/// Copies of the stored objects of a class, in the order they were first saved.
		/// </summary>
		internal static List<KeyValuePair<string, Dictionary<string, object>>> All(string className)
		{
			lock (gate)
			{
				var result = new List<KeyValuePair<string, Dictionary<string, object>>>();
				foreach (var pair in Class(className))
					result.Add(new KeyValuePair<string, Dictionary<string, object>>(pair.Key, new Dictionary<string, object>(pair.Value)));
				return result;
			}
		}
	}

	/// <summary>
	/// One data-store object: a class name, an object id once saved, and its fields.
	/// </summary>
	public class NCMBObject
	{
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public string ClassName { get; private set; }

		public string ObjectId { get; set; }

		public NCMBObject(string className)
		{
			if (string.IsNullOrEmpty(className))
				throw new NCMBException("E400001", "className is empty");
			ClassName = className;
		}

		public object this[string key]
		{
			get
			{
				object value;
				if (!fields.TryGetValue(key, out value))
					throw new KeyNotFoundException("NCMBObject " + ClassName + " has no key " + key);
				return value;
			}
			set
			{
				fields[key] = value;
			}
		}

		/// <summary>
		/// Creates the object (new id) or updates the stored one by its id; the callback gets null
		/// on success.
		/// </summary>
		public void Save(NCMBCallback callback)
		{
			NCMBException error = null;
			if (string.IsNullOrEmpty(ObjectId))
			{
				ObjectId = NCMBStore.NewId();
				NCMBStore.Put(ClassName, ObjectId, fields);
			}
			else if (NCMBStore.Get(ClassName, ObjectId) != null)
			{
				var merged = NCMBStore.Get(ClassName, ObjectId);
				foreach (var pair in fields)
					merged[pair.Key] = pair.Value;
				NCMBStore.Put(ClassName, ObjectId, merged);
			}
			else
			{
				error = new NCMBException("E404001", "No data available: " + ClassName + "/" + ObjectId);
			}
			if (callback != null)
				callback(error);
		}

		public void DeleteAsync(NCMBCallback callback)
		{
			NCMBException error = null;
			if (string.IsNullOrEmpty(ObjectId) || !NCMBStore.Remove(ClassName, ObjectId))
				error = new NCMBException("E404001", "No data available: " + ClassName + "/" + ObjectId);
			if (callback != null)
				callback(error);
		}
	}

	/// <summary>
	/// A search over one class: equality conditions, answered from the store.
	/// </summary>
	public class NCMBQuery<T> where T : NCMBObject
	{
		private readonly string className;
		private readonly Dictionary<string, object> equalTo = new Dictionary<string, object>();

		public NCMBQuery(string className)
		{
			this.className = className;
		}

		public NCMBQuery<T> WhereEqualTo(string key, object value)
		{
			equalTo[key] = value;
			return this;
		}

		public void Find(NCMBQueryCallback<T> callback)
		{
			var found = new List<T>();
			foreach (var pair in NCMBStore.All(className))
			{
				bool match = true;
				foreach (var condition in equalTo)
				{
					object value;
					if (!pair.Value.TryGetValue(condition.Key, out value) || !object.Equals(value, condition.Value))
					{
						match = false;
						break;
					}
				}
				if (!match)
					continue;
				NCMBObject obj = new NCMBObject(className);
				obj.ObjectId = pair.Key;
				foreach (var field in pair.Value)
					obj.fields[field.Key] = field.Value;
				found.Add((T)obj);
			}
			if (callback != null)
				callback(found, null);
		}
	}

	/// <summary>
	/// A backend user: sign-up registers the name and password (kept with the user in the store),
	/// log-in checks them.
	/// </summary>
	public class NCMBUser : NCMBObject
	{
		private const string UserClass = "user";

		private static readonly object gate = new object();

		/// <summary>
		/// The stored fields of the user of that name, or null.
		/// </summary>
		private static Dictionary<string, object> Stored(string name)
		{
			foreach (var pair in NCMBStore.All(UserClass))
			{
				object value;
				if (pair.Value.TryGetValue("userName", out value) && (string)value == name)
					return pair.Value;
			}
			return null;
		}

		public NCMBUser() : base(UserClass)
		{
		}

		public string UserName
		{
			get
			{
				object value;
				return fields.TryGetValue("userName", out value) ? (string)value : null;
			}
			set
			{
				fields["userName"] = value;
			}
		}

		public string Password { get; set; }

		public void SignUpAsync(Action<NCMBException> callback)
		{
			NCMBException error = null;
			lock (gate)
			{
				if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
					error = new NCMBException("E400002", "userName and password are required");
				else if (Stored(UserName) != null)
					error = new NCMBException("E409001", "userName is duplicated: " + UserName);
				else
				{
					ObjectId = NCMBStore.NewId();
					var stored = new Dictionary<string, object>(fields);
					stored["password"] = Password;
					NCMBStore.Put(UserClass, ObjectId, stored);
				}
			}
			if (callback != null)
				callback(error);
		}

		public static void LogInAsync(string name, string password, Action<NCMBException> callback)
		{
			NCMBException error = null;
			lock (gate)
			{
				var stored = name == null ? null : Stored(name);
				object storedPassword;
				if (stored == null || !stored.TryGetValue("password", out storedPassword) || (string)storedPassword != password)
					error = new NCMBException("E401002", "Authentication error: wrong userName or password");
			}
			if (callback != null)
				callback(error);
		}
	}
}

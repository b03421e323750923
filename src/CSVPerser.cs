/*
 * Loads CSV text assets and fills dictionaries of objects by reflection. The first row names
 * properties, and each later row becomes one new object whose properties are set from the matching
 * columns. Adjacent repeated column names fill successive slots of an int[] or string[] property,
 * which the object must already hold. The static Perse builds string keys joined by "_", Perse2
 * builds int keys from one property, and the generic class does the same work as a coroutine
 * spread over frames, exposing ParsedDatas and IsReady.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Collections;

public class CSVPerser
{
	public CSVPerser ()
	{
	}

	/// <summary>
	/// Resolves fileName under the Resources path "Datas/master/" and hands the asset to the
	/// TextAsset overload; a missing asset is logged and the dictionary is left unchanged.
	/// </summary>
	public static void Perse<T> (string fileName, Dictionary<string, T> dictionary, string[] keys) where T : class, new()
	{
		string path = "Datas/master/" + fileName;
		TextAsset csv = Resources.Load (path) as TextAsset;

		if (csv == null) {
			Debug.LogError ("File Not Found! filename : " + path) ;
			return;
		}

		Perse<T> (csv, dictionary, keys);
	}

	public static void Perse<T> (TextAsset csv, Dictionary<string, T> dictionary, string[] keys) where T : class, new()
	{
		Type type = typeof(T);

		List<string> keyList = new List<string> ();
		// Maps each header name to a property declared on T itself (inherited ones are not found,
		// because of DeclaredOnly); a name with no property maps to null, so rows skip that column
		// with a logged error.
		Dictionary<string, PropertyInfo> propatyList = new Dictionary<string, PropertyInfo> ();

		using (var reader = new StringReader (csv.text)) {
			if (reader.Peek () > -1) {
				string line = reader.ReadLine ();
				string[] values = line.Split (',');
		
				foreach (string val in values) {
				
					keyList.Add (val);
					PropertyInfo propertynfo = type.GetProperty (val, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					// A name repeated for array slots is looked up once, while keyList keeps every
					// occurrence so column positions stay aligned with row values.
					if (!propatyList.ContainsKey (val)) {
						propatyList.Add (val, propertynfo);
					}
				}
			}

			while (reader.Peek () > -1) {
				
				string line = reader.ReadLine ();
				
			

				int count = line.Length;
				// Counts quotes by comparing the length before and after removing them; an odd
				// count means a quoted field holds a line break, so following lines are appended
				// until the quotes balance or the text ends. Example: a,"x has one quote, so the
				// next line y" is joined to give a,"x\ny" with two.
				while ((count - line.Replace ("\"", string.Empty).Length) % 2 == 1) {
					if (reader.Peek () > -1)
					{
						// 上の行とあわせて改行する
						line += "\n" + reader.ReadLine ();
						count = line.Length;
					}else
						break;
				}
				// Quotes are removed before splitting, so a comma inside a quoted field still
				// splits it into separate values.
				line = line.Replace ("\"", string.Empty);
				string[] values = line.Split (',');

				T data = new T ();

				string beforeKey = string.Empty;
				int arrayIndex = 0;
				for (int i = 0; i < keyList.Count; i++) {
					string key = keyList [i];

					PropertyInfo propatynfo = propatyList [key];
					if (propatynfo == null) {
						Debug.LogError ("PropertyInfo Is Null Name = " + key + i.ToString ());
						continue;
					}

					// arrayIndex counts position within a run of identical adjacent headers:
					// id,item,item,item gives the item columns slots 0, 1 and 2; a name
					// reappearing later, not adjacent, starts again at 0.
					if (beforeKey == key) {
						arrayIndex ++;
					} else {
						arrayIndex = 0;
					}

					if (propatynfo.PropertyType == typeof(int)) {
						int val ;
						
						// Empty or non-numeric cells become 0.
						if(!int.TryParse (values [i], out val))
							val = 0;

						propatynfo.SetValue (data, val, null);
					} else if (propatynfo.PropertyType == typeof(bool)) {
						bool val ;
						// Accepts "true"/"false" text; otherwise an integer cell maps 0 to false
						// and any other number to true, and anything else is false, so "2" gives
						// true and "yes" gives false.
						if (!bool.TryParse (values [i].ToString (), out val)) {
							int num;
							if (int.TryParse (values [i].ToString (), out num)) {
								if (num == 0) {
									val = false;
								} else {
									val = true;
								}
							} else {
								val = false;
							}
						}
						
						propatynfo.SetValue (data, val, null);
					} else if (propatynfo.PropertyType == typeof(int[])) {

						// The array is read from the new object and written in place, so T's
						// constructor must allocate it at least as long as the run of columns with
						// this name.
						int[] valList = propatynfo.GetValue (data, null) as int[];

						int val ;
						if(!int.TryParse (values [i], out val))
							val = 0;
						
						valList [arrayIndex] = val;

					} else if (propatynfo.PropertyType == typeof(string[])) {
						
						string[] valList = propatynfo.GetValue (data, null) as string[];
						valList [arrayIndex] = values [i].ToString ();

					} else {
					
						if (i >= values.Length) {
							Debug.Log (key + i.ToString () + propatynfo.Name) ;
						} 
						
						// Every other property type receives the raw string, so SetValue succeeds
						// only for string-typed properties.
						propatynfo.SetValue (data, values [i].ToString (), null);
					}

					beforeKey = key;
				}

				// Joins the key properties' values with "_": keys {"id","lv"} with id 3 and lv 2
				// give "3_2".
				string dicKey = string.Empty;

				for (int i = 0; i < keys.Length; i++) {
					if (i > 0) {
						dicKey += "_";
					}

					PropertyInfo propatynfo = type.GetProperty (keys [i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					if (propatynfo == null) {
						Debug.LogError ("PropertyInfo Is Null Name = " + keys[i] + i.ToString ());
						continue;
					}
					
					// Reads back the converted property, so an int key column holding "abc"
					// contributes "0".
					dicKey += propatynfo.GetValue (data, null).ToString();
				}
				
				// Dictionary.Add throws on a duplicate key, which ends parsing of the remaining
				// rows.
				dictionary.Add (dicKey, data);

			}

			keyList.Clear ();
		}

	}

	/// <summary>
	/// Same resource lookup as Perse, for dictionaries keyed by int.
	/// </summary>
	public static void Perse2<T> (string fileName, Dictionary<int, T> dictionary, string[] keys) where T : class, new()
	{
		string path = "Datas/master/" + fileName;
		TextAsset csv = Resources.Load (path) as TextAsset;

		if (csv == null) {
			Debug.LogError ("File Not Found! filename : " + path) ;
			return;
		}
		
		Perse2<T>(csv, dictionary, keys);
	}

	/// <summary>
	/// Unlike Perse, rows are split directly without joining quoted line breaks or removing quotes,
	/// and each property is looked up again for every cell.
	/// </summary>
	public static void Perse2<T> (TextAsset csv, Dictionary<int, T> dictionary, string[] keys) where T : class, new()
	{
		List<string> keyList = new List<string> ();
		
		using (var reader = new StringReader (csv.text)) {
			if (reader.Peek () > -1) {
				string line = reader.ReadLine ();
				string[] values = line.Split (',');
				
				foreach (string val in values) {
					
					keyList.Add (val);
				}
			}
			
			while (reader.Peek () > -1) {
				
				string line = reader.ReadLine ();
				
				string[] values = line.Split (',');
				
				T data = new T ();

				Type type = typeof(T);
				string beforeKey = string.Empty;
				int arrayIndex = 0;
				for (int i = 0; i < keyList.Count; i++) {
					string key = keyList [i];
					
					PropertyInfo propatynfo = type.GetProperty (key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					if (propatynfo == null) {
						Debug.LogError ("PropertyInfo Is Null Name = " + key + i.ToString ());
						continue;
					}


					if (beforeKey == key) {
						arrayIndex ++;
					} else {
						arrayIndex = 0;
					}
					
					if(propatynfo.PropertyType == typeof(int)) {
						int val ;
						
						if(!int.TryParse (values[i], out val))
							val = 0;
						
						propatynfo.SetValue(data, val, null);
					} else if (propatynfo.PropertyType == typeof(bool)) {
						bool val ;
						if ( ! bool.TryParse (values [i].ToString (), out val)) {
							int num;
							if (int.TryParse (values [i].ToString (), out num)) {
								if (num == 0) {
									val = false;
								} else {
									val = true;
								}
							} else {
								val = false;
							}
						}
						
						propatynfo.SetValue (data, val, null);
					} else if (propatynfo.PropertyType == typeof(int[])) {
						
						int[] valList = propatynfo.GetValue (data, null) as int[];
						
						int val ;
						if(!int.TryParse (values [i], out val))
							val = 0;
						
						valList [arrayIndex] = val;
						
					} else if (propatynfo.PropertyType == typeof(string[])) {
						
						string[] valList = propatynfo.GetValue (data, null) as string[];
						valList [arrayIndex] = values [i].ToString ();
						
					} else {
						
						if (i >= values.Length) {
							Debug.Log (key + i.ToString () + propatynfo.Name) ;
						} 
						
						propatynfo.SetValue (data, values [i].ToString (), null);
					}
					
					beforeKey = key;
				}

				// Only keys[0] is used and must name an int property whose value becomes the key;
				// further keys are just logged, and if none resolves the key stays 0.
				int dicKey = 0;
				for (int i = 0; i < keys.Length; i++) {
					if (i > 0) {
						Debug.LogError ("PropertyInfo Is Null Name = " + keys[i] + i.ToString ());
						continue;
					}

					PropertyInfo propatynfo = type.GetProperty (keys [i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
					if (propatynfo == null) {
						Debug.LogError ("PropertyInfo Is Null Name = " + keys[i] + i.ToString ());
						continue;
					}

					dicKey = (int)propatynfo.GetValue (data, null);
				}
				
				dictionary.Add (dicKey, data);
			}
			
			keyList.Clear ();
		}
		
	}
}

/// <summary>
/// Parse starts parseCoroutine on a MonoBehaviour, which fills ParsedDatas row by row and sets
/// IsReady once every row is stored.
/// </summary>
public class CSVPerser<TKey,TValue> where TValue : class, new(){
	
	/// <summary>
	/// Default number of rows parsed before yielding a frame.
	/// </summary>
	public const int READ_LINE_ON_FRAME = 2000;
	
	enum propertyType{
		String,
		Int,
		Float,
		Boolean,
		StringArray,
		IntArray,
	}
	/// <summary>
	/// Keyed by the property type's Type.Name; a property whose type name is absent makes the
	/// header lookup throw KeyNotFoundException.
	/// </summary>
	readonly Dictionary<string,propertyType> propertyTypeList = new Dictionary<string,propertyType>(){
		{"String",propertyType.String},
		{"Int32",propertyType.Int},
		{"Float",propertyType.Float},
		{"Boolean",propertyType.Boolean},
		{"String[]",propertyType.StringArray},
		{"Int32[]",propertyType.IntArray},
	};
	
	public CSVPerser(){
		parsedDatas = new Dictionary<TKey, TValue>();
		ParseReadLineOnFrame = READ_LINE_ON_FRAME;
	}

	private Dictionary<TKey,TValue> parsedDatas;
	public Dictionary<TKey,TValue> ParsedDatas{
		get{
			return this.parsedDatas;
		}
	}
	/// <summary>
	/// A negative value disables yielding, so all rows are parsed in one frame after the initial
	/// yield.
	/// </summary>
	public int ParseReadLineOnFrame{ set; get; }
	public bool IsReady{ get; private set; }
	
	bool parsing = false;
	public void Parse (MonoBehaviour updater, TextAsset csv, string[] keys) {
		// A second call while parsing is ignored rather than restarting the coroutine.
		if (parsing)	return;
		updater.StartCoroutine (parseCoroutine (csv, keys));
	}
	
	private IEnumerator parseCoroutine (TextAsset csv, string[] keys) {
		
		parsing = true;
		// Results and IsReady are reset before the first yield, so readers see an empty, not-ready
		// table until the whole file is done.
		this.parsedDatas.Clear ();
		IsReady = false;
		
		yield return null;
		
		float debugTime = Time.realtimeSinceStartup;
		
		List<string> keyList = new List<string> ();
		
		List<PropertyInfo> propatyList = new List<PropertyInfo> ();
		List<propertyType> typeList = new List<propertyType> ();
		
		// Column of a "description" header, whose "<br>" markers become newlines in every row; -1
		// when absent.
		int descriptionIndex = -1;
		
		int readLineNum = 0;
		using (var reader = new StringReader (csv.text)) {
			// 一番上のkeyの行はデータのパラメータ名になっている
			if (reader.Peek () > -1) {
				string line = reader.ReadLine ();
				string[] values = line.Split (',');
				
				Type type = typeof(TValue);
				
				foreach (string val in values) {
					
					// Inherited properties are found here, unlike in the static methods; an
					// unknown header ends the coroutine before any row is read.
					PropertyInfo propertynfo = type.GetProperty (val, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
					if (propertynfo == null) {
						Debug.LogError (csv.name + "File Error. PropertyInfo Is Null Name = " + val);
						yield break;
					}
					
					if (val == "description") {
						descriptionIndex = keyList.Count;
					}
					
					keyList.Add (val);
					propatyList.Add (propertynfo);
					// Caches each column's conversion case so rows only convert values.
					typeList.Add (propertyTypeList [propertynfo.PropertyType.Name]);
				}
			}
			
			while (reader.Peek () > -1) {
				
				string line = reader.ReadLine ();
				
				string[] values = line.Split (',');
				
				
				if(descriptionIndex >= 0){
					values[descriptionIndex] = values[descriptionIndex].Replace("<br>", Environment.NewLine);
				}
				
				TValue data = new TValue ();
				
				string beforeKey = string.Empty;
				int arrayIndex = 0;
				for (int i = 0; i < keyList.Count; i++) {
					string key = keyList [i];
					if (beforeKey == key) {
						arrayIndex ++;
					} else {
						arrayIndex = 0;
					}
					
					PropertyInfo propatynfo = propatyList [i];
					propertyType type = typeList [i];
					string value = values [i];
					
					setValueFromPropertyInfo (propatynfo, type, data, value, arrayIndex);
					
					beforeKey = key;
				}
				
				// The key is built from raw cell strings, not from converted property values.
				TKey dictionaryKey = createPrimeryKey(values, keys, keyList);
				try{
					this.parsedDatas.Add (dictionaryKey, data);
				}catch(Exception e){
					Debug.LogError ("exception happen. key="+dictionaryKey.ToString());
					Debug.LogException (e, null);
					yield break;
				}
				
				
				//途中でフレームを明けて処理する
				readLineNum++;
				// With the default 2000, a 5000-row file is parsed over three frames after the
				// initial yield.
				if(ParseReadLineOnFrame >= 0 && readLineNum >= ParseReadLineOnFrame){
					yield return null;
					readLineNum = 0;
				}
			}
		}

		IsReady = true;
		parsing = false;
		
		// Timing spans all yielded frames, so the logged duration is wall time, not only parsing
		// work.
		if(Time.realtimeSinceStartup - debugTime > 0.1f){
			Debug.Log("csvPerseTime : " + csv.name +" :: " + (Time.realtimeSinceStartup - debugTime));
		}
	}
	
	/// <summary>
	/// Converts one cell using the cached column case; the array cases write slot arrayIndex of the
	/// array the object already holds.
	/// </summary>
	private void setValueFromPropertyInfo(PropertyInfo propertynfo, propertyType type, TValue obj, string value, int arrayIndex){
		switch(type) {
		case propertyType.Int: {
			int val ;
			if(!int.TryParse (value, out val))
				val = 0;
			
			propertynfo.SetValue (obj, val, null);
			break;
		}
		case propertyType.Boolean: {
			bool val ;
			if ( ! bool.TryParse (value.ToString (), out val)) {
				int num;
				if (int.TryParse (value.ToString (), out num)) {
					if (num == 0) {
						val = false;
					} else {
						val = true;
					}
				} else {
					val = false;
				}
			}
			
			propertynfo.SetValue (obj, val, null);
			break;
		}
		case propertyType.Float: {
			float val ;
			// float.TryParse uses the current culture's number format; failures give 0.
			if(!float.TryParse (value, out val))
				val = 0;
			
			propertynfo.SetValue (obj, val, null);
			break;
		}
		case propertyType.IntArray: {
			
			int[] valList = propertynfo.GetValue (obj, null) as int[];
			
			int val ;
			if(!int.TryParse (value, out val))
				val = 0;
			
			valList [arrayIndex] = val;
			break;
		}
		case propertyType.StringArray: {
			
			string[] valList = propertynfo.GetValue (obj, null) as string[];
			valList [arrayIndex] = value.ToString ();
			
			break;
		}
		default: {
			propertynfo.SetValue (obj, value.ToString (), null);
			break;
		}
		}
	}
	
	/// <summary>
	/// For string keys, key columns are joined with "_", and a key name absent from the header must
	/// be written "name=value" and contributes the part after "=": keys {"id","type=1"} with id 7
	/// give "7_1". Otherwise only keys[0] is used, parsed by int.Parse, so TKey must be int and a
	/// non-numeric cell throws FormatException.
	/// </summary>
	private TKey createPrimeryKey(string[] values, string[] keys, List<string> keyList){
		TKey dicKey = default(TKey);
		
		int index = 0;
		string dicKeyString = string.Empty;
		
		var keyType = typeof(TKey);
		
		// stringならプライマリキーをstringに変えて格納する
		if(keyType == typeof(string)){
		
			for (int i = 0; i < keys.Length; i++) {
				if (i > 0) {
					dicKeyString += "_";
				}
				
				index = keyList.IndexOf (keys [i]);
				
				if (index < 0) {
					//keyListにキーが見つからないならキーにデフォルト値をセットする
					dicKeyString += keys [i].Split ('=') [1];
				}
				else {
					dicKeyString += values [index];
				}
			}
			dicKey = (TKey)(object)dicKeyString;
		
		}else{
		
			index = keyList.IndexOf (keys [0]);
			dicKeyString = values [index];
			dicKey = (TKey)(object)int.Parse( dicKeyString );
		}
			
		return dicKey;
	}
}

// Stand-in for UnityEngine.PlayerPrefs, lets the project's code run here.
// Values live in memory; when the Player sets FilePath they are loaded from and written to that file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object sLock = new object();
		static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();
		static string sFilePath;

		// file under Application.persistentDataPath, set by the Player; null keeps values in memory only
		public static string FilePath
		{
			get { return sFilePath; }
			set
			{
				lock (sLock)
				{
					sFilePath = value;
					sValues.Clear();
					if (!string.IsNullOrEmpty(value) && File.Exists(value))
						Load(File.ReadAllText(value));
				}
			}
		}

		static void Load(string json)
		{
			// each entry: key -> [type, value], type i / f / s
			var d = JsonSerializer.Deserialize<Dictionary<string, string[]>>(json);
			foreach (var kv in d)
			{
				string v = kv.Value[1];
				switch (kv.Value[0])
				{
					case "i": sValues[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "f": sValues[kv.Key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					default: sValues[kv.Key] = v; break;
				}
			}
		}

		public static void Save()
		{
			lock (sLock)
			{
				if (string.IsNullOrEmpty(sFilePath)) return;
				var d = new Dictionary<string, string[]>();
				foreach (var kv in sValues)
				{
					if (kv.Value is int i) d[kv.Key] = new[] { "i", i.ToString(CultureInfo.InvariantCulture) };
					else if (kv.Value is float f) d[kv.Key] = new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) };
					else d[kv.Key] = new[] { "s", (string)kv.Value };
				}
				string dir = Path.GetDirectoryName(Path.GetFullPath(sFilePath));
				Directory.CreateDirectory(dir);
				File.WriteAllText(sFilePath, JsonSerializer.Serialize(d));
			}
		}

		static void Set(string key, object value)
		{
			lock (sLock)
			{
				sValues[key] = value;
				// Every Set writes the whole file at once in this stub, whereas Unity keeps
				// changes in memory and writes them to disk only on Save or when the application
				// quits.
				Save();
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (sLock)
				return sValues.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }

		public static bool HasKey(string key)
		{
			lock (sLock) return sValues.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (sLock)
			{
				if (sValues.Remove(key)) Save();
			}
		}
	}
}

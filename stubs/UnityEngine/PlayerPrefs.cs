// Stand-in for Unity's PlayerPrefs (UnityEngine): saved values in a file under
// Application.persistentDataPath, written as each value is set, so they survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's PlayerPrefs, this stub has no HasKey or DeleteKey.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string loadedFrom;

		/// <summary>
		/// Unity keeps these values in a platform store, such as the registry on Windows, rather
		/// than in a text file like this one.
		/// </summary>
		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		// Each line is "kind<TAB>key<TAB>value" with tabs, newlines and backslashes escaped.
		static void Load()
		{
			string path = FilePath;
			if (path == loadedFrom)
			{
				return;
			}
			loadedFrom = path;
			values.Clear();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3)
				{
					values[Unescape(parts[1])] = parts[0] + Unescape(parts[2]);
				}
			}
		}

		/// <summary>
		/// Unity holds set values in memory until Save or quitting, while here every set rewrites
		/// the whole file at once.
		/// </summary>
		static void Save(string key, char kind, string value)
		{
			Load();
			values[key] = kind + value;
			Save();
		}

		public static void Save()
		{
			Load();
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
			{
				text.Append(pair.Value[0]).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Substring(1))).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, text.ToString(), Encoding.UTF8);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					result.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					result.Append(s[i]);
				}
			}
			return result.ToString();
		}

		static string Stored(string key, char kind)
		{
			Load();
			string value;
			return values.TryGetValue(key, out value) && value[0] == kind ? value.Substring(1) : null;
		}

		public static void SetString(string key, string value)
		{
			Save(key, 's', value ?? string.Empty);
		}

		public static void SetInt(string key, int value)
		{
			Save(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Save(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		// Unity's native call hands a null default back as an empty string.
		public static string GetString(string key, string defaultValue)
		{
			return Stored(key, 's') ?? defaultValue ?? string.Empty;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string stored = Stored(key, 'i');
			return stored == null ? defaultValue : int.Parse(stored, CultureInfo.InvariantCulture);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string stored = Stored(key, 'f');
			return stored == null ? defaultValue : float.Parse(stored, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void DeleteAll()
		{
			Load();
			values.Clear();
			Save();
		}
	}
}

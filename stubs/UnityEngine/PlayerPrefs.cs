// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in a text file at PlayerPrefs.path.
// One key a line: "i", "f" or "s", a tab, the key, a tab, the value; \ tab CR LF escaped as \\ \t \r \n.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string file = "PlayerPrefs.txt";

		/// <summary>
		/// Unity's PlayerPrefs has no such member: here setting it drops every value not yet saved,
		/// and the next read loads the new file.
		/// </summary>
		public static string path { get => file; set { file = value; prefs = null; } }

		static Dictionary<string, object> All
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(file)) return prefs;
				foreach (var line in File.ReadAllLines(file))
				{
					var p = line.Split('\t');
					if (p.Length != 3) continue;
					string k = Unescape(p[1]), v = Unescape(p[2]);
					var inv = CultureInfo.InvariantCulture;
					if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, inv, out var i)) prefs[k] = i;
					else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, inv, out var f)) prefs[k] = f;
					else if (p[0] == "s") prefs[k] = v;
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => All.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => All.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => All[key] = value;
		public static void SetFloat(string key, float value) => All[key] = value;
		public static void SetString(string key, string value) => All[key] = value ?? "";

		/// <summary>
		/// Only this method writes the file. Unity also writes preferences when the application
		/// quits, which this stub never does.
		/// </summary>
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in All)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		/// <summary>
		/// Unity's PlayerPrefs has no such member: this drops values set since the last Save, so
		/// the next read reloads the file.
		/// </summary>
		internal static void Reset() => prefs = null;

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
			}
			return sb.ToString();
		}
	}
}

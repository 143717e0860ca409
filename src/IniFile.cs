using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The progress file: plain ini text of "[section]" lines and "key=value" lines, kept in
/// Application.persistentDataPath. Both paths are read again on every use.
/// </summary>
public static class IniFile
{
	public static string txtpath {
		get { return Application.persistentDataPath; }
	}

	public static string path {
		get { return Path.Combine (txtpath, "progress.ini"); }
	}

	/// <summary>
	/// Returns the stored text, or null when the file, the section or the key is absent.
	/// </summary>
	public static string IniReadValue (string section, string key)
	{
		if (!File.Exists (path)) {
			return null;
		}
		string current = null;
		foreach (string raw in File.ReadAllLines (path)) {
			string line = raw.Trim ();
			if (IsSection (line)) {
				current = line.Substring (1, line.Length - 2);
				continue;
			}
			int eq = line.IndexOf ('=');
			if (current == section && eq > 0 && line.Substring (0, eq).Trim () == key) {
				return line.Substring (eq + 1).Trim ();
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the key's value, or adds the key at the end of its section (and the section at
	/// the end of the file), then saves the file.
	/// </summary>
	public static void IniWriteValue (string section, string key, string value)
	{
		List<string> lines = File.Exists (path) ? new List<string> (File.ReadAllLines (path)) : new List<string> ();
		string entry = key + "=" + value;
		string current = null;
		int insertAt = -1;
		for (int i = 0; i < lines.Count; i++) {
			string line = lines[i].Trim ();
			if (IsSection (line)) {
				current = line.Substring (1, line.Length - 2);
				if (current == section && insertAt < 0) {
					insertAt = i + 1;
				}
				continue;
			}
			if (current != section || line.Length == 0) {
				continue;
			}
			int eq = line.IndexOf ('=');
			if (eq > 0 && line.Substring (0, eq).Trim () == key) {
				lines[i] = entry;
				Save (lines);
				return;
			}
			insertAt = i + 1;
		}
		if (insertAt >= 0) {
			lines.Insert (insertAt, entry);
		}
		else {
			lines.Add ("[" + section + "]");
			lines.Add (entry);
		}
		Save (lines);
	}

	static bool IsSection (string line)
	{
		return line.Length > 1 && line[0] == '[' && line[line.Length - 1] == ']';
	}

	static void Save (List<string> lines)
	{
		Directory.CreateDirectory (txtpath);
		File.WriteAllLines (path, lines);
	}
}

/*
 * Appends timestamped messages to Log.dat in a per-platform folder, but only while CSData.logOn is
 * set.
 */
using UnityEngine;
using System;
using System.IO;

public  static class Log
{
	public static void Write(string msg)
	{	
		if (!CSData.logOn) {
			return;
		}	
		// The file is created on first use and appended to afterwards. Each entry ends with an
		// explicit \n plus WriteLine's own newline, so entries are separated by a blank line.
		string path = pathForDocumentsFile("Log.dat");		
		FileStream file = null;

		if (!File.Exists(path)) 
		{									
			file = new FileStream(path, FileMode.Create);
		} else 
		{
			file = File.Open(path, FileMode.Append);
		}
		StreamWriter writer = new StreamWriter(file);
		
		string log = string.Format("{0} : {1}\n", DateTime.Now.ToString(), msg);
		writer.WriteLine(log);
		writer.Close();
		file.Close();
	}
	
	/// <summary>
	/// On iPhone, the last five characters of dataPath are dropped, then its last path segment,
	/// before Documents is added. On Android, the parent of persistentDataPath is used. Elsewhere,
	/// c:/Log/ is trimmed to c:/Log, which gives c:/Log/Log.dat.
	/// </summary>
	private static string pathForDocumentsFile(string filename) 
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);
		} else {
			string path = "c:/Log/";
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);
		}
	}
	public static string Text { get; set; }
}

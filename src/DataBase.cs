/*
 * Sets up per-platform paths and copies bundled story data into a writable folder. Init must run
 * first, because every other method builds its paths from defaultPath and dynamicPath. FileConfig
 * writes a marker file that IsExistsFile checks, then copies twelve story folders one after
 * another through CopyPlotData.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class DataBase
{
	public static string curPlatform;

	public static float curVersion;

	public static bool verUpdate;

	private string curVerInfo;

	public static string version = "1.2.02";

	public static string servPath;

	public static string defaultPath;

	public static string dynamicPath;

	public static void Init()
	{
		Application.targetFrameRate = 0;
		NGUIDebug.Log("width:" + Screen.width + " hight:" + Screen.height);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			curPlatform = "IOS";
			defaultPath = "File:///" + Application.streamingAssetsPath;
			dynamicPath = Application.persistentDataPath + "/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			curPlatform = "Android";
			defaultPath = Application.streamingAssetsPath;
			dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
		}
		else
		{
			curPlatform = "Windows";
			defaultPath = "File:///" + Application.streamingAssetsPath;
			dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
		}
		NGUIDebug.Log("defaultPath:" + defaultPath + "\ndynamicPath:" + dynamicPath + "\ncurPlatform:" + curPlatform + "\nDeviceID:" + PlayerInfo.DeviceID);
	}

	public static bool IsExistsFile()
	{
		return ES2.Exists(dynamicPath + "Constellation.txt");
	}

	public static IEnumerator FileConfig()
	{
		// Writes the marker file before any story is copied.
		ES2.Save(PlayerInfo.DeviceID, dynamicPath + "Constellation.txt");
		Directory.CreateDirectory(dynamicPath + "/GameAsset/public");
		for (int i = 1; i < 13; i++)
		{
			// Yielding the inner coroutine makes each story finish before the next starts, so i
			// runs 1 to 12 in order.
			yield return CoroutineRunner.StartCoroutineRunner(CopyPlotData("/GameAsset/story_" + i + "/"));
			NGUIDebug.Log("story_" + i + "  OK");
			ViewFileConfig.ShowFileLabel("story_" + i + "  OK");
		}
	}

	public static void CopyFile(string file)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(file);
		// Example: file "a/b" reads Resources "a/b" and saves its text to dynamicPath + "a/b.txt".
		ES2.Save(textAsset.text, dynamicPath + file + ".txt");
	}

	private static IEnumerator CopyPlotAsset(string file)
	{
		WWW www = new WWW(defaultPath + file);
		yield return www;
		if (www.error != null)
		{
			NGUIDebug.Log("err:" + www.error);
		}
		File.WriteAllBytes(dynamicPath + file, www.bytes);
		www.assetBundle.Unload(true);
	}

	public static IEnumerator CopyPlotData(string file)
	{
		// Example: "/GameAsset/story_3/" reads ".../story_3/data", saves its "Progress" text as
		// ".../story_3/Progress.txt" and writes the raw bundle bytes beside it.
		WWW www = new WWW(defaultPath + file + "data");
		yield return www;
		AssetBundle assetBundle = www.assetBundle;
		TextAsset textAsset = assetBundle.LoadAsset<TextAsset>("Progress");
		ES2.Save(textAsset.text, dynamicPath + file + "Progress.txt");
		File.WriteAllBytes(dynamicPath + file + "data", www.bytes);
		// Unload(true) runs only after the Progress text has been saved, since it also releases
		// assets loaded from the bundle.
		www.assetBundle.Unload(true);
		www.Dispose();
	}
}

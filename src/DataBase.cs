using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Resolves platform paths and copies packaged story data from StreamingAssets into writable
/// storage on first run.
/// </summary>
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

	/// <summary>
	/// Must run before any other DataBase call, since every other method builds its paths from
	/// defaultPath and dynamicPath.
	/// </summary>
	public static void Init()
	{
		Application.targetFrameRate = 0;
		NGUIDebug.Log(new object[]
		{
			"width:" + Screen.width + " hight:" + Screen.height
		});
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DataBase.curPlatform = "IOS";
			// On these platforms WWW needs a file URL to read StreamingAssets; on Android the path
			// is already URL-ready.
			DataBase.defaultPath = "File:///" + Application.streamingAssetsPath;
			DataBase.dynamicPath = Application.persistentDataPath + "/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			DataBase.curPlatform = "Android";
			DataBase.defaultPath = Application.streamingAssetsPath;
			DataBase.dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
		}
		else
		{
			DataBase.curPlatform = "Windows";
			DataBase.defaultPath = "File:///" + Application.streamingAssetsPath;
			DataBase.dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
		}
		NGUIDebug.Log(new object[]
		{
			string.Concat(new string[]
			{
				"defaultPath:",
				DataBase.defaultPath,
				"\ndynamicPath:",
				DataBase.dynamicPath,
				"\ncurPlatform:",
				DataBase.curPlatform,
				"\nDeviceID:",
				PlayerInfo.DeviceID
			})
		});
	}

	/// <summary>
	/// The marker file is written first in FileConfig, so its presence is what tells setup already
	/// started.
	/// </summary>
	public static bool IsExistsFile()
	{
		return ES2.Exists(DataBase.dynamicPath + "Constellation.txt");
	}

	/// <summary>
	/// Copies stories 1 to 12 one at a time, each finishing before the next starts, and reports
	/// progress after each.
	/// </summary>
	public static IEnumerator FileConfig()
	{
		ES2.Save<string>(PlayerInfo.DeviceID, DataBase.dynamicPath + "Constellation.txt");
		Directory.CreateDirectory(DataBase.dynamicPath + "/GameAsset/public");
		for (int i = 1; i < 13; i++)
		{
			yield return CoroutineRunner.StartCoroutineRunner(DataBase.CopyPlotData("/GameAsset/story_" + i + "/"));
			NGUIDebug.Log(new object[]
			{
				"story_" + i + "  OK"
			});
			ViewFileConfig.ShowFileLabel("story_" + i + "  OK");
		}
	}

	public static void CopyFile(string file)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(file);
		ES2.Save<string>(textAsset.text, DataBase.dynamicPath + file + ".txt");
	}

	/// <summary>
	/// Runs after a failed load too: the error is only logged, then the bytes are still written.
	/// </summary>
	private static IEnumerator CopyPlotAsset(string file)
	{
		WWW www = new WWW(DataBase.defaultPath + file);
		yield return www;
		if (www.error != null)
		{
			NGUIDebug.Log(new object[]
			{
				"err:" + www.error
			});
		}
		File.WriteAllBytes(DataBase.dynamicPath + file, www.bytes);
		www.assetBundle.Unload(true);
	}

	/// <summary>
	/// Extracts the "Progress" text asset to its own file, then writes the raw bundle bytes beside
	/// it. The bundle is unloaded afterwards so the next story can load.
	/// </summary>
	public static IEnumerator CopyPlotData(string file)
	{
		WWW www = new WWW(DataBase.defaultPath + file + "data");
		yield return www;
		AssetBundle assetBundle = www.assetBundle;
		TextAsset textAsset = assetBundle.LoadAsset<TextAsset>("Progress");
		ES2.Save<string>(textAsset.text, DataBase.dynamicPath + file + "Progress.txt");
		File.WriteAllBytes(DataBase.dynamicPath + file + "data", www.bytes);
		www.assetBundle.Unload(true);
		www.Dispose();
	}
}

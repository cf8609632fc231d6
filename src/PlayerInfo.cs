/*
 * Keeps player state in static fields backed by PlayerPrefs. InfoSync copies a server table into
 * the ID, unlock state, plot and girl strings and checks the version. Init refills the chicken
 * count from the time the player was away, and the Chicken methods save each change and refresh
 * ViewHome.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
	/// <summary>
	/// Only the part before the first dot is compared in VersionCheck.
	/// </summary>
	private static string version = "1.1";

	private static string id;

	private static int chicken;

	private static string plotUnlockState;

	private static bool maxChicken;

	private static string plotStr;

	private static string girlStr;

	public static string DeviceID
	{
		get
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	public static string Version
	{
		get
		{
			return version;
		}
	}

	public static string ID
	{
		get
		{
			return id;
		}
	}

	public static int Chicken
	{
		get
		{
			return chicken;
		}
	}

	public static string PlotUnlockState
	{
		get
		{
			return plotUnlockState;
		}
	}

	public static bool MaxChicken
	{
		get
		{
			return maxChicken;
		}
	}

	public static string PlotStr
	{
		get
		{
			return plotStr;
		}
	}

	public static string GirlStr
	{
		get
		{
			return girlStr;
		}
	}

	public static void InitID()
	{
		// Reads "-1" when no ID has been saved.
		id = PlayerPrefs.GetString("ID", "-1");
	}

	public static void SetID(string uid)
	{
		id = uid;
		PlayerPrefs.SetString("ID", id);
	}

	public static int GetLeaveTotalMinutes()
	{
		// Falls back to a fixed default when no leave time is stored, so a first run counts as a
		// long absence; an unparseable stored value makes Parse throw.
		DateTime leaveTime = DateTime.Parse(PlayerPrefs.GetString("LeaveTime", "2015-05-07"));
		return (int)(DateTime.Now - leaveTime).TotalMinutes;
	}

	public static void Init()
	{
		int leaveTotalMinutes = GetLeaveTotalMinutes();
		chicken = PlayerPrefs.GetInt("Chicken", 7);
		if (chicken < 7)
		{
			// One chicken per minute away, up to 7; example: 3 chickens after 2 minutes gives
			// min(4, 2) = 2, so 5.
			int refill = 7 - chicken;
			refill = Mathf.Min(refill, leaveTotalMinutes);
			chicken += refill;
			PlayerPrefs.SetInt("Chicken", chicken);
		}
	}

	public static void InfoSync(Hashtable table)
	{
		// Every key must be present, because ToString on a missing value throws.
		SetID(table["userID"].ToString());
		plotUnlockState = table["plotUnlockState"].ToString();
		// True only when the value is exactly "1".
		maxChicken = table["maxChicken"].ToString().Equals("1");
		plotStr = table["plotStr"].ToString();
		girlStr = table["girlStr"].ToString();
		VersionCheck(table["version"].ToString());
	}

	public static void ChickenAdd()
	{
		chicken++;
		PlayerPrefs.SetInt("Chicken", chicken);
		ViewHome.ChickenBarUpdate();
	}

	public static void ChickenSub()
	{
		chicken--;
		PlayerPrefs.SetInt("Chicken", chicken);
		ViewHome.ChickenBarUpdate();
	}

	public static void ChickenFull()
	{
		chicken = 7;
		PlayerPrefs.SetInt("Chicken", chicken);
		ViewHome.ChickenBarUpdate();
	}

	private static void VersionCheck(string ver)
	{
		string[] serverVersion = ver.Split('.');
		string[] localVersion = version.Split('.');
		// Example: local "1.1" against server "2.0" compares 1 < 2 and warns, while a server "1.9"
		// does not.
		if (int.Parse(localVersion[0]) < int.Parse(serverVersion[0]))
		{
			ViewMsg.OpenWarn("当前版本过低，请更新");
		}
	}
}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Static profile state for the session; stamina ("chicken") lives in PlayerPrefs and is written
/// back on every change.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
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
			return PlayerInfo.version;
		}
	}

	public static string ID
	{
		get
		{
			return PlayerInfo.id;
		}
	}

	public static int Chicken
	{
		get
		{
			return PlayerInfo.chicken;
		}
	}

	public static string PlotUnlockState
	{
		get
		{
			return PlayerInfo.plotUnlockState;
		}
	}

	public static bool MaxChicken
	{
		get
		{
			return PlayerInfo.maxChicken;
		}
	}

	public static string PlotStr
	{
		get
		{
			return PlayerInfo.plotStr;
		}
	}

	public static string GirlStr
	{
		get
		{
			return PlayerInfo.girlStr;
		}
	}

	/// <summary>
	/// Falls back to "-1" when no ID has been stored yet.
	/// </summary>
	public static void InitID()
	{
		PlayerInfo.id = PlayerPrefs.GetString("ID", "-1");
	}

	public static void SetID(string uid)
	{
		PlayerInfo.id = uid;
		PlayerPrefs.SetString("ID", PlayerInfo.id);
	}

	/// <summary>
	/// Minutes since the stored "LeaveTime"; with no stored value the fallback date makes this very
	/// large, so a first start refills fully. An unparsable stored string throws.
	/// </summary>
	public static int GetLeaveTotalMinutes()
	{
		DateTime d = DateTime.Parse(PlayerPrefs.GetString("LeaveTime", "2015-05-07"));
		TimeSpan timeSpan = DateTime.Now - d;
		return (int)timeSpan.TotalMinutes;
	}

	/// <summary>
	/// Refills stamina by one per minute away, capped at 7. Example: 4 stored, 2 minutes away gives
	/// 6; 4 stored, 30 minutes away gives 7.
	/// </summary>
	public static void Init()
	{
		int leaveTotalMinutes = PlayerInfo.GetLeaveTotalMinutes();
		PlayerInfo.chicken = PlayerPrefs.GetInt("Chicken", 7);
		if (PlayerInfo.chicken < 7)
		{
			int num = 7 - PlayerInfo.chicken;
			num = Mathf.Min(num, leaveTotalMinutes);
			PlayerInfo.chicken += num;
			PlayerPrefs.SetInt("Chicken", PlayerInfo.chicken);
		}
	}

	/// <summary>
	/// Every key must be present, or the ToString call throws. Only the exact string "1" sets
	/// maxChicken.
	/// </summary>
	public static void InfoSync(Hashtable table)
	{
		PlayerInfo.SetID(table["userID"].ToString());
		PlayerInfo.plotUnlockState = table["plotUnlockState"].ToString();
		PlayerInfo.maxChicken = ((!table["maxChicken"].ToString().Equals("1")) ? false : true);
		PlayerInfo.plotStr = table["plotStr"].ToString();
		PlayerInfo.girlStr = table["girlStr"].ToString();
		PlayerInfo.VersionCheck(table["version"].ToString());
	}

	/// <summary>
	/// No cap or floor here, so callers keep stamina within 0 to 7 themselves.
	/// </summary>
	public static void ChickenAdd()
	{
		PlayerInfo.chicken++;
		PlayerPrefs.SetInt("Chicken", PlayerInfo.chicken);
		ViewHome.ChickenBarUpdate();
	}

	public static void ChickenSub()
	{
		PlayerInfo.chicken--;
		PlayerPrefs.SetInt("Chicken", PlayerInfo.chicken);
		ViewHome.ChickenBarUpdate();
	}

	public static void ChickenFull()
	{
		PlayerInfo.chicken = 7;
		PlayerPrefs.SetInt("Chicken", PlayerInfo.chicken);
		ViewHome.ChickenBarUpdate();
	}

	/// <summary>
	/// Compares only the major number. Example: server "2.0" against local "1.1" warns; "1.9" does
	/// not. A non-numeric major part throws.
	/// </summary>
	private static void VersionCheck(string ver)
	{
		string[] array = ver.Split(new char[]
		{
			'.'
		});
		string[] array2 = PlayerInfo.version.Split(new char[]
		{
			'.'
		});
		if (int.Parse(array2[0]) < int.Parse(array[0]))
		{
			ViewMsg.OpenWarn("当前版本过低，请更新");
		}
	}
}

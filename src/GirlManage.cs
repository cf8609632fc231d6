/*
 * Loads the girls and dialog strings, then runs intimacy gains and power spending and recovery.
 * Init reads PlayerInfo.GirlStr, so PlayerInfo.InfoSync has to run before it. Power recovery runs
 * as a coroutine per girl, with IsRecover making sure only one runs at a time. GetGirlStr writes
 * the same keys that Init reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GirlManage
{
	private static GirlManage instance;

	/// <summary>
	/// Girls are addressed by list position, not by modelId.
	/// </summary>
	private List<Girl> girlList = new List<Girl>();

	/// <summary>
	/// Static while girlList belongs to the instance; duplicate dialog ids make Init throw.
	/// </summary>
	private static Dictionary<int, string> stringDic = new Dictionary<int, string>();

	public static GirlManage Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GirlManage();
			}
			return instance;
		}
	}

	private GirlManage()
	{
	}

	public Girl GetGirl(int id)
	{
		return girlList[id];
	}

	public void Init()
	{
		string girlStr = PlayerInfo.GirlStr;
		ArrayList arrayList = (ArrayList)NGUIJson.jsonDecode(girlStr);
		// An empty saved list falls back to the bundled default girls.
		if (arrayList.Count < 1)
		{
			girlStr = Resources.Load<TextAsset>("GameFiles/Girl").text;
			arrayList = (ArrayList)NGUIJson.jsonDecode(girlStr);
		}
		for (int i = 0; i < arrayList.Count; i++)
		{
			Hashtable hashtable = (Hashtable)arrayList[i];
			int modelId = int.Parse(hashtable["modelId"].ToString());
			int intimacy = int.Parse(hashtable["intimacy"].ToString());
			int intimacyLevel = int.Parse(hashtable["intimacyLevel"].ToString());
			int power = int.Parse(hashtable["power"].ToString());
			girlList.Add(new Girl(modelId, intimacy, intimacyLevel, power));
		}
		TextAsset textAsset = Resources.Load<TextAsset>("GameFiles/Dialog");
		arrayList = (ArrayList)NGUIJson.jsonDecode(textAsset.text);
		for (int j = 0; j < arrayList.Count; j++)
		{
			Hashtable hashtable = (Hashtable)arrayList[j];
			stringDic.Add(int.Parse(hashtable["id"].ToString()), hashtable["str"].ToString());
		}
		int leaveTotalMinutes = PlayerInfo.GetLeaveTotalMinutes();
		for (int k = 0; k < girlList.Count; k++)
		{
			Girl girl = girlList[k];
			// Offline recovery adds one power per minute away, capped at 100; example: power 60
			// after 25 minutes becomes 85, still below 100, so the timed recovery starts.
			girl.power = Mathf.Min(100, girl.power + leaveTotalMinutes);
			if (girl.power < 100)
			{
				girl.IsRecover = true;
				CoroutineRunner.StartCoroutineRunner(PowerRecover(girl));
			}
		}
	}

	public void AddExp(int id)
	{
		Girl girl = girlList[id];
		if (girl.intimacyLevel < 3)
		{
			// Range with int arguments excludes the maximum, so the gain is 1 to 5.
			int exp = UnityEngine.Random.Range(1, 6);
			girl.intimacy += exp;
			ViewInteract.UpdateExpProgress(girl.intimacy);
			ViewInteract.PopHeart(exp);
			// Example: intimacy 98 plus 4 is 102, which raises the level and resets intimacy to 0,
			// dropping the 2 points over 100.
			if (girl.intimacy > 100)
			{
				girl.intimacyLevel++;
				girl.intimacy = 0;
				ViewInteract.UpdateIntimacyLevel(girl.intimacyLevel);
			}
		}
		else
		{
			girl.intimacy = 100;
		}
		// Every call costs power, even once the level has reached its cap.
		PowerCast(girl);
	}

	private void PowerCast(Girl girl)
	{
		girl.power -= 10;
		ViewInteract.UpdatePhyProgress(girl);
		if (girl.IsRecover)
		{
			// A running recovery coroutine will also pick up this new loss, so no second coroutine
			// is started.
			return;
		}
		if (girl.power < 100)
		{
			girl.IsRecover = true;
			CoroutineRunner.StartCoroutineRunner(PowerRecover(girl));
		}
	}

	private IEnumerator PowerRecover(Girl girl)
	{
		ViewInteract.ShowGlassHide(girl);
		Debug.Log("Begin Recover...");
		float curTime = 0f;
		while (girl.power < 100)
		{
			curTime += Time.deltaTime;
			// One power about every 10 seconds, with curTime checked once per frame; example:
			// going from 90 to 100 takes roughly 100 seconds.
			if (curTime > 10f)
			{
				curTime = 0f;
				girl.power++;
				ViewInteract.UpdatePhyProgress(girl);
			}
			yield return 1;
		}
		girl.IsRecover = false;
		ViewInteract.ShowGlassHide(girl);
	}

	public string CheckCanTouch(int girlId, int touchID)
	{
		// Returns the string "true" when touching is allowed, otherwise a message; power is
		// checked before level.
		string result = "true";
		Girl girl = girlList[girlId];
		if (girl.power < 10)
		{
			result = "女友体力不够了";
		}
		else if (touchID == 3 || touchID == 4)
		{
			if (girl.intimacyLevel > 0)
			{
				result = "true";
			}
			else
			{
				result = "亲密等级不够";
			}
		}
		else if (touchID == 5)
		{
			if (girl.intimacyLevel > 1)
			{
				result = "true";
			}
			else
			{
				result = "亲密等级不够";
			}
		}
		return result;
	}

	public string GetDialog(int ID)
	{
		return stringDic[ID];
	}

	public string GetGirlStr()
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < girlList.Count; i++)
		{
			Hashtable hashtable = new Hashtable();
			Girl girl = girlList[i];
			hashtable["modelId"] = girl.modelId;
			hashtable["intimacy"] = girl.intimacy;
			hashtable["intimacyLevel"] = girl.intimacyLevel;
			hashtable["power"] = girl.power;
			arrayList.Add(hashtable);
		}
		return NGUIJson.jsonEncode(arrayList);
	}
}

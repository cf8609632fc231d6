/*
 * Keeps the list of stories and the current plot id, and runs entering, restarting, passing and
 * failing a plot. Init reads the story definitions from a resource file, and PlotSync then
 * overlays saved per-story state and paid flags by list position. Entering or restarting first
 * spends a chicken through CanEnter. Entering shows the loading view while PlotData.Init loads the
 * plot, then starts dialog at the story's start id. Passing or failing updates the story, shows
 * the result and saves both plot progress and main data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlotManage
{
    private static PlotManage instance;
    public static bool InGame = false;

    #region single model
    public static PlotManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlotManage();
            }
            return instance;
        }
    }
    private PlotManage() { }
    #endregion
    /// <summary>
    /// Indexes storyList directly, so it is a list position as well as the plot id; EnterGameGuide
    /// sets it to 0.
    /// </summary>
    private static byte curPlotId = 1;

    private static List<Story> storyList = new List<Story>();

    public static Story GetStory(int id)
    {
        return storyList[id];
    }

    /// <summary>
    /// Read by PlotData.GetProgress as the fail count of the current plot.
    /// </summary>
    public static int PlotFailCount()
    {
        return storyList[curPlotId].failCount;
    }

    public bool isFirstPlot()
    {
        if (curPlotId > 0) return false;
        return true;
    }

    public void Init()
    {
        TextAsset text = Resources.Load<TextAsset>("GameFiles/StoryList");
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(text.text);
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable ht = (Hashtable)dataArr[i];
            byte id = byte.Parse(ht["id"].ToString());
            string nickName = ht["nickName"].ToString();
            string name = ht["name"].ToString();
            string tip = ht["tip"].ToString();
            string roles = ht["roles"].ToString();
            int startId = int.Parse(ht["startId"].ToString());
            int charmLimit = int.Parse(ht["charmLimit"].ToString());
            int mobilitySpend = int.Parse(ht["mobilitySpend"].ToString());
            int moneySpend = int.Parse(ht["moneySpend"].ToString());
            int firstCharm = int.Parse(ht["firstCharm"].ToString());
            int charmReward = int.Parse(ht["charmReward"].ToString());
            int intimacyReward = int.Parse(ht["intimacyReward"].ToString());
            storyList.Add(new Story(id,nickName,name,tip,roles,startId,charmLimit,mobilitySpend,moneySpend,firstCharm,charmReward,intimacyReward));
        }
        PlotSync();
	}

    public void PlotSync()
    {
        string curPlotStr = PlayerInfo.PlotStr;
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(curPlotStr);
        // An empty saved list falls back to the default StoryData resource.
        if (dataArr.Count < 1)
        {
            curPlotStr = Resources.Load<TextAsset>("GameFiles/StoryData").text;
            dataArr = (ArrayList)NGUIJson.jsonDecode(curPlotStr);
        }
        // Saved entries are applied by position, not by their id, so their order must match
        // StoryList and there must be no more of them than stories.
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable ht = (Hashtable)dataArr[i];
            bool isDownLoad = ht["isDownLoad"].ToString().Equals("1");
            int complete = int.Parse(ht["complete"].ToString());
            int failCount = int.Parse(ht["failCount"].ToString());
            bool isPass = ht["isPass"].ToString().Equals("1");
            storyList[i].isDownLoad = isDownLoad;
            storyList[i].complete = complete;
            storyList[i].failCount = failCount;
            storyList[i].isPass = isPass;
        }
        string unlockState = PlayerInfo.PlotUnlockState;
        char[] unlockStates = unlockState.ToCharArray();
        // The first 12 characters of PlotUnlockState set the paid flag of stories 1 to 12, where 1
        // means paid, and story 0 is never set here. A shorter string throws.
        for (int i = 0; i < 12; i++)
        {
            bool ispay = unlockStates[i].ToString().Equals("1");
            storyList[i + 1].isPay = ispay;
        }
	}

    public void SetCurPlotID(byte id)
    {
        curPlotId = id;
    }

    public void ClickEnterStory()
    {
        if (CanEnter())
        {
            CoroutineRunner.StartCoroutineRunner(EnterStory(curPlotId));
        }
    }

    /// <summary>
    /// Like entering, restarting spends a chicken unless MaxChicken is set.
    /// </summary>
    public void Restart()
    {
        if (CanEnter())
        {
            int startID = storyList[curPlotId].startId;
            DialogControl.Instance.DialogStart(startID);
        }
    }

    public void QuitGame()
    {
        PlotData.DataClear();
        InGame = false;
    }

    /// <summary>
    /// Returns true without spending when MaxChicken is set. Otherwise it needs at least one
    /// chicken: it spends one and returns true, or offers the chicken purchase and returns false.
    /// </summary>
    public bool CanEnter()
    {
        if(PlayerInfo.MaxChicken)
        {
            return true;
        }
        if (PlayerInfo.Chicken < 1)
        {
            ViewMsg.Open("你的鸡腿不够，2元补满", AndroidLogic.Instance.BuyChicken);
            return false;
        }
        PlayerInfo.ChickenSub();
        return true;

    }

    IEnumerator EnterStory(byte id)
    {
        float oldTime = Time.time;

        ViewLoad.Open();
        ViewNav.Close();
        ViewDialog.Open();

        // Dialog starts only after PlotData.Init has finished all its steps, and InGame is set
        // after that.
        yield return CoroutineRunner.StartCoroutineRunner(PlotData.Init(id));
        
        ViewLoad.Close();
        int startID = storyList[curPlotId].startId;
        DialogControl.Instance.DialogStart(startID);
        InGame = true;
        
        NGUIDebug.Log("数据加载成功!耗时:" + (Time.time - oldTime));
    }

    //启动向导
    public void EnterGameGuide()
    {
        curPlotId = 0;
    }

    #region 数据保存

    /// <summary>
    /// Serialises the saved state of each story, with booleans written as the strings 1 or 0 so
    /// PlotSync can read them back; paid flags are not included.
    /// </summary>
    public string GetPlotStr()
    {
        ArrayList arr = new ArrayList();
        for (int i = 0; i < storyList.Count; i++)
        {
            Hashtable ht = new Hashtable();
            Story curStory = storyList[i];
            ht["id"] = curStory.id;
            ht["isDownLoad"] = curStory.isDownLoad ? "1" : "0";
            ht["complete"] = curStory.complete;
            ht["failCount"] = curStory.failCount;
            ht["isPass"] = curStory.isPass ? "1" : "0";
            arr.Add(ht);
        }
        return NGUIJson.jsonEncode(arr);
    }

    public void PlotPass()
    {
        storyList[curPlotId].isPass = true;
        ViewResult.ShowSuccess();
        Save();
    }

    public void GameFail()
    {
        storyList[curPlotId].failCount++;
        ViewResult.ShowFail();
        Save();
    }

    /// <summary>
    /// complete only ever increases, so a new progress of 35 replaces 20 but not 50.
    /// </summary>
    private void Save()
    {
        int oldComplete = storyList[curPlotId].complete;
        int newComplete = PlotData.GetProgress();
        if (newComplete > oldComplete)
        {
            storyList[curPlotId].complete = newComplete;
        }
        PlotData.ProgressSave();
        MainControl.DataSave();
        ViewHome.SetCurSelectID(curPlotId);
    } 
    #endregion
}

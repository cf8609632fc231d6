/*
 * Start copies the inspector's debugModel into the static DebugModel and runs GameStart, which
 * sets up the game's services, copies the story data on a first run and then opens login.
 * LoginSuccess syncs player data, sets up the plot and girl managers, shows home and lets Update
 * regrow chickens; it starts the guide while story 0 is not passed. DataSave sends plot and girl
 * progress with Refresh as the callback that resyncs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏入口：初始化、首次运行复制剧情数据、登录、鸡腿恢复
/// </summary>
public class MainControl : MonoBehaviour
{
    public static bool DebugModel;

    public bool debugModel;

    private const int ChickenMax = 7;
    private const float ChickenTime = 60f;

    /// <summary>
    /// Update does nothing until LoginSuccess sets this.
    /// </summary>
    private static bool logined;
    private static float chickenTime = ChickenTime;

    void Start()
    {
        DebugModel = debugModel;
        StartCoroutine(GameStart());
    }

    IEnumerator GameStart()
    {
        DataBase.Init();
        ViewGlobal.Init();
        SoundManage.Init();
        Effect.Init();
        ResManage.Instance.ResInit();
        PlayerInfo.InitID();
        PlayerInfo.Init();
        SceneFadeInOut.FadeIn();
        if (!DataBase.IsExistsFile())
        {
            ViewFileConfig.Open();
            yield return StartCoroutine(DataBase.FileConfig());
            // 引导剧情在首次登录时播放，它的进度也要复制
            yield return StartCoroutine(DataBase.CopyPlotData("/GameAsset/story_0/"));
            ViewFileConfig.Close();
        }
        ViewLogin.Open();
    }

    void Update()
    {
        if (!logined)
            return;
        // At or above ChickenMax the timer is held at a full 60 s.
        if (PlayerInfo.Chicken >= ChickenMax)
        {
            chickenTime = ChickenTime;
            return;
        }
        // Example: with 5 chickens the timer runs down from 60; on reaching 0 one chicken is added
        // and it restarts, so one chicken per 60 s until 7.
        chickenTime -= Time.deltaTime;
        if (chickenTime <= 0)
        {
            chickenTime = ChickenTime;
            PlayerInfo.ChickenAdd();
        }
        // Checked again because ChickenAdd may have just reached the maximum; the cast shows 59.7
        // s as 59.
        if (PlayerInfo.Chicken < ChickenMax)
            ViewHome.CountDown((int)chickenTime);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            SaveLeaveTime();
    }

    void OnApplicationQuit()
    {
        SaveLeaveTime();
    }

    static void SaveLeaveTime()
    {
        // Local time, written both on pause and on quit.
        PlayerPrefs.SetString("LeaveTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LoginSuccess(Hashtable table)
    {
        PlayerInfo.InfoSync(table);
        PlotManage.Instance.Init();
        GirlManage.Instance.Init();
        ViewLogin.Close();
        ViewNav.Open();
        ViewHome.PlotSync();
        logined = true;
        if (!PlotManage.GetStory(0).isPass)
        {
            PlotManage.Instance.EnterGameGuide();
            PlotManage.Instance.ClickEnterStory();
        }
    }

    public static void Refresh(Hashtable table)
    {
        PlayerInfo.InfoSync(table);
        PlotManage.Instance.PlotSync();
        ViewHome.PlotSync();
    }

    public static void DataSave()
    {
        HTTPSend.DataSave(PlotManage.Instance.GetPlotStr(), GirlManage.Instance.GetGirlStr(), Refresh);
    }
}

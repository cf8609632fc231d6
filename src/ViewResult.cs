/*
 * ShowSuccess and ShowFail close the dialog view and open the result panel with only the matching
 * Success or Fail child active; the panel, its children and the home button are found and bound on
 * first use. The home button hides the panel, ends the story through DialogControl.QuitGame and
 * reopens navigation.
 */
using UnityEngine;

/// <summary>
/// 结局界面：过关或失败，返回主页
/// </summary>
public class ViewResult
{
    private static bool isInit;

    private static GameObject Panel;
    private static GameObject Success;
    private static GameObject Fail;

    public static void ShowSuccess()
    {
        Open(true);
    }

    public static void ShowFail()
    {
        Open(false);
    }

    static void Open(bool success)
    {
        Init();
        ViewDialog.Close();
        Panel.SetActive(true);
        Success.SetActive(success);
        Fail.SetActive(!success);
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/ResultPanel").gameObject;
        Success = Panel.transform.Find("Success").gameObject;
        Fail = Panel.transform.Find("Fail").gameObject;

        UIButton btn_Home = Panel.transform.Find("Btn_Home").GetComponent<UIButton>();
        EventDelegate.Set(btn_Home.onClick, ClickHome);
    }

    static void ClickHome()
    {
        Panel.SetActive(false);
        // 引导结束后主页选中第一章
        if (PlotManage.Instance.isFirstPlot())
            ViewHome.SetCurSelectID(1);
        // QuitGame also clears DialogControl's blink tracking before PlotManage quits the story.
        DialogControl.Instance.QuitGame();
        ViewNav.Open();
    }
}

/*
 * Debug panel of labels for the step, score, choose id and warnings, plus a jump tool. Open shows
 * the panel and the dialog's back-flow button only when MainControl.DebugModel is set. The Show
 * methods write into labels that Init finds, so Open must have run before them. DirectJump parses
 * the input field as an integer and passes it to DialogControl.
 */
using UnityEngine;

public class ViewDebug : MonoBehaviour
{
    private static bool isInit;

    private static GameObject Panel;

    static UILabel StepStr;

    static UILabel Score;
    static UILabel ChooseID;
    static UILabel WarnStr;

    public static void Open()
    {
        Init();
        Panel.SetActive(MainControl.DebugModel);
        // ViewDialog.Init must already have run, since this uses the back-flow button it looks up.
        ViewDialog.EnableBackFlow(MainControl.DebugModel);
    }

    public static void Close()
    {
        Panel.SetActive(false);
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DebugPanel").gameObject;

        StepStr = Panel.transform.Find("StepStr").GetComponent<UILabel>();
        Score = Panel.transform.Find("Score").GetComponent<UILabel>();
        ChooseID = Panel.transform.Find("ChooseID").GetComponent<UILabel>();
        WarnStr = Panel.transform.Find("WarnStr").GetComponent<UILabel>();

        UIButton jump = Panel.transform.Find("JumpTool/Jump").GetComponent<UIButton>();

        EventDelegate.Set(jump.onClick, DirectJump);

    }

    public static void ShowStep(string str)
    {
        StepStr.text = str;
    }

    public static void ShowScore(int value)
    {
        Score.text = "Score:" + value;
    }

    public static void ShowChooseID(int id)
    {
        ChooseID.text = "ChooseID:" + id;
    }

    public static void ShowWarn(string str)
    {
        WarnStr.text = "Err:" + str;
    }

    static void DirectJump()
    {
        UIInput jumpTool = Panel.transform.Find("JumpTool/Input").GetComponent<UIInput>();

        // int.Parse throws on empty or non-numeric input, in which case no jump is made.
        DialogControl.Instance.DirectJump(int.Parse( jumpTool.value));
    }

}

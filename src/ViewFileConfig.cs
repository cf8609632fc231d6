/*
 * Lazily finds ConfigPanel and its Label once. Open shows the panel, and ShowFileLabel sets the
 * label's text, so it needs Open to have run first because Init fills Lable.
 */
using UnityEngine;

public class ViewFileConfig
{
    private static bool isInit;

    private static GameObject Panel;

    static UILabel Lable;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("ConfigPanel").gameObject;
        Lable = Panel.transform.Find("Label").GetComponent<UILabel>();

    }

    public static void Close()
    {
        Panel.SetActive(false);
    }

    public static void ShowFileLabel(string str)
    {
        Lable.text = str;
    }
}

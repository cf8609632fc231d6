/*
 * Open finds the store panel and binds its buttons on first use, then shows it: the eleven item
 * buttons go to ClickItem, and the unlock-all and two chicken buttons call AndroidLogic directly.
 */
using UnityEngine;

/// <summary>
/// 商店：购买剧情、全部解锁、鸡腿无限、鸡腿
/// </summary>
public class ViewStore
{
    private static bool isInit;

    private static GameObject Panel;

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

        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Store").gameObject;

        // Item_0 到 Item_10 对应第 2 到第 12 章
        for (int i = 0; i < 11; i++)
        {
            UIButton item = Panel.transform.Find("Item_" + i).GetComponent<UIButton>();
            EventDelegate.Set(item.onClick, ClickItem);
        }

        UIButton btn_AllUnlock = Panel.transform.Find("Btn_AllUnlock").GetComponent<UIButton>();
        UIButton btn_ChickenMax = Panel.transform.Find("Btn_ChickenMax").GetComponent<UIButton>();
        UIButton btn_Chicken = Panel.transform.Find("Btn_Chicken").GetComponent<UIButton>();

        // These delegates bind whichever AndroidLogic.Instance exists at the first Open.
        EventDelegate.Set(btn_AllUnlock.onClick, AndroidLogic.Instance.PlotAllUnlock);
        EventDelegate.Set(btn_ChickenMax.onClick, AndroidLogic.Instance.BuyChickenMax);
        EventDelegate.Set(btn_Chicken.onClick, AndroidLogic.Instance.BuyChicken);
    }

    static void ClickItem()
    {
        // UIButton.current is the button being clicked; Substring(5) drops "Item_", so Item_10
        // gives 10, passed unchanged to UnLockPlot.
        int index = int.Parse(UIButton.current.name.Substring(5));
        AndroidLogic.Instance.UnLockPlot(index);
    }
}

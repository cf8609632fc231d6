/*
 * Drives the home screen: a grid of twelve story items, a detail pane for the selected story, and
 * a top bar with the player's Chicken count and a countdown. Open caches scene references and
 * wires buttons once, refreshes the bar, then re-selects curSelectID. A grid click passes through
 * PlotCheck before SelectPlot fills the pane and reports the id to PlotManage. Every field except
 * curSelectID stays null until the first Open.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class ViewHome
{
	private static bool isInit = false;
	private static GameObject Panel;
	private static Transform Info;
	private static Transform HomePanel;
	private static UISprite Fade;
	private static UISprite Des1;
	private static UISprite Head;
	private static UILabel Progress;
	private static UILabel Des;
	private static UILabel Constellation;
	private static GameObject Lock;
	private static Transform Grid;
	private static GameObject selectBG;
	/// <summary>
	/// 1-based story id, matching the Item_1..Item_12 names. It survives Close, so reopening
	/// restores the last selection.
	/// </summary>
	private static byte curSelectID = 1;
	private static UIProgressBar chickenBar;
	private static UILabel timeLabel;

	public static void SetCurSelectID(byte id)
	{
		curSelectID = id;
	}

	public static void Open()
	{
		Init();
		Panel.SetActive(true);
		ChickenBarUpdate();
		SelectPlot(curSelectID);
	}

	static void Init()
	{
		if (isInit)
			return;
		isInit = true;
		HomePanel = ViewGlobal.UIRoot.transform.Find("HomePanel");
		Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Home").gameObject;
		Info = Panel.transform.Find("Des/Info");
		Fade = Panel.transform.Find("Des/Fade").GetComponent<UISprite>();
		Head = Info.Find("Head").GetComponent<UISprite>();
		Progress = Info.Find("Progress/Value").GetComponent<UILabel>();
		Constellation = Info.Find("Constellation").GetComponent<UILabel>();
		Des = Info.Find("Des/Value").GetComponent<UILabel>();
		Lock = Info.Find("Btn_Favorite/Lock").gameObject;
		UIButton Btn_Enter = Info.Find("Btn_Enter").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Enter.onClick, EnterGame);
		UIButton Btn_Favorite = Info.Find("Btn_Favorite").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Favorite.onClick, ClickPicture);
		GridInit();

		chickenBar = Panel.transform.Find("Top/PhyPower").GetComponent<UIProgressBar>();
		timeLabel = Panel.transform.Find("Top/Time/Time").GetComponent<UILabel>();
		UIButton Btn_Add = Panel.transform.Find("Top/Btn_Add").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Add.onClick, ClickAddChicken);
	}

	static void GridInit()
	{
		Grid = Panel.transform.Find("Grid");
		// Wires Item_1 through Item_12. The scene must hold all twelve, or Find returns null.
		for (int i = 1; i < 13; i++)
		{
			Transform item = Grid.Find("Item_" + i);
			UIButton btn = item.GetComponent<UIButton>();
			EventDelegate.Set(btn.onClick, ClickItem);
		}
		selectBG = Grid.Find("selectBG").gameObject;
	}

	static void ClickItem()
	{
		// Substring(5) drops the five-character prefix "Item_", so Item_12 parses to 12.
		byte id = byte.Parse(UIButton.current.name.Substring(5));
		// Clicking the current item is ignored, so the fade and typewriter do not restart.
		if (curSelectID != id && PlotCheck(id)) {
			curSelectID = id;
			SelectPlot(curSelectID);
		}
	}

	/// <summary>
	/// 检查剧情 条件 不满足返回 false 并弹出相应的提示
	/// </summary>
	static bool PlotCheck(byte id)
	{
		bool flag = true;
		Story cur = PlotManage.GetStory(id);
		Story last = PlotManage.GetStory(id - 1);
		// Only an unbought story blocks selection. The hint shown depends on whether the previous
		// story is passed.
		if (!cur.isPay)
		{
			flag = false;
			if(last.isPass)
				ViewMsg.SimpleOpen("到商店购买解锁");
			else
				ViewMsg.SimpleOpen("过关前一个剧情解锁");
		}
		return flag;
	}

	/// <summary>
	/// 剧情同步 购买状态发生改变时调用
	/// </summary>
	public static void PlotSync()
	{
		for (int i = 1; i < 13; i++)
		{
			Transform item = Grid.Find("Item_" + i);
			Story plot = PlotManage.GetStory(i);
			item.Find("Icon").gameObject.SetActive(plot.isPay);
			item.Find("Lock").gameObject.SetActive(!plot.isPay);
			// From() grows each item from zero up to its scene scale. The delays interleave the
			// two rows: items 1..6 get (2i-1)*0.05, so 0.05..0.55 s, and items 7..12 get
			// (i%7*2+2)*0.05, so 0.1..0.6 s.
			if (i > 6)
				item.transform.DOScale(Vector3.zero, 0.4f).SetDelay((i % 7 * 2 + 2) * 0.05f).From();
			else
				item.transform.DOScale(Vector3.zero, 0.4f).SetDelay((i * 2 - 1) * 0.05f).From();
		}
	}

	/// <summary>
	/// 图鉴选择
	/// </summary>
	static void SelectPlot(byte id)
	{
		// Alpha snaps to 1 and then tweens to 0 over one second, so every selection flashes the
		// Fade sprite.
		Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
		DOTween.To(() => Fade.color, x => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1).Restart();

		Head.spriteName = id.ToString();
		Head.MakePixelPerfect();
		Story plot = PlotManage.GetStory(id);
		Progress.text = plot.complete + "%";
		Des.text = plot.tip;
		Des.GetComponent<TypewriterEffect>().ResetToBeginning(Des.text);
		Constellation.text = plot.name;
		Lock.SetActive(!plot.isPass);
		selectBG.transform.DOMove(Grid.Find("Item_" + id).position, 0.15f).Restart();

		PlotManage.Instance.SetCurPlotID(id);
	}

	static void EnterGame()
	{
		PlotManage.Instance.ClickEnterStory();
	}

	public static void Close()
	{
		Panel.SetActive(false);
	}

	public static void UnlockPic(int id)
	{
		Lock.SetActive(false);
	}

	public static void CountDown(int value)
	{
		// value is in seconds, so 125 becomes 00:02:05. The null check lets this run before the
		// first Open.
		TimeSpan timeSpace = new TimeSpan(0, 0, value);
		if (timeLabel == null)
			return;
		timeLabel.text = timeSpace.ToString();
	}

	public static void ChickenBarUpdate()
	{
		// Seven Chicken fill the bar, so 3 gives about 0.43. When the bar is full, Max replaces
		// the timer text; otherwise the text keeps whatever CountDown wrote.
		chickenBar.value = PlayerInfo.Chicken / 7f;
		if (chickenBar.value >= 1)
			timeLabel.text = "Max";
	}

	static void ClickAddChicken()
	{
		ViewMsg.Open("3元补满鸡腿", AndroidLogic.Instance.BuyChicken);
	}

	static void ClickPicture()
	{
		Story story = PlotManage.GetStory(curSelectID);
		if (!story.isPass)
		{
			ViewMsg.SimpleOpen("过关后解锁");
			return;
		}
		ViewInteract.Open(curSelectID);
		// Hides the whole HomePanel root, nav bar included, while the interaction screen is shown.
		HomePanel.gameObject.SetActive(false);
	}
}

/*
 * Switches between the Home, Store and Option tabs under HomePanel from the bottom nav. curPanel
 * tracks the visible tab, and each switch hides it before opening the new one. Open is the entry
 * point and resets to Home.
 */
using UnityEngine;
using DG.Tweening;

public class ViewNav
{
	static bool isInit = false;
	static GameObject Panel;
	static GameObject Home;
	static GameObject Stroe;
	static GameObject Option;

	/// <summary>
	/// Null until the first Open. The tab handlers deactivate it without a check, so Open must run
	/// before any tab button is used.
	/// </summary>
	static GameObject curPanel;

	public static void Open()
	{
		Init();
		Panel.SetActive(true);
		SoundManage.PlayMain();
		// Open always returns to Home, so the tab left open before is hidden first.
		if (curPanel != null && curPanel != Home)
			curPanel.SetActive(false);
		// ViewHome.Open re-activates Home and refreshes it, so no separate SetActive is needed
		// here.
		ViewHome.Open();
		curPanel = Home;
	}

	static void Init()
	{
		if(isInit)
			return;
		isInit = true;
		Panel = ViewGlobal.UIRoot.transform.Find("HomePanel").gameObject;
		Home = Panel.transform.Find("Home").gameObject;
		Stroe = Panel.transform.Find("Store").gameObject;
		Option = Panel.transform.Find("Option").gameObject;
		
		UIButton Btn_Home = Panel.transform.Find("BottomNav/Btn_Home").GetComponent<UIButton>();
		UIButton Btn_Store = Panel.transform.Find("BottomNav/Btn_Store").GetComponent<UIButton>();
		UIButton Btn_Option = Panel.transform.Find("BottomNav/Btn_Option").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Home.onClick, OpenHome);
		EventDelegate.Set(Btn_Store.onClick, OpenStore);
		EventDelegate.Set(Btn_Option.onClick, OpenOption);
	}

	static void OpenHome()
	{
		if(curPanel == Home)
			return;
		curPanel.SetActive(false);
		// Only re-activates Home without the refresh done by ViewHome.Open.
		Home.gameObject.SetActive(true);
		curPanel = Home;
	}

	static void OpenStore()
	{
		if(curPanel == Stroe)
			return;
		curPanel.SetActive(false);
		ViewStore.Open();
		curPanel = Stroe;
	}

	static void OpenOption()
	{
		if (curPanel == Option)
			return;
		curPanel.SetActive(false);
		ViewOption.Open();
		curPanel = Option;
	}

	public static void Close()
	{
		Panel.SetActive(false);
	}
}

/*
 * Shows the login panel. Its button calls AndroidLogic.Login, and the panel is found and wired
 * once on first Open.
 */
using UnityEngine;

public class ViewLogin {

	static bool isInit = false;
	static GameObject Panel;

	public static void Open()
	{
		Init();
		Panel.SetActive(true);
	}

	public static void Close()
	{
		Panel.SetActive(false);
	}

	static void Init()
	{
		if(isInit)
			return;
		isInit = true;
		Panel = ViewGlobal.UIRoot.transform.Find("LoginPanel").gameObject;
		UIButton btn = Panel.transform.Find("Btn_Login").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, ClickLogin);
	}

	static void ClickLogin()
	{
		AndroidLogic.Instance.Login();
	}
}

/*
 * Shows or hides the loading panel under GamePanel, which is looked up once on first Open.
 */
using UnityEngine;
using DG.Tweening;
public class ViewLoad
{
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
		if (isInit)
			return;
		isInit = true;
		Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/LoadPanel").gameObject;
	}
}

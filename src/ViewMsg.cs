/*
 * Owns the shared modal message box, a floating tip and a network indicator. Init has no guard and
 * must run before any other call, since every method uses the cached references.
 */
using UnityEngine;
using DG.Tweening;

public class ViewMsg
{
	static GameObject Panel;
	static Transform Content;
	static UILabel label;
	static UIButton btn_Confirm;
	static UIButton btn_Close;
	
	static GameObject Tip;
	static UILabel tipLabel;
	static GameObject netBox;
	
	public static void SimpleOpen(string str)
	{
		Panel.SetActive(true);
		btn_Confirm.gameObject.SetActive(true);
		btn_Close.gameObject.SetActive(true);
		Content.localScale = Vector3.zero;
		Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
		label.text = str;
		// Set replaces any callback left on the button by Open or OpenWarn, so confirm only closes
		// the box.
		EventDelegate.Set(btn_Confirm.onClick, Close);
	}

	public static void OpenWarn(string str)
	{
		Panel.SetActive(true);
		btn_Confirm.gameObject.SetActive(true);
		btn_Close.gameObject.SetActive(false);
		// Warning mode has no close button, and confirm quits the application.
		EventDelegate.Set(btn_Confirm.onClick, Quit);
		Content.localScale = Vector3.zero;
		Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
		label.text = str;
	}
	
	public static void Open(string str, EventDelegate.Callback func)
	{
		Panel.SetActive(true);
		btn_Confirm.gameObject.SetActive(true);
		btn_Close.gameObject.SetActive(true);
		Content.localScale = Vector3.zero;
		Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
		label.text = str;
		// Close is set first and func is appended after it, so on confirm the box hides and then
		// func runs.
		EventDelegate.Set(btn_Confirm.onClick, Close);
		EventDelegate.Add(btn_Confirm.onClick, func);
	}
	
	public static void ShowTip(Vector3 pos, string str)
	{
		// Kills the previous rise so its OnComplete cannot hide the new tip; rapid taps restart
		// from pos.
		DOTween.Kill(Tip.transform);
		Tip.SetActive(true);
		Tip.transform.position = pos;
		// Rises 30 units relative to pos over 0.7 s, then hides.
		Tip.transform.DOLocalMoveY(30, .7f).SetRelative().OnComplete(HideTip);
		tipLabel.text = str;
	}
	
	public static void NetBoxEnable(bool value)
	{
		netBox.SetActive(value);
	}

	static void HideTip()
	{
		Tip.SetActive(false);
	}
	
	public static void Init()
	{
		Panel = ViewGlobal.UIRoot.transform.Find("MsgPanel").gameObject;
		Content = Panel.transform.Find("Content");
		label = Content.Find("Label").GetComponent<UILabel>();
		btn_Confirm = Content.Find("btn_Confirm").GetComponent<UIButton>();
		btn_Close = Content.Find("btn_Close").GetComponent<UIButton>();
		
		EventDelegate.Set(btn_Confirm.onClick, Close);
		EventDelegate.Set(btn_Close.onClick, Close);
		
		Tip = ViewGlobal.UIRoot.transform.Find("TipPanel").gameObject;
		tipLabel = Tip.transform.Find("Label").GetComponent<UILabel>();
		netBox = ViewGlobal.UIRoot.transform.Find("NetBox").gameObject;
	}

	static void Close()
	{
		Panel.SetActive(false);
	}
	
	static void Quit()
	{
		Application.Quit();
	}
}

/*
 * Runs the interaction screen for one character. On first Open it builds a 12-head grid from a
 * template and caches references. Selecting a head loads that character's picture prefab and fills
 * name, completion, stamina, intimacy and secret widgets. Touch zones on the picture play sounds,
 * show dialog and add exp through GirlManage. curSelectID is the 1-based story id, and GirlManage
 * is always indexed with curSelectID - 1.
 */
using UnityEngine;
using DG.Tweening;

public class ViewInteract
{
	static GameObject Panel;
	static Transform HeadGrid;
	static GameObject selectBG;
	static UISprite Fade;
	static Transform Des;
	static UILabel GrilName;
	static UILabel StoryCompletion;
	static UISprite Intimacy;
	static UIProgressBar ExpProgress;
	static bool isInit = false;
	static UIButton Btn_Secret;
	static UIButton DialogArea;

	/// <summary>
	/// Set before each SelectPlot call, so UpdatePhyProgress and ShowGlassHide compare against the
	/// id being shown.
	/// </summary>
	static byte curSelectID;
	static GameObject heart;

	static UIProgressBar PhyProgress;
	static UIButton Btn_Add;
	static GameObject hourGlass;

	public static void Open(byte id)
	{
		Init();
		Panel.SetActive(true);

		curSelectID = id;
		SelectPlot(curSelectID);

		// Runs after the selection is made, so lock states reflect the latest isPass values each
		// time the screen opens.
		GridUpdate();
	}

	static void Init()
	{
		if (isInit)
			return;
		isInit = true;

		Panel = ViewGlobal.UIRoot.transform.Find("InteractPanel").gameObject;
		HeadGrid = Panel.transform.Find("HeadView/HeadGrid");
		Fade = Panel.transform.Find("Fade").GetComponent<UISprite>();
		Des = Panel.transform.Find("Des");
		Transform GirlInfo = Panel.transform.Find("GirlInfo");
		GrilName = GirlInfo.Find("Name").GetComponent<UILabel>();
		StoryCompletion = GirlInfo.Find("PlotProgress/Value").GetComponent<UILabel>();
		Intimacy = GirlInfo.Find("Intimacy").GetComponent<UISprite>();
		ExpProgress = GirlInfo.Find("ExpProgress").GetComponent<UIProgressBar>();
		PhyProgress = GirlInfo.Find("PhyProgress").GetComponent<UIProgressBar>();
		DialogArea = Panel.transform.Find("DialogArea").GetComponent<UIButton>();
		EventDelegate.Set(DialogArea.onClick, SetFalse);
		UIButton Btn_SecretPhoto = GirlInfo.Find("Btn_SecretPhoto").GetComponent<UIButton>();
		EventDelegate.Set(Btn_SecretPhoto.onClick, ClickPicture);
		Btn_Secret = GirlInfo.Find("Btn_Secret").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Secret.onClick, ClickSecret);
		UIButton Btn_Back = Panel.transform.Find("Btn_Back").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Back.onClick, BackHome);
		hourGlass = PhyProgress.transform.Find("HourGlass").gameObject;
		// Loops forever from Init onward. SelectPlot and ShowGlassHide only toggle its visibility.
		hourGlass.transform.DORotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).SetLoops(-1);
		Btn_Add = PhyProgress.transform.Find("Btn_Add").GetComponent<UIButton>();
		EventDelegate.Set(Btn_Add.onClick, ClickAddPhy);

		heart = Panel.transform.Find("Heart").gameObject;
		GridInit();
	}

	static void GridInit()
	{
		GameObject Block = Panel.transform.Find("HeadView/SourceItem").gameObject;
		for (int i = 1; i < 13; i++)
		{
			// Each clone is named Item_i so that ClickItem can parse the id back out, and its icon
			// sprite becomes head_i.
			GameObject item = NGUITools.AddChild(HeadGrid.gameObject, Block);
			item.SetActive(true);
			item.name = "Item_" + i;
			item.transform.Find("Icon").GetComponent<UISprite>().spriteName = "head_" + i;
			UIButton btn = item.GetComponent<UIButton>();
			EventDelegate.Set(btn.onClick, ClickItem);
		}
		selectBG = Panel.transform.Find("HeadView/selectBG").gameObject;
	}

	static void GridUpdate()
	{
		for (int i = 1; i < 13; i++)
		{
			Transform item = HeadGrid.Find("Item_" + i);
			Story story = PlotManage.GetStory(i);
			item.Find("Icon").gameObject.SetActive(story.isPass);
			item.Find("Lock").gameObject.SetActive(!story.isPass);
		}
	}

	static void ClickItem()
	{
		// Substring(5) strips "Item_", the same scheme as the home grid. Unlike the home grid, the
		// gate here is isPass, not isPay.
		byte id = byte.Parse(UIButton.current.name.Substring(5));
		Story story = PlotManage.GetStory(id);
		if (!story.isPass)
		{
			ViewMsg.SimpleOpen("过关后解锁");
			return;
		}
		curSelectID = id;
		SelectPlot(curSelectID);
	}

	public static void ShowPicture(byte id)
	{
		// Removes the previous picture so only one Picture child exists under Des.
		if (Des.Find("Picture"))
			GameObject.Destroy(Des.Find("Picture").gameObject);
		GameObject source = ResManage.Instance.GetPicture(id);
		Transform item = NGUITools.AddChild(Des.gameObject, source).transform;
		item.name = "Picture";
		// The prefab must contain touch_1 through touch_5, each with a UIButton, or GetComponent
		// fails.
		for (int i = 0; i < 5; i++)
		{
			UIButton btn = item.Find("touch_" + (i + 1)).GetComponent<UIButton>();
			EventDelegate.Set(btn.onClick, ClickTouchGirl);
		}
	}
	/// <summary>
	/// 单击 头像按钮 选中按钮
	/// </summary>
	public static void SelectPlot(byte id)
	{
		ShowPicture(id);
		Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
		DOTween.To(() => Fade.color, x => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1).Restart();

		// Girls are 0-based and stories are 1-based, so story 3 maps to girl 2.
		Girl girl = GirlManage.Instance.GetGirl(id - 1);
		Story story = PlotManage.GetStory(id);
		GrilName.text = story.nickName;
		StoryCompletion.text = story.complete + "%";
		UpdatePhyProgress(girl);
		UpdateExpProgress(girl.intimacy);
		UpdateIntimacyLevel(girl.intimacyLevel);
		Btn_Secret.transform.Find("Constellation").GetComponent<UISprite>().spriteName = "Constellation_" + id;
		selectBG.transform.DOMove(HeadGrid.Find("Item_" + id).position, 0.15f).Restart();
		// Resets the secret button to its unrevealed state; ClickSecret flips these two.
		Btn_Secret.transform.Find("Text").gameObject.SetActive(true);
		Btn_Secret.transform.Find("Label").gameObject.SetActive(false);

		//右方图片区 进入前隐藏提示
		DialogArea.gameObject.SetActive(false);
		hourGlass.SetActive(girl.IsRecover);
		Des.Find("CG").gameObject.SetActive(false);
	}
	/// <summary>
	/// 点击触摸女生 弹出提示 增加亲密度
	/// </summary>
	static void ClickTouchGirl()
	{
		// Strips "touch_", leaving the zone number as a string, for example "3".
		string part = UIButton.current.name.Substring(6);
		string canTouch = GirlManage.Instance.CheckCanTouch(curSelectID - 1, int.Parse(part));
		// CheckCanTouch returns the literal "true" on success; any other string is treated as the
		// message shown in the tip.
		if (canTouch.Equals("true"))
		{
			// Range with int bounds excludes the maximum, so r is 0, 1 or 2 and the sound is
			// sound_part_r.
			int r = UnityEngine.Random.Range(0, 3);
			string soundName = "sound_" + part + "_" + r;
			SoundManage.GirlSoundPlay(soundName);

			DialogArea.gameObject.SetActive(true);
			UISprite Item = DialogArea.transform.Find("Item").GetComponent<UISprite>();
			// The dialog bubble is placed at a Point sibling of the touched zone, so each touch
			// zone needs one under the same parent.
			Transform point = UIButton.current.transform.parent.Find("Point");
			Item.transform.position = point.position;
			Item.color = new Color(1, 1, 1, 0);
			DOTween.To(() => Item.color, x => Item.color = x, Color.white, 1).Restart();

			UILabel dialog = DialogArea.transform.Find("Item/Label").GetComponent<UILabel>();
			// Digits are concatenated, not added. With curSelectID 3, part "2" and random 1, the
			// id is "103"+"2"+"1" = 10321.
			int dialogID = int.Parse(string.Concat(100 + curSelectID, part, UnityEngine.Random.Range(0, 2)));
			string str = GirlManage.Instance.GetDialog(dialogID);
			dialog.text = str;
			dialog.GetComponent<TypewriterEffect>().ResetToBeginning(str);

			GirlManage.Instance.AddExp(curSelectID - 1);
		}
		else
		{
			ViewMsg.ShowTip(UIButton.current.transform.position, canTouch);
		}
	}

	public static void PopHeart(int value)
	{
		// Reads UIButton.current, so this only places the heart correctly while a button click is
		// being handled.
		Vector3 startPos = UIButton.current.transform.position;
		GameObject item = NGUITools.AddChild(Panel, heart);
		item.SetActive(true);
		item.transform.position = startPos;
		item.transform.Find("Value").GetComponent<UILabel>().text = "+" + value;
		UISprite sprite = item.GetComponent<UISprite>();

		//浮动上升动画
		DOTween.Sequence().Append(item.transform.DOLocalMoveY(50, 0.5f).SetRelative()).Append(DOTween.To(() => sprite.color, x => sprite.color = x, new Color(1, 1, 1, 0), 1))
			.OnComplete(() => DelHeart(item));
	}
	static void DelHeart(GameObject item)
	{
		GameObject.Destroy(item);
	}

	/// <summary>
	/// 点击 查看秘密 按钮
	/// </summary>
	static void ClickSecret()
	{
		Girl girl = GirlManage.Instance.GetGirl(curSelectID - 1);
		// Level 2 or higher reveals the secret text, read with dialog id 100 + curSelectID, so
		// story 3 uses 103.
		if (girl.intimacyLevel >= 2)
		{
			Btn_Secret.transform.Find("Text").gameObject.SetActive(false);
			UILabel label = Btn_Secret.transform.Find("Label").GetComponent<UILabel>();
			label.text = GirlManage.Instance.GetDialog(100 + curSelectID);
			label.gameObject.SetActive(true);
		}
		else
			ViewMsg.SimpleOpen("需要：亲密度达到【亲密】");
	}
	/// <summary>
	/// 查看图片
	/// </summary>
	static void ClickPicture()
	{
		Story story = PlotManage.GetStory(curSelectID);
		// The CG stays locked until completion reaches 100. Opening it also hides any open dialog
		// bubble.
		if (story.complete >= 100)
		{
			Des.Find("CG").GetComponent<UITexture>().mainTexture = ResManage.Instance.GetCG(curSelectID);
			Des.Find("CG").gameObject.SetActive(true);
			DialogArea.gameObject.SetActive(false);
		}
		else
			ViewMsg.SimpleOpen("需要：剧情完成100%");
	}
	/// <summary>
	/// 更新亲密度进度
	/// </summary>
	public static void UpdateExpProgress(int value)
	{
		// Intimacy runs 0..100 on the bar, so 45 gives 0.45.
		ExpProgress.value = value / 100f;
	}

	public static void ShowGlassHide(Girl girl)
	{
		// Ignores updates for any girl whose modelId differs from the shown selection.
		if (girl.modelId == curSelectID)
			hourGlass.SetActive(girl.IsRecover);
	}
	/// <summary>
	/// 更新体力进度
	/// </summary>
	public static void UpdatePhyProgress(Girl girl)
	{
		if (girl.modelId == curSelectID)
			PhyProgress.value = girl.power / 100f;
	}
	/// <summary>
	/// 更新亲密等级
	/// </summary>
	public static void UpdateIntimacyLevel(int level)
	{
		Intimacy.spriteName = "icon_lev_" + level;
	}
	/// <summary>
	/// 返回封面
	/// </summary>
	static void BackHome()
	{
		Panel.SetActive(false);
		// ViewNav.Open reopens the home tab, which then shows again. Data is saved after the
		// switch.
		ViewNav.Open();
		MainControl.DataSave();
	}

	static void SetFalse()
	{
		DialogArea.gameObject.SetActive(false);
	}

	static void ClickAddPhy()
	{
		ViewMsg.Open("一个鸡腿补满女友体力？", AddPhy);
	}

	/// <summary>
	/// Confirm callback from ClickAddPhy. A full girl costs nothing; otherwise one Chicken refills
	/// power to 100.
	/// </summary>
	static void AddPhy()
	{
		Girl girl = GirlManage.Instance.GetGirl(curSelectID - 1);
		if (girl.power >= 100)
		{
			ViewMsg.SimpleOpen("女友体力充沛");
			return;
		}
		if (PlayerInfo.Chicken > 0)
		{
			girl.power = 100;
			UpdatePhyProgress(girl);
			PlayerInfo.ChickenSub();
		}
		else
			ViewMsg.SimpleOpen("你没有多余的鸡腿了");
	}
}

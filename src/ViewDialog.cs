/*
 * Drives the dialog screen through static methods. Init finds the panels and wires the buttons
 * once. ShowBegin sets up a step from scratch after clearing the chat log, and ShowStep moves from
 * the previous step to the current one, changing only what differs. Both end in ShowChat, which
 * appends a speech bubble to a scrolling log whose offsets Clear resets. Menu and pause buttons
 * forward to DialogControl, PlotManage and ViewNav, and roles leave the stage by being moved to
 * world position (100,100,100).
 */
using UnityEngine;
using DG.Tweening;

public class ViewDialog
{
    private static bool isInit = false;

    private static GameObject Panel;
    private static GameObject PausePanel;

    /// <summary>
    /// Parent of the role objects; ShowBegin parks all of its children before placing the step's
    /// roles.
    /// </summary>
    public static Transform RoleContainer;

    private static UITexture curBg;

    private static UITexture widget;

    private static bool faceReset;

    private static UIButton btn_FastForward;
    private static UIButton btn_BackFlow;

    private static GameObject SourceItem;
    private static UIPanel DialogArea;

    /// <summary>
    /// itemOffest is the y of the newest bubble and panelOffest the log's scroll; both grow by each
    /// bubble's step height and go back to zero in Clear.
    /// </summary>
    static int itemOffest;
    static int panelOffest;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        // ViewDebug.Open calls EnableBackFlow, which needs btn_BackFlow, so Init must run before
        // this line.
        ViewDebug.Open();
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DialogPanel").gameObject;

        RoleContainer = Panel.transform.Find("View/RoleContainer");

        curBg = Panel.transform.Find("View/BG").GetComponent<UITexture>();
        widget = Panel.transform.Find("View/Widget/Widget").GetComponent<UITexture>();

        DialogArea = Panel.transform.Find("DialogArea").GetComponent<UIPanel>();

        SourceItem = Panel.transform.Find("SourceItem").gameObject;

        UIButton clickArea = Panel.transform.Find("ClickArea").GetComponent<UIButton>();
        EventDelegate.Set(clickArea.onClick, ClickDialogArea);

        UIButton btn_Pause = Panel.transform.Find("Menu/btn_Pause").GetComponent<UIButton>();
        btn_BackFlow = Panel.transform.Find("Menu/btn_BackFlow").GetComponent<UIButton>();
        btn_FastForward = Panel.transform.Find("Menu/btn_FastForward").GetComponent<UIButton>();

        EventDelegate.Set(btn_Pause.onClick, ClickPause);
        EventDelegate.Set(btn_BackFlow.onClick, ClickBackFlow);
        EventDelegate.Set(btn_FastForward.onClick, ClickFastForward);

        PausePanel = ViewGlobal.UIRoot.transform.Find("GamePanel/PausePanel").gameObject;

        UIButton btn_ReStart = PausePanel.transform.Find("btn_ReStart").GetComponent<UIButton>();
        UIButton btn_Home = PausePanel.transform.Find("btn_Home").GetComponent<UIButton>();
        UIButton btn_Close = PausePanel.transform.Find("btn_Close").GetComponent<UIButton>();

        EventDelegate.Set(btn_ReStart.onClick, ReStart);
        EventDelegate.Set(btn_Home.onClick, QuitGame);
        EventDelegate.Set(btn_Close.onClick, PausePanelClose);

    }

    public static void EnableBackFlow(bool value)
    {
        btn_BackFlow.gameObject.SetActive(value);
    }

    static void ClickDialogArea()
    {
        // Advances only when ClickControl allows it, then reports the click to ClickControl.
        if (ClickControl.canClick)
        {
            DialogControl.Instance.ClickNext();
            ClickControl.Click();
        }
    }

    public static void ShowBegin(BaseObject step)
    {
        // Removes earlier bubbles and resets the offsets, so the first bubble lands at y 80 or 90.
        Clear();

        curBg.mainTexture = PlotData.GetImage(step.bgId);

        SoundManage.MusicPlay(step.musicId);

        // Sound id 0 means no sound.
        if (step.soundId != 0)
            SoundManage.SoundPlay(step.soundId);

        // Parks every role so those absent from this step stay out of view; only non-null entries
        // of step.roles are placed back.
        foreach (Transform tra in RoleContainer)
        {
            tra.position = Vector3.one * 100;
        }

        for (int i = 0; i < step.roles.Length; i++)
        {
            RoleObject roleStep = step.roles[i];

            if (roleStep != null)
            {
                Transform curRoleTra = PlotData.GetRole(roleStep.roleId).transform;

                // x keeps the sign of ratio and y takes its magnitude, so a negative ratio mirrors
                // the role; e.g. ratio -1 gives scale (-1, 1).
                curRoleTra.localScale = new Vector3(roleStep.ratio, Mathf.Abs(roleStep.ratio));
                curRoleTra.Find("curFace").GetComponent<UISprite>().spriteName = roleStep.phizId.ToString();

                // Starts at rolePos and tweens to movePos over 0.3 s.
                curRoleTra.localPosition = roleStep.rolePos;
                curRoleTra.DOLocalMove(roleStep.movePos, 0.3f);

            }

        }

        // A widget field holding the text null means no widget; any other value is parsed as an
        // integer widget id, which throws if it is not numeric.
        if (!step.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(step.widget));
            widget.gameObject.SetActive(true);
            widget.MakePixelPerfect();
        }
        else
        {
            widget.gameObject.SetActive(false);
        }

        string chat = PlotData.GetText(step.textId);

        ShowChat(step, chat);

    }

    public static void ShowStep(BaseObject curStep, BaseObject prevStep)
    {
        ViewDebug.ShowStep("当前ID: " + curStep.id + " 下一步ID：" + curStep.nextId + " 选择ID:" + curStep.chooseID + " 背景:" + curStep.bgId);

        // The texture is swapped only when the background changes, and then fades in from
        // transparent over 0.5 s.
        if (curStep.bgId != prevStep.bgId)
        {
            curBg.mainTexture = PlotData.GetImage(curStep.bgId);
            curBg.color = new Color(1, 1, 1, 0);

            DOTween.To(() => curBg.color, x => curBg.color = x, Color.white, 0.5f);
        }

        if (curStep.musicId != prevStep.musicId)
        {
            SoundManage.MusicPlay(curStep.musicId);
        }

        // Any non-zero sound plays on every step, while music restarts only when its id changes.
        if (curStep.soundId != 0)
        {
            SoundManage.SoundPlay(curStep.soundId);
        }


        // Walks three role slots, so roles needs at least three entries in both steps; slot i of
        // the previous step is compared with slot i of the current one.
        for (int i = 0; i < 3; i++)//更新背景人物
        {
            RoleObject nextRole = curStep.roles[i];

            if (nextRole != null)
            {
                // posX records the target x, which ShowChat uses to place the bubble arrow.
                PlotData.GetRole(nextRole.roleId).posX = nextRole.movePos.x;
                Transform roleTra = PlotData.GetRole(nextRole.roleId).transform;

                roleTra.localScale = new Vector3(nextRole.ratio, Mathf.Abs(nextRole.ratio));

                // A new or different role in this slot: the old one is parked and the face is set
                // directly, with no fade.
                if (prevStep.roles[i] == null || nextRole.roleId != prevStep.roles[i].roleId)
                {
                    if (prevStep.roles[i] != null)
                        PlotData.GetRole(prevStep.roles[i].roleId).transform.position = Vector3.one * 100;

                    roleTra.Find("curFace").GetComponent<UISprite>().spriteName = nextRole.phizId.ToString();
                }
                else if (faceReset)
                {
                    // With faceReset set, the face fades in from transparent over 0.3 s even when
                    // the expression is unchanged.
                    UISprite face = roleTra.Find("curFace").GetComponent<UISprite>();

                    face.spriteName = nextRole.phizId.ToString();
                    face.color = new Color(1, 1, 1, 0);

                    DOTween.To(() => face.color, x => face.color = x, Color.white, 0.3f);


                }
                else if (nextRole.phizId != prevStep.roles[i].phizId)
                {
                    // Same role with a new expression: preFace keeps the old face behind while
                    // curFace fades in the new one, giving a cross-fade.
                    roleTra.Find("preFace").GetComponent<UISprite>().spriteName = prevStep.roles[i].phizId.ToString();

                    UISprite face = roleTra.Find("curFace").GetComponent<UISprite>();

                    face.spriteName = nextRole.phizId.ToString();
                    face.color = new Color(1, 1, 1, 0);

                    DOTween.To(() => face.color, x => face.color = x, Color.white, 0.3f);
                }


                roleTra.localPosition = nextRole.rolePos;

                // Tweens only when the two positions differ; otherwise the role stays at rolePos.
                if (nextRole.rolePos != nextRole.movePos)
                    roleTra.DOLocalMove(nextRole.movePos, 0.3f);

            }
            else if (prevStep.roles[i] != null)
            {
                // Slot now empty: park the previous role and return posX to its off-stage value of
                // -100.
                Role temRole = PlotData.GetRole(prevStep.roles[i].roleId);
                temRole.transform.position = Vector3.one * 100;
                temRole.posX = -100;
            }

        }

        if (!curStep.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(curStep.widget));
            widget.gameObject.SetActive(true);
            widget.MakePixelPerfect();
        }
        else
        {
            widget.gameObject.SetActive(false);
        }

        string str = PlotData.GetText(curStep.textId);

        ShowChat(curStep, str);

        // faceReset lasts for one step only and is cleared after each ShowStep.
        faceReset = false;
    }

    private static void ShowChat(BaseObject step, string str)
    {
        // Each call adds one bubble under the scrolling DialogArea, and bubbles are removed only
        // by Clear.
        GameObject item = NGUITools.AddChild(DialogArea.gameObject, SourceItem);

        UILabel lab = item.transform.Find("Label").GetComponent<UILabel>();
        lab.text = str;

        Transform arrow = item.transform.Find("Arrow");

        // With a speaker, the bubble and arrow take the role's color and the arrow sits at 0.8 of
        // the role's posX; e.g. posX 150 gives arrow x 120.
        if (step.curRole != RoleId.None)
        {
            arrow.gameObject.SetActive(true);
            Role role = PlotData.GetRole(step.curRole);//找到对应的人物
            item.GetComponent<UISprite>().color = role.color;
            arrow.GetComponent<UISprite>().color = role.color;
            arrow.localPosition = new Vector3(role.posX * 0.8f, -2);
        }
        else
        {
            arrow.gameObject.SetActive(false);
        }

        int higth = 80;
        // A label taller than 22 counts as wrapped: the bubble background is set to height 80, the
        // step becomes 90 instead of 80, and the label is moved down.
        if (lab.height > 22)
        {
            item.GetComponent<UISprite>().height = 80;
            higth = 90;
            lab.transform.localPosition = new Vector3(25, -52);
        }

        // Trace: two one-line bubbles give itemOffest 80 then 160; after the second, the panel
        // tweens to y -65-160=-225 and the clip offset becomes -170+160=-10, so the view follows
        // the newest bubble.
        itemOffest += higth;
        panelOffest += higth;

        item.transform.localPosition = new Vector3(-200, itemOffest);
        item.SetActive(true);

        // The bubble scales up from zero after a 0.2 s delay, by which time the 0.2 s scroll has
        // finished.
        item.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).From().SetDelay(0.2f);
        DialogArea.transform.DOLocalMoveY(-65 - panelOffest, 0.2f);
        DialogArea.clipOffset = new Vector2(0, -170 + panelOffest);
    }

    public static void Close()
    {
        Panel.SetActive(false);
        // Also closes the debug view that Open opened.
        ViewDebug.Close();
    }

    static void ClickPause()
    {
        PausePanel.SetActive(true);
    }

    static void PausePanelClose()
    {
        PausePanel.SetActive(false);
    }

    static void ReStart()
    {
        PausePanel.SetActive(false);
        PlotManage.Instance.Restart();
    }

    static void QuitGame()
    {
        // Closes both panels before telling DialogControl to quit and opening the navigation view.
        Close();
        PausePanel.SetActive(false);
        DialogControl.Instance.QuitGame();
        ViewNav.Open();
    }

    static void ClickBackFlow()
    {
        DialogControl.Instance.BackFlow();
    }

    static void ClickFastForward()
    {
        DialogControl.Instance.FastForward();
    }

    public static void ShowFastForward(bool value)
    {
        btn_FastForward.gameObject.SetActive(value);
    }

    static void Clear()
    {
        // Destroy takes effect at the end of the frame, but the offsets reset at once, so bubbles
        // added in the same frame still start from zero.
        foreach (Transform tra in DialogArea.transform)
        {
            GameObject.Destroy(tra.gameObject);
        }

        itemOffest = 0;
        panelOffest = 0;
    }

}

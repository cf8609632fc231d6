/*
 * Shows a choice panel of up to four buttons for a plot choose id. Init finds the panel and its
 * buttons once and wires each click to JumpToStep. ShowBtns plays the choice's music, names each
 * used button with its button id, fills its label and shows the buttons in random order at fixed
 * heights with a staggered pop-in. A click hides the panel, jumps the dialog to the id read back
 * from the button name, and plays the great or bad effect for event ids 1 and 2.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ViewChoose
{
    private static bool isInit;

    private static GameObject Panel;

    private static Transform[] btns = new Transform[4];
    private static int[] posY = new int[] { 0, -70, -140, -210 };

    public static void Open(int id)
    {
        Init();
        Panel.SetActive(true);

        ShowBtns(id);
    }

    static void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/ChoosePanel").gameObject;

        Transform bnsTra = Panel.transform.Find("Btns");

        for (int i = 0; i < 4; i++)
        {
            btns[i] = bnsTra.Find("Btn_" + i);
            EventDelegate.Set(btns[i].GetComponent<UIButton>().onClick, JumpToStep);
        }

    }

    private static void ShowBtns(int id)
    {
        SelectObject btnList = PlotData.GetChoose(id);

        SoundManage.MusicPlay(btnList.musicId);

        // Assumes at most four entries, the size of btns and posY.
        int length = btnList.btns.Length;

        ArrayList objList = new ArrayList();

        // Hides all four first so buttons left over from a larger earlier choice do not stay
        // visible.
        for (int i = 0; i < 4; i++)
        {
            btns[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < length; i++)
        {
            btns[i].name = btnList.btns[i].ToString();

            BtnObject btn=PlotData.GetBtn( btnList.btns[i]);

            btns[i].Find("Label").GetComponent<UILabel>().text = PlotData.GetText(btn.textId);
            objList.Add(btns[i]);
        }

        for (int i = 0; i < length; i++)
        {
            // Picks a random remaining button for slot i and removes it afterwards, so each used
            // button lands in one distinct slot; e.g. three buttons fill y 0, -70 and -140 in a
            // shuffled order.
            Transform objTra = (Transform)objList[Random.Range(0, objList.Count)];
            objTra.gameObject.SetActive(true);
            objTra.localPosition = new Vector3(0, posY[i]);

            // Each button scales up from zero over 0.3 s, starting 0.2 s after the one before.
            objTra.DOScale(Vector3.zero, 0.3f).From().SetDelay(i * 0.2f);

            objList.Remove(objTra);
        }

    }

    static void JumpToStep()
    {
        Panel.SetActive(false);

        // The clicked button's name holds its button id, set in ShowBtns.
        int tag = int.Parse(UIButton.current.name);

        DialogControl.Instance.JumpToStep(tag);

        BtnObject btn = PlotData.GetBtn(tag);

        if (btn.eventId == 1)
        {
            Effect.Play("Effect_Great", new Vector3(0, 0.3f));
            SoundManage.SoundPlay("sound_great");
        }

        if (btn.eventId == 2)
        {
            Effect.Play("Effect_Bad", new Vector3(0, 0.3f));
            SoundManage.SoundPlay("sound_bad");
        }
    }
}

/*
 * Drives one story run through a lazily made singleton. DialogStart resets the score and history
 * and shows the first step; ClickNext follows the current step to its choice, its next step, a
 * fail or a pass; JumpToStep adds a chosen button's score before showing that button's target.
 * Every step after the first goes through ShowStep, which records it in history, and StepShown,
 * which plays the step's effect, keeps role blinking matched to who is on screen and updates the
 * fast-forward button. ClickNext and FastForward read curStep, so DialogStart has to run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情流程：显示步骤、选择、结局、快进与调试跳转
/// </summary>
public class DialogControl
{
    private static DialogControl instance;

    public static DialogControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DialogControl();
            }
            return instance;
        }
    }

    private DialogControl() { }

    private BaseObject curStep;
    private int score;
    /// <summary>
    /// Ids of the shown steps in order, with the current step last; BackFlow pops from it.
    /// </summary>
    private List<int> history = new List<int>();
    /// <summary>
    /// Role ids whose blink is running, so StartBlink is called once per role and StopBlink once
    /// when that role leaves the screen.
    /// </summary>
    private HashSet<byte> blinking = new HashSet<byte>();

    public void DialogStart(int startId)
    {
        score = 0;
        ViewDebug.ShowScore(score);
        history.Clear();
        curStep = PlotData.GetBaseEvent(startId);
        // Added here because the first step does not pass through ShowStep, which records every
        // later step.
        history.Add(curStep.id);
        ViewDialog.ShowBegin(curStep);
        StepShown(curStep);
    }

    public void ClickNext()
    {
        // A choice wins over nextId; only a step with neither a choice nor a next step ends the
        // story, as a fail when eventId is "fail" and as a pass otherwise.
        if (curStep.chooseID != 0)
        {
            PlotData.SetChooseProgress(curStep.chooseID);
            ViewChoose.Open(curStep.chooseID);
        }
        else if (curStep.nextId != 0)
        {
            ShowStep(PlotData.GetBaseEvent(curStep.nextId));
        }
        else if (curStep.eventId.Equals("fail"))
        {
            PlotManage.Instance.GameFail();
        }
        else
        {
            PlotManage.Instance.PlotPass();
        }
    }

    public void JumpToStep(int btnId)
    {
        BtnObject btn = PlotData.GetBtn(btnId);
        // The score adds up over every button chosen since DialogStart.
        score += btn.score;
        ViewDebug.ShowScore(score);
        PlotData.SetBtnProgress(btnId);
        ShowStep(PlotData.GetBaseEvent(btn.nextId));
    }

    /// <summary>
    /// 快进到下一个选择，只有曾经到过这个选择才可以
    /// </summary>
    public void FastForward()
    {
        int id = NextChoiceStep();
        if (id >= 0)
            ShowStep(PlotData.GetBaseEvent(id));
    }

    public void BackFlow()
    {
        // With fewer than two entries there is no earlier step to return to.
        if (history.Count < 2)
            return;
        // Example: history [3, 7, 9] drops 9 and reads 7, then drops 7 as well because ShowStep
        // adds it again, leaving [3, 7] with step 7 on screen.
        history.RemoveAt(history.Count - 1);
        int id = history[history.Count - 1];
        history.RemoveAt(history.Count - 1);
        ShowStep(PlotData.GetBaseEvent(id));
    }

    public void DirectJump(int id)
    {
        ShowStep(PlotData.GetBaseEvent(id));
    }

    public void QuitGame()
    {
        blinking.Clear();
        PlotManage.Instance.QuitGame();
    }

    private void ShowStep(BaseObject step)
    {
        BaseObject prevStep = curStep;
        curStep = step;
        history.Add(step.id);
        ViewDialog.ShowStep(step, prevStep);
        StepShown(step);
    }

    private void StepShown(BaseObject step)
    {
        if (!step.effect.Equals("null"))
            Effect.Play(step.effect, new Vector3(0, 0.3f));

        // The set merges roles that appear more than once in a step and skips empty slots.
        HashSet<byte> onScreen = new HashSet<byte>();
        foreach (RoleObject roleStep in step.roles)
        {
            if (roleStep != null)
                onScreen.Add(roleStep.roleId);
        }
        foreach (byte id in onScreen)
        {
            Role role = PlotData.GetRole(id);
            // Add is false for a role that already blinks, so roles staying on screen are not
            // restarted.
            if (role.canBlink && blinking.Add(id))
                role.StartBlink();
        }
        // Stops and forgets each blinking role that is not in this step.
        blinking.RemoveWhere(id =>
        {
            if (onScreen.Contains(id))
                return false;
            PlotData.GetRole(id).StopBlink();
            return true;
        });

        // The fast-forward button shows only when a choice ahead has been reached before.
        ViewDialog.ShowFastForward(NextChoiceStep() >= 0);
    }

    /// <summary>
    /// 后面第一个有选择的步骤，没有到过这个选择时返回 -1
    /// </summary>
    private int NextChoiceStep()
    {
        // Walks the nextId chain from the step after the current one; the first step with a choice
        // decides the result, and a chain ending in 0 gives -1.
        int id = curStep.nextId;
        while (id != 0)
        {
            BaseObject step = PlotData.GetBaseEvent(id);
            if (step.chooseID != 0)
                return PlotData.ChooseVailable(step.chooseID) ? step.id : -1;
            id = step.nextId;
        }
        return -1;
    }
}

/*
 * Loads the plot data of each of the 13 stories in StoryList and walks every step reachable from
 * its startId, breadth first, following nextId or, at a choice, each button's nextId. Each step
 * must have its own id, a text, known roles, and a choice and buttons that exist in the data. A
 * step with neither a choice nor a next step must end in a pass or fail event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryStepReachableFromAStoryStartHasItsTextChoiceButtonsAndRoles()
    {
        using (Game g = new Game())
        {
            g.Until(() => g.Shows("LoginPanel/Btn_Login"));
            ViewDialog.Open();
            ArrayList stories = (ArrayList)NGUIJson.jsonDecode(Resources.Load<TextAsset>("GameFiles/StoryList").text);
            Assert.Equal(13, stories.Count);
            for (byte id = 0; id < 13; id++)
            {
                // PlotData.Init runs as a coroutine; one second of frames lets it load before
                // progressData is read.
                CoroutineRunner.StartCoroutineRunner(PlotData.Init(id));
                g.Run(1);
                Hashtable buttons = (Hashtable)PlotData.progressData["btn"], choices = (Hashtable)PlotData.progressData["choose"];
                Queue<int> todo = new Queue<int>();
                todo.Enqueue(int.Parse(((Hashtable)stories[id])["startId"].ToString()));
                HashSet<int> seen = new HashSet<int>();
                while (todo.Count > 0)
                {
                    int stepId = todo.Dequeue();
                    // The seen set skips steps already checked, so loops and merging branches
                    // still end the walk.
                    if (!seen.Add(stepId))
                        continue;
                    BaseObject step = PlotData.GetBaseEvent(stepId);
                    Assert.Equal(stepId, step.id);
                    // The test treats this fixed string as a missing text.
                    Assert.NotEqual("没有找到对应文字", PlotData.GetText(step.textId));
                    foreach (RoleObject role in step.roles)
                        if (role != null)
                            Assert.NotNull(PlotData.GetRole(role.roleId));
                    if (step.curRole != RoleId.None)
                        Assert.NotNull(PlotData.GetRole(step.curRole));
                    // A nonzero chooseID makes the step a choice: its buttons decide where the
                    // walk goes, and the step's nextId is not followed.
                    if (step.chooseID != 0)
                    {
                        Assert.True(choices.ContainsKey(step.chooseID.ToString()));
                        foreach (int b in PlotData.GetChoose(step.chooseID).btns)
                        {
                            Assert.True(buttons.ContainsKey(b.ToString()));
                            Assert.NotEqual("没有找到对应文字", PlotData.GetText(PlotData.GetBtn(b).textId));
                            todo.Enqueue(PlotData.GetBtn(b).nextId);
                        }
                    }
                    else if (step.nextId != 0)
                        todo.Enqueue(step.nextId);
                    else
                        Assert.Contains(step.eventId, new[] { "pass", "fail" });
                }
                // Clears this story's data before the next one loads.
                PlotData.DataClear();
            }
        }
    }
}

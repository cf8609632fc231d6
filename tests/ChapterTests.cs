/*
 * Plays chapter 1 from the home screen that a first login leaves, and checks what the player sees
 * and what is kept. The tests cover the pass and fail endings, the progress file and the server's
 * copy of the plot, the chicken cost of entering and restarting, fast forward and the debug step
 * tools. One test instead points the asset path at a folder holding only story_0's data and plays
 * that story to its end. Each test builds its own Game, with a new save folder and server, and
 * disposes it.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class ChapterTests
{
    /// <summary>
    /// Reads story 1's progress file from the game's dynamic data path; the pass test checks that
    /// it holds the story's result.
    /// </summary>
    static string Progress()
    {
        return File.ReadAllText(DataBase.dynamicPath + "GameAsset/story_1/Progress.txt");
    }

    [Fact]
    public void ChapterOnePlayedToThePassEndingIsPassedAndSavedHereAndOnTheServer()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            // Entering chapter 1 leaves five chickens; the restart test below sees one more spent.
            Assert.Equal(5, PlayerInfo.Chicken);
            g.Until(() => PlotManage.InGame);
            // Each screen line gives an object path, two spaces, then what it shows, such as a
            // texture name; Shows matches on that prefix.
            Assert.True(g.Shows("GamePanel/DialogPanel/View/BG  texture bg_1"));
            Assert.Contains("BGM on, playing mu_1", g.Screen);
            // Clicks within the block time are ignored.
            Host.Click("GamePanel/DialogPanel/ClickArea");
            // Both clicks go straight to Host, so no game time passes between them; after half a
            // second the view is only one step on, with that step's widget texture.
            Host.Click("GamePanel/DialogPanel/ClickArea");
            g.Run(0.5f);
            Assert.True(g.Shows("GamePanel/DialogPanel/View/Widget/Widget  texture wi_1"));
            g.Click("GamePanel/DialogPanel/ClickArea");
            // Step 3 brings the blinking role 2 and the effect.
            Assert.Contains("Effect_Great(Clone)", g.Screen);
            GameObject face = ViewGlobal.UIRoot.transform.Find("GamePanel/DialogPanel/View/RoleContainer/Role_2/curFace").gameObject;
            bool blinked = false;
            // Thirty samples a tenth of a second apart cover three seconds, because the loop's
            // iterator runs the frames after each check; one hidden sample is enough to count as a
            // blink.
            for (int i = 0; i < 30; i++, g.Run(0.1f))
                blinked |= !face.activeSelf;
            Assert.True(blinked);
            g.Click("GamePanel/DialogPanel/ClickArea");
            g.Click("GamePanel/DialogPanel/ClickArea");
            // Two more clicks reach the first choice, which the debug panel names by its id.
            Assert.Equal("ChooseID:1", g.Label("GamePanel/DebugPanel/ChooseID"));
            g.Click("GamePanel/ChoosePanel/Btns/1");
            Assert.Contains("last sound sound_great", g.Screen);
            Assert.Equal("Score:10", g.Label("GamePanel/DebugPanel/Score"));
            // Play takes button 1 at any later choice and clicks until the result panel's home
            // button shows, then waits for requests to end.
            g.Play("1");
            Assert.True(g.Shows("GamePanel/ResultPanel/Success"));
            Assert.True(PlotManage.GetStory(1).isPass);
            Assert.Contains("\"1\":1", Progress());
            // A new server gives the first new user the id 10001; plotStr is a JSON array whose
            // element at index 1 holds story 1, with isPass kept as the string "1".
            Hashtable saved = (Hashtable)((ArrayList)NGUIJson.jsonDecode(g.ServerData("10001")["plotStr"].ToString()))[1];
            Assert.Equal("1", saved["isPass"]);
            g.Click("GamePanel/ResultPanel/Btn_Home");
            Assert.Equal("50%", g.Label("HomePanel/Home/Des/Info/Progress/Value"));
        }
    }

    [Fact]
    public void TheFailEndingCountsAFailAndShowsTheProgress()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            // Button 2 at the choice leads to the fail ending.
            g.Play("2");
            Assert.True(g.Shows("GamePanel/ResultPanel/Fail"));
            Assert.Contains("last sound sound_bad", g.Screen);
            Assert.Equal(1, PlotManage.GetStory(1).failCount);
            Assert.False(PlotManage.GetStory(1).isPass);
            g.Click("GamePanel/ResultPanel/Btn_Home");
            // The pass test above reads 50% here after the pass ending.
            Assert.Equal("51%", g.Label("HomePanel/Home/Des/Info/Progress/Value"));
            Assert.True(g.Shows("HomePanel/Home/Des/Info/Btn_Favorite/Lock"));
        }
    }

    [Fact]
    public void AStoryPlaysToItsEndWhenTheSharedBundleFailsToLoad()
    {
        using (Game g = new Game())
        {
            // The path is changed once the login screen is up but before logging in starts the
            // story.
            g.Until(() => g.Shows("LoginPanel/Btn_Login"));
            string copy = Path.Combine(g.SaveDir, "NoPublic");
            // The copy holds only story_0's data file, so every other asset asked for under this
            // path fails to load.
            Directory.CreateDirectory(Path.Combine(copy, "GameAsset/story_0"));
            File.Copy(Path.Combine(Application.streamingAssetsPath, "GameAsset/story_0/data"), Path.Combine(copy, "GameAsset/story_0/data"));
            DataBase.defaultPath = "File:///" + copy;
            g.Login();
            g.Play("1");
            Assert.True(g.Shows("GamePanel/ResultPanel/Success"));
        }
    }

    [Fact]
    public void WithoutChickensEnteringOffersThemAndUnpaidBillingChangesNothing()
    {
        using (Game g = new Game())
        {
            g.Home();
            // ChickenSub runs until none are left, without going through the screen.
            while (PlayerInfo.Chicken > 0)
                PlayerInfo.ChickenSub();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            Assert.Equal("你的鸡腿不够，2元补满", g.Message);
            // Confirming the refill offer ends with the tip checked below, and the chicken count
            // and game state stay as they were.
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.Equal("支付未完成", g.Label("TipPanel/Label"));
            Assert.Equal(0, PlayerInfo.Chicken);
            Assert.False(PlotManage.InGame);
        }
    }

    [Fact]
    public void ThePauseMenuRestartsSpendingAChickenAndGoesHome()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            g.Until(() => PlotManage.InGame);
            // One click brings the step whose widget wi_1 is checked as gone after the restart.
            g.Click("GamePanel/DialogPanel/ClickArea");
            g.Click("GamePanel/DialogPanel/Menu/btn_Pause");
            g.Click("GamePanel/PausePanel/btn_ReStart");
            // Restarting spends a chicken, taking the count from 5 to 4.
            Assert.Equal(4, PlayerInfo.Chicken);
            Assert.False(g.Shows("GamePanel/DialogPanel/View/Widget/Widget  texture wi_1"));
            g.Click("GamePanel/DialogPanel/Menu/btn_Pause");
            g.Click("GamePanel/PausePanel/btn_Home");
            Assert.False(PlotManage.InGame);
            Assert.True(g.Shows("HomePanel/Home/Des/Info/Btn_Enter"));
        }
    }

    [Fact]
    public void FastForwardIsOfferedOnceTheChoiceAheadWasReached()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            g.Until(() => PlotManage.InGame);
            // On a first play the button is hidden; playing to the fail ending passes the choice,
            // and on the next entry fast forward is offered.
            Assert.False(g.Shows("GamePanel/DialogPanel/Menu/btn_FastForward"));
            g.Play("2");
            g.Click("GamePanel/ResultPanel/Btn_Home");
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            g.Until(() => PlotManage.InGame);
            g.Click("GamePanel/DialogPanel/Menu/btn_FastForward");
            // After fast forward, a single click shows the choice buttons.
            g.Click("GamePanel/DialogPanel/ClickArea");
            Assert.True(g.Shows("GamePanel/ChoosePanel/Btns/1"));
        }
    }

    [Fact]
    public void DebugToolsStepBackAndJumpWithAFallbackToStepZero()
    {
        // The --debug argument goes to Program.Build with the other start arguments.
        using (Game g = new Game("--debug"))
        {
            g.Home();
            g.Click("HomePanel/Home/Des/Info/Btn_Enter");
            g.Until(() => PlotManage.InGame);
            g.Click("GamePanel/DialogPanel/ClickArea");
            Assert.StartsWith("当前ID: 2 ", g.Label("GamePanel/DebugPanel/StepStr"));
            g.Click("GamePanel/DialogPanel/Menu/btn_BackFlow");
            Assert.StartsWith("当前ID: 1 ", g.Label("GamePanel/DebugPanel/StepStr"));
            Assert.True(Host.Type("GamePanel/DebugPanel/JumpTool/Input", "99"));
            g.Click("GamePanel/DebugPanel/JumpTool/Jump");
            // Chapter 1 has no step 99, so the jump gives this warning and the step falls back to
            // 0.
            Assert.Equal("Err:GetBaseEvent:不存在此ID：99", g.Label("GamePanel/DebugPanel/WarnStr"));
            Assert.StartsWith("当前ID: 0 ", g.Label("GamePanel/DebugPanel/StepStr"));
        }
    }
}

/*
 * Drives whole screens through the host: each test loads a scene or calls GlobalModule, runs
 * frames with Frames, pressing Mouse0, Mouse1 or C where needed, and checks panels, passed
 * tutorials, the scene name and the time scale. Panels are read from GlobalModule's private fields
 * by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void MapSceneShowsItsTutorialThenTheTalkOfTheNewStage()
    {
        GlobalModule module = GlobalModule.Instance;
        Application.LoadLevel("Map Scene");
        // The load lands at the end of the first of these frames, so the tap after them reaches a
        // scene that has started.
        Frames(8);
        Frames(1, "Mouse0");
        Assert.True(Passed("Tutorial_106"));

        PlayerPrefs.SetInt("UnlockedStageAmount", 2);
        Application.LoadLevel("Map Scene");
        Frames(8);
        // Each Mouse0 frame shows the next line of the Talk/Talk_Unlock_2 resource, and the tap
        // past its last line records the talk, so with three lines the third tap passes it.
        UILabel label = Panel<PanelTalkManager>("mTalkManager").mLabel;
        Assert.Equal("Captain, the second sea is open!", label.text);
        Frames(1, "Mouse0");
        Assert.StartsWith("Its pirates", label.text);
        Frames(1, "Mouse0");
        Assert.False(Passed("Talk_Unlock_2"));
        Frames(1, "Mouse0");
        Assert.True(Passed("Talk_Unlock_2"));
        // The label is on the talk panel's own object, which is switched off after the last line.
        Assert.False(label.gameObject.activeSelf);
    }

    [Fact]
    public void PassedTutorialsAndTalksAreNotShownAgainUnlessForced()
    {
        Saver.Instance.AddNewTutorial("Tutorial_106");
        Saver.Instance.AddNewTutorial("Talk_Unlock_2");
        PlayerPrefs.SetInt("UnlockedStageAmount", 2);
        GlobalModule.Instance.ShowTutorials("Tutorial_106");
        Application.LoadLevel("Map Scene");
        Frames(8);
        // Null means no panel was made, neither by the direct call nor by the scene, for what is
        // already passed.
        Assert.Null(Panel<PanelTutorialsManager>("mTutorialsManager"));
        GlobalModule.Instance.ShowTalk("Talk_Unlock_2");
        Assert.Null(Panel<PanelTalkManager>("mTalkManager"));

        GlobalModule.Instance.ForceShowTalk("Talk_Unlock_2");
        Assert.Equal("Captain, the second sea is open!", Panel<PanelTalkManager>("mTalkManager").mLabel.text);
    }

    [Fact]
    public void StoreSceneReportsTheVisitAndOffersItsTutorials()
    {
        PlayerPrefs.SetInt("UnlockedStageAmount", 2);
        GlobalModule module = GlobalModule.Instance;
        Application.LoadLevel("Store Scene");
        // Events runs frames while it waits, and those frames also load the scene that sends this
        // report.
        Assert.Equal(new[] { "Event_Level EnterStore Level_2" }, Events(1));
        Frames(8);
        Frames(1, "Mouse0");
        Assert.True(Passed("Tutorial_5"));

        Application.LoadLevel("Store Scene");
        Frames(8);
        Frames(1, "Mouse0");
        Assert.False(Passed("Tutorial_6"));

        PlayerPrefs.SetString("Item_201", "{\"IsUnlocked\":true}");
        Application.LoadLevel("Store Scene");
        Frames(8);
        Frames(1, "Mouse0");
        Assert.True(Passed("Tutorial_6"));
    }

    [Fact]
    public void LevelOneTutorialsShowOnStageOneOnly()
    {
        GlobalVar.CurStageNum = 2;
        GlobalModule.Instance.CheckLevelOneLoseTutorial();
        Assert.Null(Panel<PanelTutorialsManager>("mTutorialsManager"));

        GlobalVar.CurStageNum = 1;
        GlobalModule.Instance.CheckLevelOneLoseTutorial();
        Frames(1, "Mouse0");
        GlobalModule.Instance.CheckLevelOneWinTutorial();
        Frames(1, "Mouse0");
        Assert.True(Passed("Tutorial_3"));
        Assert.True(Passed("Tutorial_4"));
    }

    [Fact]
    public void AFadedLoadShowsTheMaskUntilTheSceneHasLoaded()
    {
        SceneLoader.Load("Main Menu", true);
        UITexture mask = GlobalModule.Instance.Texture_Mask;
        // At 1/30 s a frame, 30 frames are 1 s of the 2 s wait in SceneLoader.StartLoad, so
        // nothing has loaded and the mask is mid-fade.
        Frames(30);
        Assert.True(mask.gameObject.activeSelf);
        Assert.InRange(mask.alpha, 0.4f, 0.6f);
        Assert.Null(Application.loadedLevelName);

        // 62 frames in all pass the 60 of the wait; the load then lands at the end of the frame
        // that ends it.
        Frames(32);
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.False(mask.gameObject.activeSelf);
    }

    [Fact]
    public void TheStoryPlaysThenIsRecordedAndLoadsTheMainMenu()
    {
        Assert.True(StartStoryManager.CanLoadStory());
        Application.LoadLevel("Start Story");
        Frames(50);
        Assert.Equal(0.5f, Time.timeScale);
        Frames(45);
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.False(StartStoryManager.CanLoadStory());
    }

    [Fact]
    public void TheLeftButtonSpeedsTheStoryAndTheRightSkipsIt()
    {
        Application.LoadLevel("Start Story");
        Frames(2);
        Frames(1, "Mouse0");
        // Holding Mouse0 speeds time to 3, and its release, written -Mouse0, brings it back to
        // 0.5.
        Assert.Equal(3, Time.timeScale);
        Frames(1, "-Mouse0");
        Assert.Equal(0.5f, Time.timeScale);
        Frames(1, "Mouse1");
        Frames(31);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void KeyCClearsTheSaveAndTheFpsIsCounted()
    {
        Saver.Instance.AddNewTutorial("TitleStory");
        GlobalModule module = GlobalModule.Instance;
        Frames(20);
        // Outside a debug build C must leave the save alone; in one it clears it, so the story can
        // load again.
        Debug.isDebugBuild = false;
        Frames(1, "C");
        Assert.False(StartStoryManager.CanLoadStory());
        Debug.isDebugBuild = true;
        Frames(1, "C");
        Assert.True(StartStoryManager.CanLoadStory());
        // Host.Frame sleeps 33 ms, so 22 frames at roughly 30 per second must give an f_Fps
        // between 10 and 40.
        Assert.InRange((float)typeof(GlobalModule).GetField("f_Fps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module), 10, 40);
    }

    [Fact]
    public void TheStartLogsInThenPlaysTheStoryOnANewSaveElseTheMainMenu()
    {
        Application.LoadLevel("Game Start");
        Frames(2);
        Assert.Equal("Start Story", Application.loadedLevelName);
        Assert.StartsWith("login.php ", Reports(1)[0]);

        Saver.Instance.AddNewTutorial("TitleStory");
        Application.LoadLevel("Game Start");
        Frames(2);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }
}

/*
 * Tests the example program against the game's scripts through Program.Command on the stub engine.
 * They check scene indices, object activity, TextMesh text, PlayerPrefs and the console log that
 * the ad stub and OpenURL write to. The constructor sends console output to log and resets the
 * static state that each test changes. Run loads a scene unless given -1, clears the log and
 * returns only the commands' output. Timings rest on each frame being 0.02 s, so wait 1.9 is 95
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time: the scripts and the engine keep state in statics.
public class GameTests
{
    const string EndAd = "showAd gameplay-end";
    static readonly string[] AllRings = Enumerable.Repeat("drive pPipe2", 5).ToArray();
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        SceneManager.buildList = Scenes.buildList;
        PlayerPrefs.SetInt("OpenLevels", 0);
        MainMenu.isBackToMainMenu = false;
        Input.mouseHeld = false;
        Time.timeScale = 1f;
    }

    /// <summary>Loads the scene (unless -1), runs the start's commands and returns their log.</summary>
    string Run(int scene, params string[] commands)
    {
        if (scene >= 0)
            SceneManager.LoadScene(scene);
        // Awake and Start run in the first Frame, inside the commands, so their log lines come
        // after this clear.
        log.GetStringBuilder().Clear();
        foreach (string command in commands)
            Program.Command(command);
        return log.ToString();
    }

    static bool Active(string name) => Program.Find(name).activeSelf;
    static string Text(string name) => Program.Find(name).GetComponent<TextMesh>().text;
    /// <summary>
    /// Counts occurrences by splitting: "ab ab" split on "ab" gives 3 parts, so the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void MainMenuLoadsTheAdsAndShowsTheBanner()
    {
        string output = Run(0, "show");
        Assert.Contains("initBanner banner TopLeft", output);
        Assert.Equal(3, Count(output, "loadAd"));
        Assert.Contains("showBanner", output);
        Assert.DoesNotContain(EndAd, output);
        // The flag is set before scene 0 is loaded again, so the second menu load shows the end
        // ad.
        MainMenu.isBackToMainMenu = true;
        Assert.Contains(EndAd, Run(0, "show"));
    }

    [Fact]
    public void PlayLoadsLevelSelection()
    {
        Run(0, "click Play");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(MainMenu.isBackToMainMenu);
    }

    [Fact]
    public void FeedbackMoreAndPrivacyOpenTheirAddresses()
    {
        string output = Run(0, "click Feedback", "click More", "click PrivacyPolicy");
        Assert.Contains("OpenURL mailto:", output);
        Assert.Contains("OpenURL http://more-apps.example/", output);
        Assert.Contains("OpenURL http://privacy-policy.example/", output);
    }

    [Fact]
    public void BackKeyAsksBeforeQuitting()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Assert.Contains("showAd gameplay-exit", Run(0, "key escape"));
        Assert.True(Active("ExitDialog"));
        Assert.False(Active("Play") || Active("Feedback") || Active("More"));
        // -1 keeps the menu loaded, so the dialog state carries over.
        Run(-1, "click No");
        Assert.False(Active("ExitDialog"));
        Assert.True(Active("Play") && Active("Feedback") && Active("More") && !quit);
        Run(-1, "key escape", "click Yes");
        Assert.True(quit);
    }

    [Fact]
    public void LevelSelectionOpensOnlyTheUnlockedLevels()
    {
        PlayerPrefs.SetInt("OpenLevels", 1);
        // OpenLevels 1 leaves Level3 locked, so clicking it keeps scene 1 loaded.
        Assert.Contains("showAd selection", Run(1, "click Level3"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Program.Find("Level3").GetComponent<SpriteRenderer>().enabled && !Program.Find("Level2").GetComponent<SpriteRenderer>().enabled);
        GameObject loading = Program.Find("Loading");
        Run(-1, "click Level2");
        Assert.True(loading.activeSelf);
        // Level2 is build index 3, since Level N is at N + 1.
        Assert.Equal(3, Application.loadedLevel);
        Run(1, "click Back");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RingCountsAndScores()
    {
        Run(2, "drive pPipe2");
        Assert.Equal(10, PlayerPrefs.GetInt("Score"));
        Assert.Equal("10", Text("Score"));
        Assert.Equal("1/5", Text("Goals"));
    }

    [Fact]
    public void LastRingCompletesTheTask()
    {
        SceneManager.LoadScene(2);
        // Taken before the run, because completing the task loads scene 22, which clears the
        // object list, so Find could no longer reach these objects.
        GameObject dialog = Program.Find("TaskCompleteDialog"), gas = Program.Find("Gas");
        Run(-1, AllRings);
        Assert.True(dialog.activeSelf);
        Assert.False(gas.activeSelf || Rotation.stopsteer);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(22, Application.loadedLevel);
        Assert.Equal(1, Count(Run(-1, "wait 1"), EndAd));
    }

    [Fact]
    public void HeldResetLiftsOnceUntilItsTwoSecondsAreUp()
    {
        // press leaves the button held with no release: y is 1 after 1.9 s and 2 only once 2.1 s
        // have passed.
        Run(2, "press ResetButton", "wait 1.9");
        Assert.Equal(1, Program.Find("Vehicle").transform.position.y);
        Run(-1, "wait 0.2");
        Assert.Equal(2, Program.Find("Vehicle").transform.position.y);
    }

    [Fact]
    public void PauseStopsTheCountdownAndResumeRunsItAgain()
    {
        Assert.Contains("showBanner", Run(2, "wait 1", "click PauseButton"));
        string paused = Text("Time");
        Run(-1, "wait 3");
        Assert.Equal(paused, Text("Time"));
        Assert.True(Active("PauseDialog"));
        Assert.False(Active("Gas") || Rotation.stopsteer);
        Assert.Equal(0, Time.timeScale);
        Run(-1, "click Resume", "wait 3");
        // The Time text reads seconds left, then a slash and the total; 3 s after Resume it should
        // drop by 3, give or take a frame's rounding.
        Assert.InRange(int.Parse(paused.Split('/')[0]) - int.Parse(Text("Time").Split('/')[0]), 2, 4);
        Assert.True(Active("Gas") && Rotation.stopsteer && !Active("PauseDialog"));
    }

    [Fact]
    public void DialogButtonsLoadTheirScenes()
    {
        // press Next holds the mouse over the spot of the hidden Next button; once the rings bring
        // the task dialog up, release clicks it.
        Run(2, new[] { "press Next" }.Concat(AllRings).Append("release").ToArray());
        Assert.Equal(3, Application.loadedLevel);
        // Finishing Level1 raises OpenLevels from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenLevels"));
        Assert.Contains(EndAd, Run(-1, "click PauseButton", "click Restart"));
        Assert.Equal(3, Application.loadedLevel);
        Assert.False(Active("PauseDialog"));
        Run(-1, "click PauseButton", "click Main");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void CrashShowsTheFireThenGameOver()
    {
        // The Fire shows after the crash, and the game-over dialog appears only between 3.9 s and
        // 4.1 s later.
        Run(2, "drive Obstacle", "wait 3.9");
        Assert.True(Active("Fire") && !Active("GameOverDialog"));
        Run(-1, "wait 0.2");
        Assert.True(Active("GameOverDialog"));
    }

    [Fact]
    public void LevelSpriteHidesAfterOneAndAHalfSeconds()
    {
        Run(2, "wait 1.4");
        Assert.True(Active("LevelSprite"));
        Run(-1, "wait 0.2");
        Assert.False(Active("LevelSprite"));
    }

    [Fact]
    public void TimeUpComesOnceAtTheLevelsTime()
    {
        // Scene 3 is Level2, whose countdown runs 80 s, so the dialog is due between 79.9 s and
        // 80.1 s.
        Run(3, "wait 79.9");
        Assert.False(Active("TimesUpDialog"));
        // Five more seconds bring no second end ad.
        Assert.Equal(1, Count(Run(-1, "wait 0.2", "wait 5"), EndAd));
        Assert.Equal("0/80", Text("Time"));
        Assert.True(Active("TimesUpDialog"));
        Assert.False(Active("Gas") || Rotation.stopsteer);
        Assert.Equal(0, Time.timeScale);
    }
}

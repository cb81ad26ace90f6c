/*
 * Plays the game through text commands (load a scene, wait seconds, touch or tap an object or
 * screen point, resize the screen), as a player would, and checks the saved PlayerPrefs, scene
 * objects and console text that result. The constructor resets the shared static state, so each
 * test starts from a cleared save and a 1280x800 screen. Run sends commands to Program.Do and
 * returns everything written to the console so far. Find looks up live scene objects by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the example's scenes and commands, as a player would.
public class GameTests
{
    /// <summary>
    /// Never cleared, so every Run returns all console text since the test began, not just the
    /// latest commands' text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        Engine.layOut = Program.LayOut;
        PlayerPrefs.saved.Clear();
        Screen.width = 1280;
        Screen.height = 800;
        Time.timeScale = 1;
        // Sound, ad and message lines go to the console, so routing it here lets tests assert on
        // them.
        Console.SetOut(output);
    }

    string Run(params string[] commands)
    {
        foreach (string command in commands) Program.Do(command);
        return output.ToString();
    }

    /// <summary>
    /// Returns null when no object has the name, which is how a removed object is detected.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    [Fact]
    public void LevelStartSavesTheLevelAndShowsItsTasks()
    {
        // Set beforehand so the assertion below shows that starting a level resets it to 0.
        GameManager.TargetsFinished = 1;
        string said = Run("load Level7", "wait 0.1");
        Assert.Equal(7, PlayerPrefs.GetInt("Level"));
        Assert.Equal(0, GameManager.TargetsFinished);
        Assert.False(GameManager.Instance.WishBoard.activeSelf);
        // Font size follows screen width with integer division: 1280 / 48 = 26.
        Assert.All(GameManager.Instance.UIGUIText, text => Assert.Equal(1280 / 48, text.fontSize));
        // The second group of four task texts all start at 0.
        Assert.Equal(new[] { "0 / 2", "0 / 1", "0 / 0", "0 / 1" }, GameManager.Instance.UIGUIText.Skip(4).Select(text => text.text));
        Assert.Contains("ads: ingame", said);
    }

    [Fact]
    public void EatingASwimmerScoresAndCountsTowardsTheHumanTask()
    {
        string said = Run("load Level1", "wait 0.1", "touch Guy");
        Assert.Contains("play GuyScream", said);
        Assert.Contains("play BLOOD SPLASH", said);
        Assert.Equal("+100", Find("ScorePop").guiText.text);
        // mtFrist is the counter the first eaten swimmer raises to 1.
        Assert.Equal(1, TaskHandler.Instance.mtFrist);
        // The swimmer is removed only after a short delay, 0.15 s here.
        Run("wait 0.15");
        Assert.Null(Find("Guy"));
        Assert.Equal(100, PlayerPrefs.GetInt("LevelScore"));

        // A swimmer tipped 20 degrees or more about z is set upright; a smaller tip stays.
        Transform girl = Find("Girl").transform;
        girl.rotation = Quaternion.Euler(0, 0, 10);
        Run("wait 0.05");
        // The last argument is decimal precision, so 10 degrees is compared to 3 places.
        Assert.Equal(10, girl.rotation.eulerAngles.z, 3);
        girl.rotation = Quaternion.Euler(0, 0, 30);
        Run("wait 0.05");
        Assert.Equal(0, girl.rotation.eulerAngles.z, 3);
    }

    [Theory]
    [InlineData(1, 0, 2, "LevelComplete")]
    [InlineData(3, 7, 7, "LevelComplete")]  // replaying never lowers the unlocked levels
    [InlineData(30, 0, 31, "GameWin")]
    public void EatingEverySwimmerCompletesTheLevel(int level, int unlocked, int unlockedAfter, string screen)
    {
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        string said = Run("load Level" + level, "wait 0.1", "touch Guy", "touch Girl", "wait 1");
        Assert.Contains("play Congrats", said);
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(screen, Application.loadedLevelName);
    }

    [Fact]
    public void NextButtonOfALevelWaitsForItsCompletion()
    {
        // Next is tapped before any swimmer is eaten, so the scene must stay Level1.
        Run("load Level1", "wait 0.1", "tap NextButton", "wait 0.5");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void ResultsScreenAddsTheBonusAndNextOpensTheNextLevel()
    {
        PlayerPrefs.SetInt("Level", 6);
        PlayerPrefs.SetInt("LevelScore", 200);
        PlayerPrefs.SetInt("TotalScore", 1000);
        LoadingPage.intoGame = false;
        Run("load LevelComplete", "wait 2");
        LevelComplete screen = Camera.main.GetComponent<LevelComplete>();
        int bonus = int.Parse(screen.BonusScore.text);
        // The bonus is the level number times 40 or 50; for level 6 that is 240 or 300.
        Assert.Contains(bonus, new[] { 6 * 40, 6 * 50 });
        Assert.Equal("200", screen.ScoreText.text);
        // Total = 1000 old total + 200 level score + bonus, for example 1200 + 240 = 1440.
        Assert.Equal(1200 + bonus, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("" + (1200 + bonus), screen.TotalScore.text);

        // Next raises Level from 6 to 7 and names Level7 as the level to load.
        Run("tap NextButton");
        Assert.Equal(7, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Level7", GameHandler.Instance.loadLevelName);
        Assert.True(LoadingPage.intoGame);
        Run("wait 0.4");
        // The shark selection scene loads first, with intoGame marking that a level follows.
        Assert.Equal("SharkSelection", Application.loadedLevelName);
    }

    [Fact]
    public void RateMePromptOkOpensTheStoreOnce()
    {
        PlayerPrefs.SetInt("Level", 5);
        // Level 5 brings up the prompt; OK logs opening the store page address and records the
        // rating.
        string said = Run("load LevelComplete", "wait 1", "tap OkBtn");
        Assert.Contains("Rate Me Popup", said);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", said);
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeShow"));
    }

    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    public void RateMePromptShowsOnlyOnEveryFifthLevelUntilRated(int level, int rated)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("RateMeShow", rated);
        // Level 4 is not a multiple of five, and level 5 with RateMeShow already 1 counts as
        // rated; neither shows the prompt.
        Assert.DoesNotContain("Rate Me Popup", Run("load LevelComplete", "wait 0.1"));
    }

    [Fact]
    public void RateMePromptCloseDismissesItWithoutSaving()
    {
        PlayerPrefs.SetInt("Level", 10);
        // Close is tapped after waiting 3.5 s; RateMeShow must stay 0 so the prompt can come back.
        Run("load LevelComplete", "wait 3.5", "tap CloseBtn", "wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("RateMeShow"));
        Assert.Equal(1.2f, Find("CloseBtn").transform.position.y);
        Assert.Equal(new Vector3(0.455f, 0.3f, 10), Find("NextButton").transform.position);
    }

    [Fact]
    public void LevelFailedScreenRetriesOrGoesHome()
    {
        Run("load LevelFail", "wait 1.5", "tap RetryButton", "wait 0.4");
        Assert.Equal("SharkSelection", Application.loadedLevelName);
        Run("load LevelFail", "wait 1.5", "tap Home", "wait 0.4");
        Assert.Equal("MenuPage", Application.loadedLevelName);
    }

    [Fact]
    public void GameWonScreenAddsTheLastScoresAndGoesHome()
    {
        PlayerPrefs.SetInt("Level", 30);
        PlayerPrefs.SetInt("LevelScore", 200);
        string said = Run("load GameWin", "wait 1.5");
        // TotalScore starts at 0 after the cleared save, so it is 200 plus 30 × 40 or 30 × 50,
        // giving 1400 or 1700.
        Assert.Contains(PlayerPrefs.GetInt("TotalScore"), new[] { 200 + 30 * 40, 200 + 30 * 50 });
        Assert.Contains("ads: levelcomplete", said);
        Run("tap Home", "wait 0.4");
        Assert.Equal("MenuPage", Application.loadedLevelName);
    }

    [Fact]
    public void TaskPanelOpensShowsProgressAndCloses()
    {
        // With tutorialIndex 1 the task arrow opens the panel at once; the next test covers the
        // tutorial case.
        PlayerPrefs.SetInt("tutorialIndex", 1);
        Run("load Level1", "wait 0.1", "tap TaskArrow", "wait 0.7", "touch Guy", "wait 0.1");
        // Open panel sits at y 0.77; closed it sits at 0.99.
        Assert.Equal(new Vector3(0.3f, 0.77f, 0), Find("TaskInGamePage").transform.position);
        Assert.Equal("ArrowUp", Find("TaskArrow").guiTexture.texture.name);
        // After eating Guy, the first group of task texts shows 1 of 2.
        Assert.Equal(new[] { "1 / 2", "0 / 1", "0 / 0", "0 / 1" }, GameManager.Instance.UIGUIText.Take(4).Select(text => text.text));
        Run("tap TaskArrow", "wait 0.7");
        Assert.Equal(new Vector3(0.3f, 0.99f, 0), Find("TaskInGamePage").transform.position);
        Assert.Equal("ArrowDown", Find("TaskArrow").guiTexture.texture.name);
    }

    [Fact]
    public void TaskPanelDuringTheTutorialOpensOnlyAtStepThree()
    {
        // Without tutorialIndex the tutorial runs, and tapping the arrow leaves the panel closed
        // at y 0.99.
        Run("load Level1", "wait 0.1", "tap TaskArrow", "wait 0.7");
        Assert.Equal(0.99f, Find("TaskInGamePage").transform.position.y);
        // At tutorial step 3 the arrow works: opening moves the tutorial text to (100, 100);
        // closing advances to step 4.
        GameHandler.Instance.tCount = 3;
        Run("tap TaskArrow", "wait 0.7");
        Assert.Equal(0.77f, Find("TaskInGamePage").transform.position.y);
        Assert.Equal(new Vector3(100, 100, 25), GameManager.Instance.tutorialText.transform.localPosition);
        Run("tap TaskArrow", "wait 0.7");
        Assert.Equal(4, GameHandler.Instance.tCount);
        Assert.Equal("Tutorial4", GameManager.Instance.tutorialText.texture.name);
        Assert.Equal(new Vector3(0.5f, 0.5f, 25), GameManager.Instance.tutorialText.transform.localPosition);
    }

    [Fact]
    public void TaskPageHighlightsOkDuringTheTutorialAndOkClosesIt()
    {
        Run("load Level1", "wait 0.1");
        // During the tutorial the OK button animates and the PressOk hint shows until OK is
        // tapped.
        Assert.True(Find("OkButton").GetComponent<Animation>().enabled);
        Assert.True(Find("PressOk").activeSelf);
        Run("tap OkButton");
        Assert.False(Find("TaskPage").activeSelf);
    }

    [Fact]
    public void TaskHandlerKeepsSavedTaskSettings()
    {
        // A saved task index is kept, and IsRandomTask is written as 0 when absent.
        PlayerPrefs.SetInt("taskIndex", 3);
        Run("load Level1", "wait 0.1");
        Assert.Equal(3, TaskHandler.Instance.currentTaskIndex);
        Assert.Equal(0, PlayerPrefs.GetInt("IsRandomTask"));
        Assert.True(PlayerPrefs.HasKey("IsRandomTask"));

        PlayerPrefs.SetInt("IsRandomTask", 1);
        // With IsRandomTask set, the task index is drawn from 4 to 8 inclusive.
        Run("load Level1", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("IsRandomTask"));
        Assert.InRange(TaskHandler.Instance.currentTaskIndex, 4, 8);
    }

    [Fact]
    public void FishSchoolSwimsBetweenItsWaypointsAndScattersAtTheShark()
    {
        Run("load Level1", "wait 2");
        Transform school = Find("FishGroup").transform;
        // The school's x is checked after 2 s and again after 2.5 s, showing it moving towards
        // smaller x.
        Assert.InRange(school.position.x, 4.5f, 5f);
        Run("wait 0.5");
        Assert.InRange(school.position.x, 2f, 3.5f);

        Vector3 stopped = school.position;
        Vector3[] before = school.Cast<Transform>().Select(fish => fish.localPosition).ToArray();
        // Touching the school logs a random value, freezes the group, and moves each fish's local
        // position.
        Assert.Contains("Random: (", Run("touch FishGroup", "wait 1"));
        Assert.Equal(stopped, school.position);
        // Zip pairs each fish transform (First) with its stored position (Second).
        Assert.All(school.Cast<Transform>().Zip(before), fish => Assert.NotEqual(fish.Second, fish.First.localPosition));
    }

    [Fact]
    public void MenuSharkSwimsToOneWaypointAndBack()
    {
        Run("load MenuPage", "wait 4");
        Transform shark = Find("MenuShark").transform;
        // The menu shark is near x 7.5–8 after 4 s and back between 3 and 5 one second later.
        Assert.InRange(shark.position.x, 7.5f, 8f);
        Run("wait 1");
        Assert.InRange(shark.position.x, 3f, 5f);
    }

    [Fact]
    public void BubbleSplashPlaysItsFramesWhereTapped()
    {
        // Pixel (640, 400) is the centre of the 1280x800 screen, giving viewport (0.5, 0.5).
        Run("load MenuPage", "wait 0.1", "tap 640 400");
        GUITexture bubble = Find("Bubble").guiTexture;
        Assert.Equal(new Vector3(0.5f, 0.5f, 20), bubble.transform.position);
        Assert.Equal(-32, bubble.pixelInset.x);
        Assert.Equal("Bubble0", bubble.texture.name);
        Run("wait 0.15");
        // After 0.15 s the splash has moved to its second frame.
        Assert.Equal("Bubble1", bubble.texture.name);
    }

    [Fact]
    public void ButtonPulseComesBackAndReportsToItsParent()
    {
        PlayerPrefs.SetInt("tutorialIndex", 1);
        // tutorialIndex 1 lets the arrow tap through, so the pulse can be timed.
        Run("load Level1", "wait 0.1", "tap TaskArrow", "wait 0.05");
        Transform arrow = Find("TaskArrow").transform;
        Assert.True(arrow.localScale.x > 0);
        Run("wait 0.2");
        // After 0.25 s in all, the pulse has ended at scale (0, 0, 1).
        Assert.Equal(new Vector3(0, 0, 1), arrow.localScale);

        arrow.GetComponent<ButtonScalingAnimation>().OnButtonClick(Find("TaskPage"));
        // TaskPage has no ButtonClickAnimationComplete method, so the completion message logs this
        // warning.
        Assert.Contains("SendMessage ButtonClickAnimationComplete has no receiver!", Run("wait 0.2"));
    }

    [Fact]
    public void AutoScaleFitsTheScreensAspectRatio()
    {
        Run("screen 1024 768", "load Level2", "wait 0.1");
        // 5/6 is the ratio of the two aspect ratios: (1024/768) / (1280/800) = 1.333 / 1.6.
        Assert.Equal(5f / 6, Find("Background").transform.localScale.x, 5);
    }
}

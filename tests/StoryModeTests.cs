/*
 * Checks the story-mode view of the character selection screen: the story panel and progress row,
 * which boss each fight tier shows, the one-time boxes and pop-ups kept by saved flags, the footer
 * tabs and the ways off the screen. Each run takes its saved values from a "key=value" string; the
 * screen instance and the globals stay readable after the run. RunProcess is used where a fresh
 * process matters.
 */
using UnityEngine;
using Xunit;

public class StoryModeTests
{
    /// <summary>
    /// A counter of 1 marks the god-of-war intro as seen, and unlock index 8 is past the highest
    /// index (7) the upgrade tests find behind, so no upgrade prompt shows.
    /// </summary>
    const string Seen = "InstructionBox_GodOfWar_Counter2=1 currUnlockCharIndex2=8 ";

    /// <summary>
    /// The static instance belongs to whichever run opened the screen last, so read it only after
    /// Game.Run.
    /// </summary>
    static DefaultCharacterSelectionScreen Screen { get { return DefaultCharacterSelectionScreen.instance; } }

    [Fact]
    public void OpeningShowsTheStoryPanelProgressAndFirstBossAndStartsTheMusic()
    {
        // With currentBattle2=4 and 40 fights in all, the progress text reads "Fight : 5/40"; the
        // same value decides which thumbnails show the won sprite.
        string[] screens = Game.RunProcess(Seen + "currentBattle2=4 totalCoins2=70", "GoToStoryModeScreen", "wait 0.1");
        string story = screens[1];

        Assert.NotNull(story.Line("storyModeObjects"));
        Assert.Null(story.Line("characterSelectionSlot_16_Players"));
        Assert.Null(story.Line("characterSelectionSlot_8_Players"));
        Assert.Equal("totalCoinsText: \"70\"", story.Line("totalCoinsText"));
        Assert.Equal("currentBattleText: \"Fight : 5/40\"", story.Line("currentBattleText"));
        // Equal lines for items 0 to 4 are drawn as one line named with the index range.
        Assert.Equal("currBattleThumbnailList0..4: sprite fight_Won_Img_Small_New", story.Line("currBattleThumbnailList0..4"));
        Assert.Equal("currBattleThumbnailList5..39: sprite none", story.Line("currBattleThumbnailList5..39"));
        Assert.Equal("nameOfCurrentBoss: \"KAPPO\"", story.Line("nameOfCurrentBoss"));
        Assert.Equal("currentBossImage: sprite Kappo_Image", story.Line("currentBossImage"));
        Assert.NotNull(story.Line("kappo_Levels_Slot_New"));
        // The story button stays hidden at fight 5; the tier test below shows it from the second
        // tier on.
        Assert.Null(story.Line("storyModeButton0"));
        // Music is not started on opening but within the following 0.1 s wait.
        Assert.DoesNotContain("music", story);
        Assert.Contains("music music", screens[2]);
    }

    [Theory]
    [InlineData(2, "KAPPO", "kappo_Levels_Slot_New", false)]
    [InlineData(19, "KAPPO", "kappo_Levels_Slot_New", false)]
    [InlineData(20, "TERRO", "terro_Levels_Slot_New", true)]
    public void FightsOneToTwentyShowTheFirstBossAndTwentyOneToFortyTheSecond(int currentBattle, string boss, string slot, bool storyButton)
    {
        // currentBattle2 counts fights won, so 19 is the twentieth fight and still the first boss,
        // while 20 starts the second.
        string story = Game.Run(Seen + "currentBattle2=" + currentBattle, "GoToStoryModeScreen")[1];

        Assert.Equal("nameOfCurrentBoss: \"" + boss + "\"", story.Line("nameOfCurrentBoss"));
        Assert.NotNull(story.Line(slot));
        // Splitting on the slot suffix and subtracting one counts the slots drawn: exactly one
        // boss slot at a time.
        Assert.Equal(1, story.Split("_Levels_Slot_New").Length - 1);
        Assert.Equal(storyButton, story.Line("storyModeButton0") != null);
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("InstructionBox_GodOfWar_Counter2=1", false)]
    public void TheIntroBoxShowsOnTheFirstStoryVisitOfASaveOnly(string prefs, bool shown)
    {
        string story = Game.Run(prefs, "GoToStoryModeScreen")[1];

        Assert.Equal(shown, story.Line("instructionBox_GodOfWar") != null);
        // The counter is 1 after the visit both when the box was shown and when it was already
        // seen.
        Assert.Equal(1, PlayerPrefs.GetInt("InstructionBox_GodOfWar_Counter2"));
    }

    [Fact]
    public void HidingTheIntroShowsTheTrainingHintForFiveSecondsOnce()
    {
        // After the box is hidden the hint is still there at 4.9 s and gone at 5.0 s, and its flag
        // is saved when it goes.
        string[] screens = Game.Run("", "GoToStoryModeScreen", "HideInstructionBox_GodOfWar", "wait 4.9", "wait 0.1");

        Assert.Null(screens[2].Line("instructionBox_GodOfWar"));
        Assert.NotNull(screens[2].Line("popup_Take_Training"));
        Assert.NotNull(screens[3].Line("popup_Take_Training"));
        Assert.Null(screens[4].Line("popup_Take_Training"));
        Assert.Contains("prefs changed: isTrainHerePopupShown2=1", screens[4]);

        // With the flag saved, hiding the intro box shows no hint.
        screens = Game.Run("isTrainHerePopupShown2=1", "GoToStoryModeScreen", "HideInstructionBox_GodOfWar");
        Assert.Null(screens[2].Line("popup_Take_Training"));
    }

    [Theory]
    [InlineData("currentBattle2=2", true)]
    [InlineData("currentBattle2=5", true)]
    [InlineData("currentBattle2=10", true)]
    [InlineData("currentBattle2=15", true)]
    [InlineData("currentBattle2=3", false)]
    [InlineData("currentBattle2=5 isRateUsPopUpShownAfter5Fights2=1", false)]
    [InlineData("currentBattle2=5 isRatingGiven2=1", false)]
    public void TheRateUsPopUpShowsAtTwoFiveTenAndFifteenFightsOnceEachUntilRated(string prefs, bool shown)
    {
        // The pop-up shows after 2, 5, 10 and 15 fights won, not after 3, and not when that
        // milestone's flag or a rating is saved.
        string story = Game.Run(Seen + prefs, "GoToStoryModeScreen")[1];

        Assert.Equal(shown, story.Line("rateUsPopUp") != null);
        // The milestone flag appears in the output only when the pop-up shows, so it is saved at
        // showing time.
        Assert.Equal(shown, story.Contains("isRateUsPopUpShownAfter"));
    }

    [Fact]
    public void RatingClosesThePopUpSavesTheRatingAndOpensTheStore()
    {
        string[] screens = Game.Run(Seen + "currentBattle2=5", "GoToStoryModeScreen", "OnRateUs");

        Assert.Null(screens[2].Line("rateUsPopUp"));
        Assert.Contains("prefs changed: isRatingGiven2=1", screens[2]);
        // The story pop-up opens a store page with a different app id from the one the main menu's
        // rating button opens.
        Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.terrafighter", screens[2]);
    }

    [Fact]
    public void HideRateUsPopupClosesIt()
    {
        string[] screens = Game.Run(Seen + "currentBattle2=10", "GoToStoryModeScreen", "HideRateUsPopup");

        Assert.NotNull(screens[1].Line("rateUsPopUp"));
        Assert.Null(screens[2].Line("rateUsPopUp"));
        // Closing the pop-up saves no rating, so it can still come back at a later milestone.
        Assert.Equal(0, PlayerPrefs.GetInt("isRatingGiven2"));
    }

    [Theory]
    [InlineData("currentBattle2=1", false, false)]
    [InlineData("currentBattle2=2", true, true)]
    [InlineData("currentBattle2=2 isBattleModeActivated2=1", false, true)]
    [InlineData("currentBattle2=3 isBattleModeActivated2=1", false, true)]
    public void BattleModeButtonsShowOnceActivatedAtTheSecondFight(string prefs, bool box, bool buttons)
    {
        // isRatingGiven2=1 keeps the rate-us pop-up from covering fight 2; the third command hides
        // the battle-mode box.
        string[] screens = Game.Run(Seen + "isRatingGiven2=1 " + prefs, "GoToStoryModeScreen", "HideInstructionBox_BattleModeEnabled");

        Assert.Equal(box, screens[1].Line("instructionBox_BattleModeEnabled") != null);
        Assert.Equal(buttons, screens[1].Line("battleModeButton0..1") != null);
        // The activation flag is 1 whenever the buttons show: fight 2 saves it, and once saved the
        // buttons stay without the box.
        Assert.Equal(buttons ? 1 : 0, PlayerPrefs.GetInt("isBattleModeActivated2"));
        Assert.Null(screens[2].Line("instructionBox_BattleModeEnabled"));
    }

    [Theory]
    [InlineData(10, 0, "isShownUpdateYourPlayerPopUp12", "Fighter1(Clone)")]
    [InlineData(9, 1, "isShownUpdateYourPlayerPopUp22", "Fighter2(Clone)")]
    [InlineData(38, 7, "isShownUpdateYourPlayerPopUp82", "Fighter8(Clone)")]
    public void ThePlayerBehindATierIsPromptedOnceWithTheNextFighter(int currentBattle, int unlocked, string shownFlag, string fighter)
    {
        // A player behind is one whose unlock index lags the fight reached: fight 10 with index 0,
        // fight 9 with index 1 or fight 38 with index 7.
        string prefs = "InstructionBox_GodOfWar_Counter2=1 isRatingGiven2=1 currentBattle2=" + currentBattle + " currUnlockCharIndex2=" + unlocked;
        string[] screens = Game.RunProcess(prefs, "GoToStoryModeScreen", "HideInstructionBox_UpdateYourPlayer");
        string story = screens[1];

        Assert.NotNull(story.Line("instructionBox_UpdateYourPlayer"));
        Assert.NotNull(story.Line("upgradePlayer_Btn"));
        // The prompt's flag and fighter are numbered one above the unlock index, so index 0 gives
        // isShownUpdateYourPlayerPopUp12 and Fighter1.
        Assert.Contains("prefs changed: " + shownFlag + "=1", story);
        // While the prompt is open the next fighter is previewed on the stand, with the camera
        // tilted to 10 degrees and the canvas moved into camera space.
        Assert.StartsWith(fighter + ": HitBoxesScript off", story.Line(fighter));
        Assert.StartsWith("PlayerStand(Clone): renderer off", story.Line("PlayerStand(Clone)"));
        Assert.Contains("Main Camera: camera fov 60, at (0, 0, -45) rot (10, 0, 0)", story);
        Assert.Contains("canvas ScreenSpaceCamera plane 100 camera Main Camera", story);
        // Hiding the prompt puts the canvas back in overlay mode and removes the preview fighter.
        Assert.Contains("canvas ScreenSpaceOverlay", screens[2]);
        Assert.Null(screens[2].Line(fighter));
        Assert.Null(screens[2].Line("instructionBox_UpdateYourPlayer"));

        // With the flag saved the prompt is not shown again, but the upgrade button stays.
        story = Game.RunProcess(prefs + " " + shownFlag + "=1", "GoToStoryModeScreen")[1];
        Assert.Null(story.Line("instructionBox_UpdateYourPlayer"));
        Assert.NotNull(story.Line("upgradePlayer_Btn"));
    }

    [Fact]
    public void APlayerNotBehindGetsNoUpgradePrompt()
    {
        // At fight 39 an unlock index of 8 is not behind, so neither the button nor the box shows.
        string story = Game.Run(Seen + "currentBattle2=39", "GoToStoryModeScreen")[1];

        Assert.Null(story.Line("upgradePlayer_Btn"));
        Assert.Null(story.Line("instructionBox_UpdateYourPlayer"));
    }

    [Theory]
    [InlineData(0, 5, "KAPPO", "Kappo_Image", "kappo_Levels_Slot_New", true)]
    [InlineData(1, 5, "TERRO", "Terro_Image", null, false)]
    [InlineData(1, 25, "TERRO", "Terro_Image", "terro_Levels_Slot_New", true)]
    [InlineData(1, 40, "TERRO", "Terro_Image", null, false)]
    [InlineData(2, 35, "DRACCO", "Dracco_Image", null, false)]
    [InlineData(3, 5, "KAPPO", "Kappo_Image", "kappo_Levels_Slot_New", true)]
    public void FooterButtonsSwitchTheBossTab(int button, int currentBattle, string boss, string image, string slot, bool fight)
    {
        // screens[2] is the output of the footer click; the second tier runs from 20 to 39 fights
        // won.
        string tab = Game.Run(Seen + "isRatingGiven2=1 currentBattle2=" + currentBattle, "GoToStoryModeScreen", "FooterButtonNext " + button)[2];

        for (int i = 0; i < 4; i++)
        {
            // The chosen footer button grows to 55 wide with the enabled sprite, the other three
            // stay 45 with the disabled one.
            Assert.Equal(i == button ? 55f : 45f, Screen.footerButtons[i].GetComponent<RectTransform>().sizeDelta.x);
            Assert.Equal(i == button ? "footerEnabledButtonImage" : "footerDisabledButtonImage", Screen.footerButtons[i].sprite.name);
        }
        Assert.Equal("nameOfCurrentBoss: \"" + boss + "\"", tab.Line("nameOfCurrentBoss"));
        Assert.Equal("currentBossImage: sprite " + image, tab.Line("currentBossImage"));
        // The level slot, fight and store buttons appear only on the tab of the current boss:
        // Terro's tab has them at 25 wins, not at 5 or 40, and Dracco's has none at 35.
        Assert.Equal(slot == null ? 0 : 1, tab.Split("_Levels_Slot_New").Length - 1);
        if (slot != null) Assert.NotNull(tab.Line(slot));
        Assert.Equal(fight, tab.Line("fightButton") != null);
        Assert.Equal(fight, tab.Line("storeButton") != null);
        Assert.Equal(button == 2, tab.Line("bossSmallImage2") != null);
        // Tab 3 shows Kappo again with eight detail rows; the other tabs show six.
        Assert.NotNull(tab.Line(button == 3 ? "detail0..7" : "detail0..5"));
    }

    [Fact]
    public void ConfirmChoosesTheFighterAndTheLoadingScreenFollows()
    {
        string[] screens = Game.Run(Seen, "GoToStoryModeScreen", "press 1 confirm");

        // The cursor starts on the first portrait, so the confirm picks Fighter0 and goes straight
        // to loading, with no second fighter to pick.
        Assert.Equal("Fighter0", UFE.config.player1Character.characterName);
        Assert.Contains("screens: LoadingBattleScreen\n", screens[2]);
    }

    [Fact]
    public void StartVersusModeOpensVersusAgainstTheCpu()
    {
        string versus = Game.Run(Seen, "GoToStoryModeScreen", "StartVersusMode")[2];

        Assert.Equal(GameMode.VersusMode, UFE.gameMode);
        // StartVersusMode sets player 2 to the CPU and opens the 16-portrait grid.
        Assert.True(UFE.GetCPU(2));
        Assert.NotNull(versus.Line("characterSelectionSlot_16_Players"));
    }

    [Fact]
    public void StartTrainingModeOpensTheTrainingRoom()
    {
        string training = Game.Run(Seen, "GoToStoryModeScreen", "StartTrainingMode")[2];

        Assert.Equal(GameMode.TrainingRoom, UFE.gameMode);
        Assert.NotNull(training.Line("characterSelectionSlot_8_Players"));
    }

    [Fact]
    public void LeavingRestoresTheOverlayCanvasAndRemovesTheFighterAndStand()
    {
        // On the loading screen the canvas is back in overlay mode and nothing cloned is drawn
        // with components, apart from the loading screen itself, removed from the text first.
        string loading = Game.Run("InstructionBox_GodOfWar_Counter2=1 currentBattle2=4", "GoToStoryModeScreen", "press 1 confirm")[2];

        Assert.Contains("canvas ScreenSpaceOverlay", loading);
        Assert.DoesNotContain("(Clone):", loading.Replace("LoadingBattleScreen(Clone)", ""));
    }
}

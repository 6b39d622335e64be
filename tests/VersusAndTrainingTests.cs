/*
 * Checks the character selection screen in versus and training modes: the 16- or 8-portrait grid,
 * the stand and preview fighter set before a camera-space canvas, the one-time intro, boss and
 * rate-us boxes kept by saved values, cursor moves and picks for one or two players, the blocking
 * option and the clean-up on leaving. Globals can be seeded through Game.Run's before callback,
 * which runs after its reset and before the program starts. The screen instance is read after each
 * run.
 */
using UnityEngine;
using Xunit;

public class VersusAndTrainingTests
{
    /// <summary>
    /// A counter of 1 marks the black-magician intro as seen, so it does not hide the stand and
    /// fighter.
    /// </summary>
    const string Seen = "InstructionBox_BlackMagician_Counter2=1 ";

    static DefaultCharacterSelectionScreen Screen { get { return DefaultCharacterSelectionScreen.instance; } }

    [Fact]
    public void VersusOpensTheGridStandCameraCanvasAndTheFirstFighter()
    {
        // BattleCounter_BattleMode2=7 is shown as "Won Fight : 7".
        string versus = Game.Run(Seen + "BattleCounter_BattleMode2=7", "UFE.StartPlayerVersusCpu")[1];

        Assert.NotNull(versus.Line("characterSelectionSlot_16_Players"));
        Assert.Null(versus.Line("characterSelectionSlot_8_Players"));
        // The stand is put under the Managers object with its renderer off and at this exact place
        // and tilt.
        Assert.Contains("Managers\n  PlayerStand(Clone): renderer off, at (-36, -32.5, 22) rot (20.2, 0, 355.5)", versus);
        Assert.Equal("Main Camera: camera fov 60, at (0, 0, -45) rot (10, 0, 0)", versus.Line("Main Camera"));
        Assert.Equal("Canvas: canvas ScreenSpaceCamera plane 100 camera Main Camera", versus.Line("Canvas"));
        Assert.Equal("currentBattleText: \"Won Fight : 7\"", versus.Line("currentBattleText"));
        Assert.Equal("characters3: sprite Fighter3_small", versus.Line("characters3"));
        Assert.Equal("characters9..15: sprite noCharacterSprite", versus.Line("characters9..15"));
        // The first fighter is previewed with its idle clip looping and the cursor on portrait 0.
        Assert.Equal("Fighter0(Clone): HitBoxesScript off, animation Idle (Fighter0_idle) Loop, at (-4.7, -5.5, -34) rot (0, 90, 0)", versus.Line("Fighter0(Clone)"));
        Assert.Equal(0, Screen.p1HoverIndex);
    }

    [Fact]
    public void TheTrainingRoomShowsTheEightGridAndLevelTextsWithNoText()
    {
        string training = Game.Run("", "GoToTrainingModeScreen")[1];

        Assert.NotNull(training.Line("characterSelectionSlot_8_Players"));
        Assert.Null(training.Line("characterSelectionSlot_16_Players"));
        Assert.NotNull(training.Line("battleModeDaleksLevelTextList0..1"));
        // The training room leaves the battle text empty.
        Assert.Equal("currentBattleText: \"\"", training.Line("currentBattleText"));
        Assert.Contains("Managers\n  PlayerStand(Clone): renderer off", training);
        Assert.NotNull(training.Line("Fighter0(Clone)"));
    }

    [Fact]
    public void TheFirstVersusVisitShowsTheIntroWithTheStandHiddenUntilItCloses()
    {
        // Without the saved counter the intro box shows, and while it is open neither stand nor
        // fighter is drawn, even after the cursor moves.
        string[] screens = Game.Run("", "UFE.StartPlayerVersusCpu", "press 1 right", "HideInstructionBox_BlackMagician");

        Assert.NotNull(screens[1].Line("instructionBox_BlackMagician"));
        Assert.Null(screens[2].Line("PlayerStand(Clone)"));
        Assert.DoesNotContain("(Clone):", screens[2]);
        Assert.Null(screens[3].Line("instructionBox_BlackMagician"));
        Assert.NotNull(screens[3].Line("PlayerStand(Clone)"));
        Assert.StartsWith("Fighter0(Clone): HitBoxesScript off, animation Idle", screens[3].Line("Fighter0(Clone)"));

        Assert.Null(Game.Run("InstructionBox_BlackMagician_Counter2=1", "UFE.StartPlayerVersusCpu")[1].Line("instructionBox_BlackMagician"));

        // A screen prefab that holds the box open: the stand is made hidden and shows when the box closes.
        ((DefaultCharacterSelectionScreen)UFE.config.gameGUI.characterSelectionScreen).instructionBox_BlackMagician.SetActive(true);
        // Called straight after the run: Step advances the engine once so the opened screen is
        // drawn by Render.
        UFE.StartPlayerVersusCpu();
        EngineHost.Step();
        Assert.Null(EngineHost.Render().Line("PlayerStand(Clone)"));
        Screen.HideInstructionBox_BlackMagician();
        EngineHost.Step();
        Assert.Equal("PlayerStand(Clone): renderer off, at (-36, -32.5, 22) rot (20.2, 0, 355.5)", EngineHost.Render().Line("PlayerStand(Clone)"));
    }

    [Theory]
    [InlineData("BattleCounter_BattleMode2=12", "instructionBox_Kappo", "isKappoActivated2", "HideInstructionBox_Kappo")]
    [InlineData("BattleCounter_BattleMode2=18", "instructionBox_Terro", "isTerroActivated2", "HideInstructionBox_Terro")]
    [InlineData("BattleCounter_BattleMode2=25", "instructionBox_Dracco", "isDraccoActivated2", "HideInstructionBox_Dracco")]
    [InlineData("BattleCounter_BattleMode2=13", null, null, null)]
    [InlineData("BattleCounter_BattleMode2=12 isKappoActivated2=1", null, null, null)]
    public void BossBoxesShowOnceAtTwelveEighteenAndTwentyFiveWins(string prefs, string box, string flag, string hide)
    {
        // With no box to hide the second command is a zero wait, so screens[2] still exists.
        string[] screens = Game.Run(Seen + prefs, "UFE.StartPlayerVersusCpu", hide ?? "wait 0");

        // Boxes appear only at 12, 18 and 25 wins, and at 12 not once the Kappo flag is saved;
        // otherwise no box of any kind shows.
        Assert.Equal(box != null, screens[1].Contains("instructionBox_"));
        if (box == null) return;
        Assert.NotNull(screens[1].Line(box));
        // The flag is saved when the box shows, which keeps it from showing on the next visit.
        Assert.Contains("prefs changed: " + flag + "=1", screens[1]);
        Assert.Null(screens[2].Line(box));
    }

    [Theory]
    [InlineData(2, "", true)]
    [InlineData(5, "", true)]
    [InlineData(10, "", true)]
    [InlineData(15, "", true)]
    [InlineData(3, "", false)]
    [InlineData(10, "isRateUsPopUpShownAfter10FightsInVsMode2=1", false)]
    [InlineData(2, "isRatingGiven2=1", false)]
    public void TheVersusRateUsPopUpShowsAtTwoFiveTenAndFifteenFightsOnceEach(int fights, string prefs, bool shown)
    {
        // The count goes in through the before callback because Game.Run resets every global
        // before that point.
        string versus = Game.Run(Seen + prefs, () => GLOBALS.totalFightsPlayedInVersusMode = fights, "UFE.StartPlayerVersusCpu")[1];

        Assert.Equal(shown, versus.Line("rateUsPopUp") != null);
        // Each milestone has its own flag named after the count, like
        // isRateUsPopUpShownAfter10FightsInVsMode2.
        Assert.Equal(shown, versus.Contains("isRateUsPopUpShownAfter" + fights + "FightsInVsMode2=1"));
        // The pop-up sits at x 300 whether or not it is shown.
        Assert.Equal(300f, Screen.rateUsPopUp.transform.localPosition.x);
    }

    [Fact]
    public void HoverShowsTheHoveredFighterAloneAndTheHudFollowsTheCursors()
    {
        string[] screens = Game.Run(Seen, "UFE.StartPlayerVersusCpu", "press 1 right", "press 1 confirm");
        string hover = screens[2];

        // Moving the cursor plays the move sound and swaps the preview: Fighter0 goes and Fighter1
        // comes.
        Assert.Contains("sound moveCursorSound", hover);
        Assert.Null(hover.Line("Fighter0(Clone)"));
        // Unlike the first fighter's legacy idle clip, the hovered one is drawn through an
        // animator in state State2.
        Assert.Equal("Fighter1(Clone): HitBoxesScript off, animator State2, at (-4.7, -5.5, -34) rot (0, 90, 0)", hover.Line("Fighter1(Clone)"));
        Animator animator = GameObject.Find("Fighter1(Clone)").GetComponent<Animator>();
        Assert.Equal("Fighter1_avatar", animator.avatar.name);
        // The override controller maps State2 to the hovered fighter's own idle clip, with its
        // avatar set to match.
        Assert.Equal("Fighter1_idle", ((AnimatorOverrideController)animator.runtimeAnimatorController)["State2"].name);
        // Before a pick both player HUDs are shown and unselected and the both-players HUD is
        // hidden; the confirm in screens[3] selects player 1's.
        Assert.Equal("hudPlayer1..2: animator IsHidden=False IsSelected=False", hover.Line("hudPlayer1..2"));
        Assert.Equal("hudBothPlayers: animator IsHidden=True IsSelected=False", hover.Line("hudBothPlayers"));
        Assert.Equal("hudPlayer1: animator IsHidden=False IsSelected=True", screens[3].Line("hudPlayer1"));
    }

    [Theory]
    [InlineData("press 1 down", 4)]
    [InlineData("press 1 right", 1)]
    [InlineData("press 1 up", 0)]
    [InlineData("press 1 left", 3)]
    public void TheCursorMovesBetweenPortraitsFourToARow(string press, int index)
    {
        // Down then up go from 0 to 4 and back to 0, so each case starts at 0: down adds 4, right
        // adds 1, up stays at 0 and left goes to 3, the end of the same row of four.
        Game.Run(Seen, "UFE.StartPlayerVersusCpu", "press 1 down", "press 1 up", press);

        Assert.Equal(index, Screen.p1HoverIndex);
    }

    [Fact]
    public void TheCursorStopsAtTheLastFighter()
    {
        string[] screens = Game.Run(Seen, "UFE.StartPlayerVersusCpu", "press 1 right", "press 1 down", "press 1 down");

        // From 1, down reaches 5; the next down would pass the last fighter, so the cursor stays,
        // no sound plays and Fighter5 stays drawn.
        Assert.Equal(5, Screen.p1HoverIndex);
        Assert.DoesNotContain("sound moveCursorSound", screens[4]);
        Assert.NotNull(screens[4].Line("Fighter5(Clone)"));
    }

    [Fact]
    public void AgainstTheCpuConfirmChoosesBothFightersInTurnAndCancelTakesTheLastBack()
    {
        // Confirm picks Fighter0 for player 1 and cancel takes it back; right and confirm pick
        // Fighter1; against the CPU player 1's inputs then move player 2's cursor, two steps right
        // to 2, and its confirm picks Fighter2.
        string[] screens = Game.Run(Seen, "UFE.StartPlayerVersusCpu", "press 1 confirm", "press 1 cancel", "press 1 right",
            "press 1 confirm", "press 1 right", "press 1 right", "press 1 confirm", "StartBattle");

        // screens[8] is the output of the last confirm, screens[9] that of StartBattle.
        Assert.Equal(1, Screen.p1HoverIndex);
        Assert.Equal(2, Screen.p2HoverIndex);
        Assert.Contains("screens: LoadingBattleScreen\n", screens[8]);
        Assert.Contains("fight: Fighter1 vs Fighter2 (VersusMode, fade 0.5 s)", screens[9]);
    }

    [Fact]
    public void TwoHumanPlayersEachDriveTheirOwnCursorChoiceAndCancel()
    {
        // In training player 2 is human: its picks and cancel move only its own cursor, so player
        // 1 stays at 0 and confirms Fighter0 last.
        string[] screens = Game.Run("", "GoToTrainingModeScreen", "press 2 right", "press 2 confirm", "press 2 cancel",
            "press 2 down", "press 2 confirm", "press 1 confirm", "StartBattle");

        Assert.False(UFE.GetCPU(2));
        Assert.Equal(0, Screen.p1HoverIndex);
        Assert.Contains("Fighter5", screens[2].Replace("Fighter0", ""));
        // After player 2's pick the screen stays open until player 1 has chosen too.
        Assert.Contains("screens: DefaultCharacterSelectionScreen", screens[6]);
        Assert.Contains("fight: Fighter0 vs Fighter5 (TrainingRoom, fade 0.5 s)", screens[8]);
    }

    [Theory]
    [InlineData("GoToTrainingModeScreen", true, BlockType.HoldBack)]
    [InlineData("UFE.StartPlayerVersusCpu", true, BlockType.AutoBlock)]
    [InlineData("UFE.StartPlayerVersusCpu", false, BlockType.HoldBack)]
    public void BlockingIsHoldBackInTrainingAndOtherwiseFollowsAutoBlocking(string open, bool autoBlocking, BlockType expected)
    {
        // Training always uses hold-back blocking; in versus the before callback's
        // isAutoBlockingOn picks auto-block or hold-back.
        Game.Run(Seen, () => GLOBALS.isAutoBlockingOn = autoBlocking, open, "CheckingForAutoBlocking");

        Assert.Equal(expected, UFE.config.blockOptions.blockType);
    }

    [Fact]
    public void NumberOfRowsRoundsUpAndIsZeroWithoutARowLength()
    {
        Game.Run(Seen, "UFE.StartPlayerVersusCpu");

        // numberOfRows rounds the fighter count over charactersPerRow up, giving 3 here; with 0
        // per row it gives 0 rather than dividing by zero.
        Assert.Equal(3, Screen.numberOfRows);
        Screen.charactersPerRow = 0;
        Assert.Equal(0, Screen.numberOfRows);
    }

    [Fact]
    public void LeavingRestoresTheOverlayCanvasAndRemovesTheFighterAndStand()
    {
        // After both picks screens[3] is the loading screen, with the overlay canvas back and no
        // clone drawn with components.
        string loading = Game.Run(Seen, "UFE.StartPlayerVersusCpu", "press 1 confirm", "press 1 confirm")[3];

        Assert.Equal("Canvas: canvas ScreenSpaceOverlay plane 100 camera Main Camera", loading.Line("Canvas"));
        Assert.DoesNotContain("(Clone):", loading);
    }
}

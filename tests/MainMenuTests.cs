/*
 * Clicks each main-menu button through Game.Run, one command per click, and checks the screen it
 * opens, the game mode and globals it sets, the address it opens and what it saves. Each run
 * starts from the saved values given and from globals reset by Game.Run, so static state such as
 * UFE.gameMode and GLOBALS can be read after Run returns. screens[0] is the start-up output and
 * screens[n] the output after the nth command.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void GoToCharacterSelectionScreenOpensStoryModeFromTheMainMenu()
    {
        // With no saved values the run starts at the main menu, and screens[1] holds what this one
        // click printed and drew.
        string[] screens = Game.Run("", "GoToCharacterSelectionScreen");

        Assert.True(GLOBALS.isCallingFromMainMenuScreen);
        Assert.Equal(GameMode.StoryMode, UFE.gameMode);
        // Line gives null when no drawn line names the object, so NotNull shows the story panel is
        // on screen.
        Assert.NotNull(screens[1].Line("storyModeObjects"));
    }

    [Fact]
    public void GoToTrainingModeScreenOpensTheTrainingRoom()
    {
        string[] screens = Game.Run("", "GoToTrainingModeScreen");

        Assert.Equal(GameMode.TrainingRoom, UFE.gameMode);
        Assert.NotNull(screens[1].Line("characterSelectionSlot_8_Players"));
        // Unlike the story path, this click leaves isCallingFromMainMenuScreen false.
        Assert.False(GLOBALS.isCallingFromMainMenuScreen);
    }

    [Theory]
    [InlineData("GoToVersusModeScreen", "VersusModeScreen")]
    [InlineData("GoToNetworkPlayScreen", "NetworkGameScreen")]
    [InlineData("GoToBluetoothPlayScreen", "BluetoothGameScreen")]
    [InlineData("GoToOptionsScreen", "OptionsScreen")]
    [InlineData("GoToCreditsScreen", "CreditsScreen")]
    public void EngineScreensOpenFromTheMenu(string click, string screen)
    {
        string[] screens = Game.Run("", click);

        // The "screens: " prefix and the trailing newline pin the whole line, so the clicked
        // screen must be the only one open and its name cannot match a longer one.
        Assert.Contains("screens: " + screen + "\n", screens[1]);
    }

    [Theory]
    [InlineData("GoToTerraFighter_1", "https://play.google.com/store/apps/details?id=com.example.fightergame\n")]
    [InlineData("GoToTerraFighter_2", "https://play.google.com/store/apps/details?id=com.example.fightergame2\n")]
    [InlineData("OnMoreApps", "https://play.google.com/store/apps/developer?id=Example+Games")]
    [InlineData("OnFacebook", "https://www.facebook.com/ExampleFighterGame/")]
    public void LinksOpenTheirAddresses(string click, string address)
    {
        string[] screens = Game.Run("", click);

        Assert.Contains("open URL " + address, screens[1]);
    }

    [Fact]
    public void OnRateUsSavesTheRatingOnceAndOpensTheStoreOnEveryTap()
    {
        // Two taps: the first saves isRatingGiven2=1, the second finds it set and saves nothing,
        // yet both open the store page.
        string[] screens = Game.Run("", "OnRateUs", "OnRateUs");

        Assert.Contains("prefs changed: isRatingGiven2=1", screens[1]);
        Assert.DoesNotContain("prefs changed", screens[2]);
        Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.fightergame2", screens[2]);
    }

    [Fact]
    public void OnShareUsShowsTheShareSheetAndPrintsTheResult()
    {
        string[] screens = Game.Run("", "OnShareUs");

        // One string pins the order: ShowView prints the sheet first, then the completion prints
        // its two lines with the result; "none" means no share option was excluded.
        Assert.Contains("share sheet: \"Play Ultimate Fighting Game !!!\" https://play.google.com/store/apps/details?id=com.example.fightergame&hl=en (excluded: none)\nFinished sharing\nShare Result = CLOSED", screens[1]);
    }

    [Fact]
    public void TheLoadingScreenShowsTheBannerAndStartBattleStartsTheFightAndHidesIt()
    {
        // The saved counter keeps the story intro box away; right then confirm moves player 1 from
        // the first portrait to the second and picks it, which is why the fight names Fighter1.
        string[] screens = Game.Run("InstructionBox_GodOfWar_Counter2=1", "GoToStoryModeScreen", "press 1 right", "press 1 confirm", "StartBattle");

        // screens[3] is the output of the confirm: the banner is shown before the loading screen
        // is listed.
        Assert.Contains("ad banner shown at the bottom\nscreens: LoadingBattleScreen", screens[3]);
        // "screens: " followed by a newline is an empty list, so StartBattle closes every screen,
        // and the banner goes after the fight starts.
        Assert.Contains("fight: Fighter1 vs the story's opponent (StoryMode, fade 0.5 s)\nad banner hidden\nscreens: \n", screens[4]);
        Assert.False(GLOBALS.isAdMobBannerShow);
    }

    [Fact]
    public void ConnectionLostHighlightsItsOptionAndStartsMusicAndSoundAfterTheDelay()
    {
        // Two waits of 0.06 s: the delay has not run out at 0.06 s, so screens[2] has no music,
        // and it has by 0.12 s, when screens[3] shows music and sound starting together.
        string[] screens = Game.Run("", "UFE.StartConnectionLostScreen", "wait 0.06", "wait 0.06");

        // The selectable's highlighted flag is drawn in its line, so this checks the main-menu
        // option is selected as soon as the screen opens.
        Assert.Equal("mainMenuButton: highlighted, \"Main Menu\"", screens[1].Line("mainMenuButton"));
        Assert.DoesNotContain("music", screens[2]);
        Assert.Contains("music music\nsound onLoadSound", screens[3]);
    }

    [Fact]
    public void CancelOnConnectionLostGoesBackToTheMainMenu()
    {
        string[] screens = Game.Run("", "UFE.StartConnectionLostScreen", "press 1 cancel");

        // The cancel from player 1 replaces the connection-lost screen with the main menu alone.
        Assert.Contains("screens: MainMenuScreen\n", screens[2]);
    }
}

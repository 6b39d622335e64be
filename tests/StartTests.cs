/*
 * Checks start-up, quitting and bad input; the first test starts the program as its own process,
 * the others run it inside this process through Game.Run.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartCommandShowsTheMainMenu()
    {
        // A separate process runs GLOBALS' own initializer instead of the reset Game.Run does by
        // hand.
        string[] screens = Game.RunProcess("", "wait 1");

        // The process echoes each command it reads, so its output begins with the command.
        Assert.StartsWith("wait 1\nscreens: MainMenuScreen\n", screens[1]);
        Assert.Equal("Main Camera: camera fov 60, at (0, 0, -45) rot (6.95, 0, 0)", screens[1].Line("Main Camera"));
    }

    [Fact]
    public void StoryModeOpensFromTheMenuAndQuitEndsTheProgram()
    {
        string[] screens = Game.Run("", "GoToStoryModeScreen", "wait 1", "Quit", "wait 1");

        // Quit ends the program, so the last wait is never read and no fifth part follows.
        Assert.Equal(4, screens.Length);
        Assert.Contains("screens: DefaultCharacterSelectionScreen", screens[1]);
        Assert.Equal(GameMode.StoryMode, UFE.gameMode);
        Assert.NotNull(screens[2].Line("storyModeObjects"));
        Assert.Contains("quit", screens[3]);
    }

    [Fact]
    public void AnUnknownCommandIsReportedAndTheProgramGoesOn()
    {
        string[] screens = Game.Run("", "Jump", "press 1 sideways", "GoToTrainingModeScreen");

        Assert.Contains("unknown command: Jump", screens[1]);
        // A command that throws is printed as "error: type: message" and the loop goes on, as the
        // third command's screen shows.
        Assert.Contains("error: ArgumentException: unknown input sideways", screens[2]);
        Assert.Contains("screens: DefaultCharacterSelectionScreen", screens[3]);
    }
}

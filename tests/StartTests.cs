using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartCommandShowsTheMainMenu()
    {
        string output = Game.RunProcess(Path.GetTempFileName(), "wait 1\n");

        Assert.Contains("> wait 1\nscreens: MainMenuScreen\n", output);
        Assert.Contains("Main Camera: camera fov 60, at (0, 0, -45) rot (6.95, 0, 0)", output);
    }

    [Fact]
    public void StoryModeOpensFromTheMenuAndQuitEndsTheProgram()
    {
        string[] screens = Game.Run("", "GoToStoryModeScreen", "wait 1", "Quit", "wait 1");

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
        Assert.Contains("error: ArgumentException: unknown input sideways", screens[2]);
        Assert.Contains("screens: DefaultCharacterSelectionScreen", screens[3]);
    }
}

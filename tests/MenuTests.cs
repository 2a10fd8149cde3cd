// Tests of the main menu, the scene transition and the end screen, played through the example.
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the menu and end screen by clicks and checks the active scene after each one, calling
/// Host.Start between cases to reopen the menu within one test.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuButtonsDoWhatTheySay()
    {
        Do("click Play");
        Assert.Equal("Menu", Scene);
        Assert.NotNull(Find<UnityEngine.UI.Text>("Reminder"));
        Do("click Reminder Play", "run 1");
        Assert.Equal("Map 1", Scene);

        // With a save present, Play skips the reminder and loads the saved map's scene.
        SaveAt(3, 1);
        Host.Start();
        Do("click Play");
        Assert.Equal("Map 2", Scene);

        Host.Start();
        Do("click Tutorial");
        Assert.Equal("Tutorial", Scene);

        Host.Start();
        Do("click Delete");
        Assert.False(SaveSystem.SaveDataExists());
        Do("click Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void TheFadeOutEventLoadsTheSceneByIndexOrName()
    {
        var transition = Find<SceneTransition>("SceneTransition");
        transition.FadeToLevel(1);
        // The scene only changes on the next frame.
        Assert.Equal("Menu", Scene);
        Do("run 1");
        Assert.Equal("Tutorial", Scene);

        // An index of -1 makes it load the scene by name.
        Find<SceneTransition>("SceneTransition").FadeToLevel(-1, "End");
        Do("run 1");
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void EndScreenShowsTheOutcomeAndLeadsOn()
    {
        SceneManager.LoadScene("End");
        string lost = Do("run 2");
        Assert.Contains("LoseText: you lose", lost);
        Assert.DoesNotContain("you win", lost);
        Do("click Menu");
        Assert.Equal("Menu", Scene);

        EndMenu.won = true;
        // Retry loads the scene one below the map number.
        PlayerControl.currentMap = 3;
        SceneManager.LoadScene("End");
        Assert.Contains("WinText: you win", Do("run 2"));
        Do("click Retry");
        Assert.Equal("Map 2", Scene);
    }
}

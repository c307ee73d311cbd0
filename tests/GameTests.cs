// Drives the game through example/'s scenes and input lines, as the player does.
// The engine's state is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public partial class GameTests
{
    const string Menu = "190\n", Main = "190\nMenus.Play=main\n\n";
    static StringWriter output;

    // Starts the game as a new process would, and plays the input.
    static void Run(string input, int lang = 0)
    {
        Time.timeScale = 1;
        Menus.difficulty = 0;
        Cursor.visible = true;
        Application.quit = false;
        output = new StringWriter();
        Console.SetOut(output);
        Program.Play(lang, new StringReader(input));
    }

    static T Find<T>() where T : class { return Object.FindObjectOfType<T>(); }
    static GameObject Named(string name) { return GameObject.scene.FirstOrDefault(g => g.name == name); }

    [Fact]
    public void IntroPlaysTheMovieThenLoadsTheMenu()
    {
        Run("170");
        Assert.IsType<MovieTexture>(Find<RawImage>().texture);
        Assert.True(Find<AudioSource>().isPlaying);
        Assert.DoesNotContain("level: menu", output.ToString());
        Program.Step("20");
        Assert.Contains("level: menu", output.ToString());
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsTheGame()
    {
        Run(Menu + "Menus.Credits\nMenus.Options\nMenus.ChangeLog\nMenus.LevelSelect\nMenus.Play=main\n\nEscape\nMenus.MainMenu\nMenus.Quit\nMenus.Credits\n");
        var levels = output.ToString().Split('\n').Where(l => l.StartsWith("level: ")).Select(l => l.Substring(7));
        Assert.Equal(new[] { "intro", "menu", "credits", "options", "changelog", "levelselect", "main", "menu" }, levels);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsChangeAndShowInTheNextMenu()
    {
        Run(Menu + "Menus.QualityChange=2\nMenus.DifficultyChange=3\nMenus.Options\n\n");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(3, Menus.difficulty);
        Assert.EndsWith("level: options\nquality: 2\ndifficulty: 3\n", output.ToString());
    }

    [Theory]
    [InlineData(0, "load: Loading...")]
    [InlineData(1, "load: ファイルの読み込み...")]
    public void LoadingShowsItsTextAndLoadsMain(int lang, string text)
    {
        Run(Menu + "Menus.Play=loading\n\n", lang);
        Assert.EndsWith(text + "\nlevel: main\n", output.ToString());
    }

    [Theory]
    [InlineData(0, "health: Health: 100%\nscore: Score: 0\nammo: 3 12/10")]
    [InlineData(1, "health: 健康: 100%\nscore: ポイント:0\nammo: 3 12/10")]
    public void HudShowsHealthScoreAndAmmo(int lang, string hud)
    {
        Run(Main, lang);
        Assert.EndsWith("level: main\n" + hud + "\n", output.ToString());
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Run(Main + "Escape\nFire1\n");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Named("pause").activeSelf);
        Assert.Equal(12, Find<Player>().cClip);
        Program.Step("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.False(Named("pause").activeSelf);
    }

    [Fact]
    public void ConsoleOpensPausesAndClosesOnACommand()
    {
        Run(Main + "C\n");
        Assert.True(Named("console").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Program.Step("Player.Console=debugmode on");
        Assert.Contains("debug: Debug mode\nconsole: hidden\n", output.ToString());
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find<Player>().paused);
        Program.Step("C");
        Program.Step("Player.Console=debugmode off");
        Assert.EndsWith("debug: hidden\nconsole: hidden\n", output.ToString());
    }

    [Theory]
    [InlineData("scoreup", 99999, 100, 3, 10)]
    [InlineData("healthup", 0, 99999, 3, 10)]
    [InlineData("ammoup", 0, 100, 99999, 99999)]
    [InlineData("allup", 99999, 99999, 99999, 99999)]
    public void ConsoleCheats(string command, int score, int health, int grenades, int clips)
    {
        Run(Main + "C\nPlayer.Console=" + command + "\n");
        var player = Find<Player>();
        Assert.Equal(new[] { score, health, grenades, clips }, new[] { player.score, player.health, player.Grenades, player.Clips });
    }

    [Fact]
    public void MainHidesAndLocksTheCursor()
    {
        Run(Main);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void MuzzleFlashAppearsAtTheOutPointAndIsDestroyedAfterItsTime()
    {
        Run(Main + "Fire1\n");
        var flash = Named("muzzle flash");
        Assert.Same(Named("outPoint").transform, flash.transform.parent);
        Program.Step("8");
        Assert.DoesNotContain(flash, GameObject.scene);
    }
}

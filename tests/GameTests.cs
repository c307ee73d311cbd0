// Plays the game through example/'s scenes and input lines; the engine's state is static, so one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Menu runs 190 frames: the 180-frame intro movie plus spare. Main then presses Play=main; the
    /// empty line adds one more frame so that the new scene's scripts Start.
    /// </summary>
    const string Menu = "190\n", Main = "190\nMenus.Play=main\n\n";
    static StringWriter output;

    // Starts the game as a new process would, plays the input and returns the player.
    static Player Run(string input, int lang = 0)
    {
        // These statics outlive a run, so values left by the previous test are reset here.
        Time.timeScale = 1;
        Menus.difficulty = 0;
        Cursor.visible = true;
        Application.quit = false;
        // Everything the host prints and everything Debug.Log writes goes into output for this
        // test.
        Console.SetOut(output = new StringWriter());
        Program.Play(lang, new StringReader(input));
        // This is null when no active Player is in the scene, as outside the main scene.
        return Find<Player>();
    }

    /// <summary>
    /// Each line is stepped as the host would step it; an empty line runs a single frame.
    /// </summary>
    static void Step(string lines) => lines.Split('\n').ToList().ForEach(Program.Step);
    static T Find<T>() where T : class => Object.FindObjectOfType<T>();
    /// <summary>
    /// Prefabs are not in the scene, so only live copies are found.
    /// </summary>
    static GameObject Named(string name) => GameObject.scene.Find(g => g.name == name);
    /// <summary>
    /// Only enemies that are active in the hierarchy are counted.
    /// </summary>
    static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

    [Fact]
    public void IntroPlaysTheMovieThenLoadsTheMenu()
    {
        // 170 frames is less than the movie's 180, so the movie's audio is still playing.
        Run("170");
        Assert.True(Find<AudioSource>().isPlaying);
        Step("20");
        // The first 25 characters are the two level lines, 13 and 12 characters long.
        Assert.Equal("level: intro\nlevel: menu\n", output.ToString().Remove(25));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsTheGame()
    {
        // Quit stops the input loop, so the last Menus.Credits is never read and the expected list
        // ends at "menu".
        Run(Menu + "Menus.Credits\nMenus.Options\nMenus.ChangeLog\nMenus.LevelSelect\nMenus.Play=main\n\nEscape\nMenus.MainMenu\nMenus.Quit\nMenus.Credits\n");
        var levels = output.ToString().Split('\n').Where(l => l.StartsWith("level: ")).Select(l => l.Substring(7));
        Assert.Equal(new[] { "intro", "menu", "credits", "options", "changelog", "levelselect", "main", "menu" }, levels);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsChangeAndShowInTheNextMenu()
    {
        Run(Menu + "Menus.QualityChange=2\nMenus.DifficultyChange=3\nMenus.Options\n\n");
        Assert.Equal(new[] { 2, 3 }, new[] { QualitySettings.GetQualityLevel(), Menus.difficulty });
        // The options scene's dropdowns are recorded at 0 when built, so their new values print on
        // its first frame.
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
    public void EscapePausesSoNothingFiresAndResumes()
    {
        // Fire1 pressed while paused leaves the clip at 12.
        var player = Run(Main + "Escape\nFire1\n");
        Assert.True(Time.timeScale == 0 && Cursor.visible && Cursor.lockState == CursorLockMode.None && Named("pause").activeSelf);
        Assert.Equal(12, player.cClip);
        Step("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible || Named("pause").activeSelf);
    }

    [Fact]
    public void ConsoleOpensPausesAndClosesOnACommand()
    {
        var player = Run(Main + "C\n");
        Assert.True(Named("console").activeSelf && player.paused && Time.timeScale == 0);
        // The command's space is kept because the console text is cut off before the words are
        // split.
        Step("Player.Console=debugmode on");
        Assert.EndsWith("debug: Debug mode\nconsole: hidden\n", output.ToString());
        Assert.True(Time.timeScale == 1 && !player.paused);
        Step("C\nPlayer.Console=debugmode off");
        Assert.EndsWith("debug: hidden\nconsole: hidden\n", output.ToString());
    }

    [Theory]
    [InlineData("scoreup", 99999, 100, 3, 10)]
    [InlineData("healthup", 0, 99999, 3, 10)]
    [InlineData("ammoup", 0, 100, 99999, 99999)]
    [InlineData("allup", 99999, 99999, 99999, 99999)]
    public void ConsoleCheats(string command, int score, int health, int grenades, int clips)
    {
        var player = Run(Main + "C\nPlayer.Console=" + command + "\n");
        Assert.Equal(new[] { score, health, grenades, clips }, new[] { player.score, player.health, player.Grenades, player.Clips });
    }

    [Fact]
    public void MainHidesAndLocksTheCursor()
    {
        Run(Main);
        Assert.True(!Cursor.visible && Cursor.lockState == CursorLockMode.Locked);
    }

    [Fact]
    public void ShotShowsTheMuzzleFlashAndKillsAnEnemyInLine()
    {
        // The flash is instantiated under the gun's outPoint; 8 frames is more than 0.1 seconds,
        // which is 6 frames.
        var player = Run(Main + "Fire1\n");
        var flash = Named("muzzle flash");
        Assert.Same(Named("outPoint").transform, flash.transform.parent);
        Step("8");
        Assert.DoesNotContain(flash, GameObject.scene);
        // After 302 more frames, exactly one enemy is in the scene, and the first shot has taken
        // one round.
        Step("302");
        Assert.Equal(new[] { 0, 11 }, new[] { player.score, player.cClip });
        var enemy = Enemies().Single();
        Step("Fire1");
        Assert.Equal(new[] { 1, 10 }, new[] { player.score, player.cClip });
        Assert.NotNull(Named("BloodSplat"));
        Assert.False(enemy.GetComponent<Animator>().enabled || enemy.GetComponent<NavMeshAgent>().enabled || enemy.GetComponent<CapsuleCollider>().enabled
            || enemy.GetComponentInChildren<Rigidbody>().isKinematic);
        // 301 frames later the dead enemy has been removed from the scene.
        Step("301");
        Assert.DoesNotContain(enemy, GameObject.scene);
    }

    [Fact]
    public void EmptyClipReloadsWhileClipsAreLeftAndAnEmptyGunDoesNotFire()
    {
        // The HUD starts at 12 rounds in the clip and 10 clips. Twelve shots empty the clip, and
        // the expected reload costs one clip: 10 becomes 9 and the clip is 12 again.
        var player = Run(Main + string.Concat(Enumerable.Repeat("Fire1\n", 12)) + "\n");
        Assert.Equal(new[] { 12, 9 }, new[] { player.cClip, player.Clips });
        player.cClip = 1;
        player.Clips = 0;
        // With no clips left, the first shot empties the clip and the second leaves it at 0.
        Step("Fire1\nFire1");
        Assert.Equal(0, player.cClip);
    }

    [Fact]
    public void GrenadeFliesThenKnocksBodiesAwayAndKillsEnemiesNearIt()
    {
        // The grenade is thrown from the start point, and then seven W steps move the rig forward.
        var player = Run(Main + "500\nFire2\nW\nW\nW\nW\nW\nW\nW\n");
        var grenade = Find<Explosion>().gameObject;
        Assert.Equal(2, player.Grenades);
        Step("240");
        Assert.DoesNotContain(grenade, GameObject.scene);
        Assert.NotNull(Named("explosion"));
        // Enemies come in scene order; the first is expected near the blast and the last out of
        // its reach.
        Assert.False(Enemies().First().GetComponent<NavMeshAgent>().enabled);
        Assert.True(Enemies().Last().GetComponent<NavMeshAgent>().enabled);
        var rig = Find<RigidbodyFirstPersonController>();
        // A negative dot product with the facing means the blast pushed the rig backwards.
        Assert.True(Vector3.Dot(rig.GetComponent<Rigidbody>().velocity, rig.transform.forward) < 0);
    }

    [Theory]
    [InlineData(0, 99)]
    [InlineData(1, 95)]
    [InlineData(2, 85)]
    [InlineData(3, 75)]
    public void EnemyWalksToThePlayerStopsAndHitsByDifficulty(int difficulty, int health)
    {
        var player = Run(Menu + "Menus.DifficultyChange=" + difficulty + "\nMenus.Play=main\n\n310\n");
        var enemy = Enemies().Single();
        Assert.Equal("Walk", enemy.GetComponent<Animator>().state);
        Step("340");
        // This range is the enemy agent's stopping distance of 8, give or take 0.1.
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.transform.position), 7.9f, 8.1f);
        Assert.Equal("Idle", enemy.GetComponent<Animator>().state);
        Assert.Equal(health, player.health);
    }

    [Fact]
    public void EnemyThatCannotSeeThePlayerStays()
    {
        Run(Main);
        new GameObject("wall").AddComponent<BoxCollider>().transform.position = new Vector3(10, 2, 10);
        Step("400");
        Assert.Equal(new Vector3(20, 0, 20), Find<Enemy>().transform.position);
    }

    [Theory]
    [InlineData(0, "death: DEAD\ncontinue: Press Enter to Continue\n")]
    [InlineData(1, "death: デッド\ncontinue: 続行する\"ENTER\"を押す\n")]
    public void PlayerDiesAtNoHealthAndSubmitRestarts(int lang, string text)
    {
        // At difficulty 3, 1300 frames are expected to be enough for the enemy to kill the player.
        var player = Run(Menu + "Menus.DifficultyChange=3\nMenus.Play=main\n\n1300\n", lang);
        Assert.Contains(text, output.ToString());
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(player.audioSource.clip == player.deathMusic && player.audioSource.isPlaying);
        Assert.True(Find<VignetteAndChromaticAberration>().enabled);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic || Find<RigidbodyFirstPersonController>().enabled);
        Assert.Null(player.transform.parent);
        Step("Submit\n");
        Assert.Equal(100, Find<Player>().health);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BoxesHealAndRefillUpToTheirCapsHideWhenTakenAndComeBack()
    {
        // Fire2 spends a grenade, so the ammo box later has one to give back: 2 becomes 3.
        var player = Run(Main + "Fire2\n");
        player.health = 80;
        // Two steps back leave the rig 1.5 from the health box, too far to touch it; the third
        // brings it to 0.5.
        Step("S\nS");
        Assert.Equal(80, player.health);
        Step("S");
        Assert.Equal(100, player.health);
        var box = Named("health box");
        Assert.False(box.GetComponent<MeshRenderer>().enabled || box.GetComponent<BoxCollider>().enabled);
        // Three more steps take the rig from 3 to 6 units back, 0.5 from the ammo box.
        Step("S\nS\nS");
        Assert.Equal(new[] { 20, 3 }, new[] { player.Clips, player.Grenades });
        // 1800 frames is 30 seconds of game time at timeScale 1.
        Step("1800");
        Assert.True(box.GetComponent<MeshRenderer>().enabled && box.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void SpawnerAddsAnEnemyEveryRateWhileNoMoreThanMaxAndEnemiesGoAfterMaxTime()
    {
        Run(Main + "310\n");
        var first = Enemies().Single();
        // With the cap at one, a second enemy can only spawn once the first has gone after its
        // maximum time.
        Find<Spawn>().maxEnemies = 1;
        Step("600");
        Assert.Equal(2, Enemies().Length);
        Step("900");
        Assert.DoesNotContain(first, Enemies());
        Assert.Equal(2, Enemies().Length);
    }
}

// The host: Unity's part for the jam's scripts, on the stand-in in stubs/. It builds the scenes in code,
// reads the player's input, a line a frame, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// The language index given to Play. Options() copies it into each Options it builds, so every
    /// scene built later gets the same language.
    /// </summary>
    static int lang;
    /// <summary>
    /// Each object's last drawn state: its text, a dropdown value, "shown" or "hidden". It is
    /// cleared on every level load, so a new scene's first Draw only records values and prints
    /// nothing.
    /// </summary>
    static readonly Dictionary<GameObject, string> shown = new();

    /// <summary>
    /// The first argument is the language number, and with no arguments it is 0. A first argument
    /// that is not a number makes int.Parse throw.
    /// </summary>
    public static void Main(string[] args) => Play(args.Length > 0 ? int.Parse(args[0]) : 0, Console.In);

    // Runs the game from the intro to the end of the input, or to Quit. language is the scene's Options.lang.
    public static void Play(int language, TextReader input)
    {
        lang = language;
        // The list is cleared because Play can run more than once in one process. Its order gives
        // the indices, so LoadLevel(0) is the intro, and the names are what LoadLevel(string)
        // looks up.
        Application.levels.Clear();
        foreach (var name in new[] { "intro", "menu", "credits", "options", "changelog", "levelselect", "loading", "main" })
            Application.levels.Add(new(name, () =>
            {
                Console.WriteLine("level: " + name);
                shown.Clear();
                (name == "intro" ? Intro : name == "loading" ? Loading : name == "main" ? Game : (Action)Menu)();
                Draw();
            }));
        Application.draw = Draw;
        // LoadLevel only marks the load as pending. The Frame below builds the intro at its end,
        // after drawing the still-empty scene, so the intro's scripts first Start on the frame
        // that the first input line runs.
        Application.LoadLevel(0);
        Application.Frame();
        string line;
        while (!Application.quit && (line = input.ReadLine()) != null) Step(line.Trim());
    }

    // A number N runs N frames; otherwise the line's words are pressed, clicked or typed in one frame.
    public static void Step(string line)
    {
        // For example, "190" runs 190 frames and stops early on Quit. A number line presses
        // nothing, and 0 or a negative number runs no frame at all.
        if (int.TryParse(line, out var n))
        {
            for (; n > 0 && !Application.quit; n--) Application.Frame();
            return;
        }
        // Everything from "Player.Console=" to the end of the line is console text. It is cut off
        // before the split, so the spaces in "debugmode on" do not turn its words into key
        // presses.
        var typed = line.IndexOf("Player.Console=");
        // Both lookups happen once, before the frame, in the scene as it stands then.
        // FindObjectOfType skips objects that are not active in the hierarchy.
        var rig = Object.FindObjectOfType<RigidbodyFirstPersonController>();
        var menus = Object.FindObjectOfType<Menus>();
        foreach (var word in (typed < 0 ? line : line.Remove(typed)).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (word == "W" || word == "S")
            {
                // The move is instant, one unit along the rig's facing, and the child body moves
                // with it. Nothing moves while the controller is disabled or absent.
                if (rig?.enabled == true) rig.transform.position += rig.transform.forward * (word == "W" ? 1 : -1);
            }
            else if (!word.StartsWith("Menus.")) Input.pressed.Add(word);
            else if (menus != null)
            {
                // For example, "Menus.QualityChange=2" becomes ["QualityChange", "2"]; the first
                // six characters, "Menus.", are dropped.
                var button = word.Substring(6).Split('=');
                var dropdown = button[0] == "QualityChange" ? menus.Quadd : button[0] == "DifficultyChange" ? menus.Difdd : null;
                // For the two change buttons, the dropdown takes the value first, as a click
                // would, and then the handler gets the same text. Text after "=" that is not a
                // number makes int.Parse throw.
                if (dropdown != null) dropdown.value = int.Parse(button[1]);
                // A word without "=" sends null. A name that Menus has no method for does nothing.
                menus.SendMessage(button[0], button.Length > 1 ? button[1] : null);
            }
        }
        var player = Object.FindObjectOfType<Player>();
        // Console text counts only while the input field is active in the hierarchy, that is,
        // while its console canvas is shown; otherwise it is dropped. The offset 15 is the length
        // of "Player.Console=".
        if (typed >= 0 && player != null && player.cInput.gameObject.activeInHierarchy)
        {
            player.cInput.text = line.Substring(typed + 15);
            player.SendMessage("Console");
        }
        // One frame runs for the whole line, after all its words and the console text are applied.
        Application.Frame();
    }

    static void Draw()
    {
        foreach (var g in GameObject.scene)
        {
            // Objects with no Text, Dropdown or Canvas get null and are never printed.
            var text = g.GetComponent<Text>()?.text ?? g.GetComponent<Dropdown>()?.value.ToString() ?? (g.GetComponent<Canvas>() != null ? "shown" : null);
            var now = g.activeInHierarchy ? text : "hidden";
            // Only changes are printed. For example, the debug label is recorded as "hidden" when
            // built, and after "debugmode on" it prints "debug: Debug mode".
            if (text != null && shown.TryGetValue(g, out var was) && was != now) Console.WriteLine(g.name + ": " + now);
            shown[g] = now;
        }
    }

    static void Intro()
    {
        var screen = new GameObject("video");
        screen.AddComponent<RawImage>();
        screen.AddComponent<AudioSource>();
        // Three seconds of game time is 180 frames at timeScale 1, since each frame adds timeScale
        // / 60.
        screen.AddComponent<VideoPlay>().video = new MovieTexture { duration = 3, audioClip = new AudioClip() };
    }

    static void Menu()
    {
        var menus = OptionsAndMenus();
        menus.Quadd = new GameObject("quality").AddComponent<Dropdown>();
        menus.Difdd = new GameObject("difficulty").AddComponent<Dropdown>();
        menus.qualityDD = menus.difficultyDD = true;
    }

    static void Loading()
    {
        var loading = new GameObject("loading").AddComponent<Loading>();
        loading.options = Options();
        loading.load = Label("load");
    }

    static void Game()
    {
        new GameObject("mouse").AddComponent<MouseRemove>();
        var facing = Quaternion.LookRotation(new Vector3(1, 0, 1));
        var rig = new GameObject("FPSController") { tag = "Player" };
        rig.transform.rotation = facing;
        rig.AddComponent<RigidbodyFirstPersonController>();
        rig.AddComponent<CapsuleCollider>();
        rig.AddComponent<Rigidbody>();
        // The body is a child of the rig so that W and S moves of the rig carry it. Its rotation
        // is set on its own because rotations do not carry to children.
        var body = new GameObject("Player", rig);
        body.transform.rotation = facing;
        var player = body.AddComponent<Player>();
        body.AddComponent<HeadBob>();
        player.audioSource = body.AddComponent<AudioSource>();
        player.audioSource.clip = new AudioClip();
        player.audioSource.Play();
        player.deathMusic = new AudioClip();
        // With this collider disabled, the body is left out of raycasts and overlaps. The
        // kinematic body is not moved by physics steps.
        body.AddComponent<BoxCollider>().enabled = false;
        body.AddComponent<Rigidbody>().isKinematic = true;
        var gun = new GameObject("gun", body).AddComponent<Gun>();
        gun.outPoint = new GameObject("outPoint", gun.gameObject);
        gun.flash = Effect("muzzle flash", 0.1f);
        gun.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        gun.gameObject.AddComponent<MeshCollider>().enabled = false;
        new GameObject("camera", body).AddComponent<VignetteAndChromaticAberration>().enabled = false;
        player.healthTxt = Label("health");
        player.scoreTxt = Label("score");
        player.ammoTxt = Label("ammo");
        player.death = Label("death");
        player.continueTxt = Label("continue");
        player.debugTxt = Label("debug");
        player.debugTxt.text = "Debug mode";
        player.debugTxt.gameObject.SetActive(false);
        player.console = new GameObject("console").AddComponent<Canvas>();
        player.console.gameObject.SetActive(false);
        player.cInput = new GameObject("input", player.console.gameObject).AddComponent<InputField>();
        player.options = OptionsAndMenus().gameObject;
        // As a prefab the enemy stays out of the scene; only its Instantiate clones enter it.
        var enemy = new GameObject("enemy", null, true) { tag = "Enemy" };
        enemy.AddComponent<Animator>();
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 8;
        enemy.AddComponent<CapsuleCollider>();
        new GameObject("ragdoll", enemy).AddComponent<Rigidbody>();
        var shooter = enemy.AddComponent<Enemy>();
        shooter.outPoint = new GameObject("outPoint", enemy).transform;
        // The enemy shares the gun's muzzle-flash prefab.
        shooter.mFlash = gun.flash;
        var spawn = new GameObject("spawn").AddComponent<Spawn>();
        spawn.enemy = enemy;
        spawn.min = spawn.max = 20;
        player.grenade = new GameObject("grenade", null, true);
        player.grenade.AddComponent<Explosion>().explosion = Effect("explosion", 2);
        // AddForce divides by mass, so any force put on the grenade is scaled by 1/280.
        player.grenade.AddComponent<Rigidbody>().mass = 280;
        // This is what Resources.Load("BloodSplat") returns.
        Resources.assets["BloodSplat"] = Effect("BloodSplat", 1);
        for (var type = 1; type <= 2; type++)
        {
            var box = new GameObject(type == 1 ? "health box" : "ammo box");
            // With the facing (1,0,1) normalized, the health box is 3.5 units behind the start and
            // the ammo box 6.5. After three S steps the rig is 0.5 from the health box, under the
            // overlap distance of 1; after six it is 0.5 from the ammo box.
            box.transform.position = facing.forward * (-0.5f - 3 * type);
            box.AddComponent<HealthBox>().type = type;
            box.AddComponent<BoxCollider>();
            box.AddComponent<MeshRenderer>();
        }
    }

    static GameObject Options()
    {
        var options = new GameObject("options");
        options.AddComponent<Options>().lang = lang;
        return options;
    }

    // The options object, with a Menus and its hidden pause menu.
    static Menus OptionsAndMenus()
    {
        var menus = Options().AddComponent<Menus>();
        menus.pMenu = new GameObject("pause").AddComponent<Canvas>();
        // The pause canvas starts hidden but is in the scene, so it can be shown later.
        menus.pMenu.gameObject.SetActive(false);
        return menus;
    }

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    // A blank placeholder for an effect's art: a prefab that removes itself after its time.
    static GameObject Effect(string name, float time)
    {
        // An effect is a prefab and appears only through clones.
        var effect = new GameObject(name, null, true);
        effect.AddComponent<Destroy>().time = time;
        return effect;
    }
}

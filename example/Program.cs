// The host: it does Unity's part for the jam's scripts on the stand-in in stubs/. It builds the scenes
// in code, reads the player's input from standard input, a line a frame, runs the frames and prints
// what the screen shows: texts and dropdowns when they change, canvases when they show or hide.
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
    static int lang;
    static readonly Dictionary<Object, string> shown = new Dictionary<Object, string>();

    public static void Main(string[] args)
    {
        Play(args.Length > 0 ? int.Parse(args[0]) : 0, Console.In);
    }

    // Runs the game from the intro to the end of the input, or to Quit. lang is the scene's Options.lang.
    public static void Play(int language, TextReader input)
    {
        lang = language;
        Application.levels.Clear();
        Level("intro", Intro);
        foreach (var name in new[] { "menu", "credits", "options", "changelog", "levelselect" }) Level(name, Menu);
        Level("loading", Loading);
        Level("main", Game);
        Application.draw = Draw;
        Application.LoadLevel(0);
        Application.Frame();
        string line;
        while (!Application.quit && (line = input.ReadLine()) != null) Step(line.Trim());
    }

    // A number N runs N frames; otherwise the line's words are pressed, clicked or typed in one frame.
    public static void Step(string line)
    {
        int n;
        if (int.TryParse(line, out n))
        {
            for (; n > 0 && !Application.quit; n--) Application.Frame();
            return;
        }
        var typed = line.IndexOf("Player.Console=");
        foreach (var word in (typed < 0 ? line : line.Substring(0, typed)).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (word == "W" || word == "S")
            {
                var c = Object.FindObjectOfType<RigidbodyFirstPersonController>();
                if (c != null && c.enabled) c.transform.position += c.transform.forward * (word == "W" ? 1 : -1);
            }
            else if (word.StartsWith("Menus.")) Click(word.Substring(6).Split('='));
            else Input.pressed.Add(word);
        }
        var p = Object.FindObjectOfType<Player>();
        if (typed >= 0 && p != null && p.cInput.gameObject.activeInHierarchy)
        {
            p.cInput.text = line.Substring(typed + 15);
            p.SendMessage("Console");
        }
        Application.Frame();
    }

    // The button or dropdown wired to that Menus method; a dropdown is set to the number first.
    static void Click(string[] button)
    {
        var menus = Object.FindObjectOfType<Menus>();
        if (menus == null) return;
        var dropdown = button[0] == "QualityChange" ? menus.Quadd : button[0] == "DifficultyChange" ? menus.Difdd : null;
        if (dropdown != null) dropdown.value = int.Parse(button[1]);
        menus.SendMessage(button[0], button.Length > 1 ? button[1] : null);
    }

    static void Draw()
    {
        foreach (var g in GameObject.scene)
        {
            Object c = g.GetComponent<Text>() ?? (Object)g.GetComponent<Canvas>() ?? g.GetComponent<Dropdown>();
            if (c == null) continue;
            var now = !g.activeInHierarchy ? "hidden" : c is Text t ? t.text : c is Dropdown d ? d.value.ToString() : "shown";
            string was;
            if (shown.TryGetValue(c, out was) && was != now) Console.WriteLine(g.name + ": " + now);
            shown[c] = now;
        }
    }

    static void Level(string name, Action build)
    {
        Application.levels.Add(new KeyValuePair<string, Action>(name, () =>
        {
            Console.WriteLine("level: " + name);
            shown.Clear();
            build();
            Draw();
        }));
    }

    //<-------Scenes------>
    static void Intro()
    {
        var screen = new GameObject("video");
        screen.AddComponent<RawImage>();
        screen.AddComponent<AudioSource>();
        screen.AddComponent<VideoPlay>().video = new MovieTexture { duration = 3, audioClip = new AudioClip() };
    }

    static void Menu()
    {
        Options();
        var menus = Pause();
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
        var options = Options();
        new GameObject("mouse").AddComponent<MouseRemove>();
        var facing = Quaternion.LookRotation(new Vector3(1, 0, 1));
        var rig = new GameObject("FPSController") { tag = "Player" };
        rig.transform.rotation = facing;
        rig.AddComponent<RigidbodyFirstPersonController>();
        rig.AddComponent<CapsuleCollider>();
        rig.AddComponent<Rigidbody>();
        var body = new GameObject("Player", rig);
        body.transform.rotation = facing;
        var player = body.AddComponent<Player>();
        body.AddComponent<HeadBob>();
        player.audioSource = body.AddComponent<AudioSource>();
        player.audioSource.clip = new AudioClip { name = "music" };
        player.audioSource.Play();
        player.deathMusic = new AudioClip { name = "death music" };
        body.AddComponent<BoxCollider>().enabled = false;
        body.AddComponent<Rigidbody>().isKinematic = true;
        var gunObject = new GameObject("gun", body);
        var gun = gunObject.AddComponent<Gun>();
        gun.outPoint = new GameObject("outPoint", gunObject);
        gun.flash = Effect("muzzle flash", 0.1f);
        gunObject.AddComponent<Rigidbody>().isKinematic = true;
        gunObject.AddComponent<MeshCollider>().enabled = false;
        new GameObject("camera", body).AddComponent<VignetteAndChromaticAberration>().enabled = false;
        player.options = options;
        player.healthTxt = Label("health");
        player.scoreTxt = Label("score");
        player.ammoTxt = Label("ammo");
        player.death = Label("death");
        player.continueTxt = Label("continue");
        player.debugTxt = Hidden(Label("debug"));
        player.debugTxt.text = "Debug mode";
        player.console = Hidden(new GameObject("console").AddComponent<Canvas>());
        player.cInput = new GameObject("input", player.console.gameObject).AddComponent<InputField>();
        Pause();
    }

    static GameObject Options()
    {
        var options = new GameObject("options");
        options.AddComponent<Options>().lang = lang;
        return options;
    }

    static Menus Pause()
    {
        var menus = new GameObject("menus").AddComponent<Menus>();
        menus.pMenu = Hidden(new GameObject("pause").AddComponent<Canvas>());
        return menus;
    }

    static Text Label(string name) { return new GameObject(name).AddComponent<Text>(); }

    static T Hidden<T>(T c) where T : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    // A blank placeholder for an effect's art: a prefab that removes itself after its time.
    static GameObject Effect(string name, float time)
    {
        var effect = new GameObject(name, null, true);
        effect.AddComponent<Destroy>().time = time;
        return effect;
    }
}

// The host's part: plays typed commands as the player's keys, mouse and clicks, runs frames
// between them and prints one line of what the screen and speakers show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    static int soundsShown;

    /// <summary>A new run: registers the build list and loads scene 0.</summary>
    public static void Start()
    {
        Engine.Reset();
        soundsShown = 0;
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0] == "show") return Show();
        if (words[0] == "wait") Engine.Run(Number(words[1]));
        else
        {
            if (words[0] == "key") Engine.PressKey(words[1]);
            string refused = null;
            Engine.Frame(() => refused = Input(words));
            if (refused != null) return refused;
        }
        return Show();
    }

    /// <summary>Delivers a command's input in the frame; says why it was refused, else null.</summary>
    static string Input(string[] words)
    {
        var player = CharacterController2D.instance;
        switch (words[0])
        {
            case "key": return null;
            case "aim": UnityEngine.Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); return null;
            case "click":
                var button = Find<Button>(words[1]);
                if (button == null) return "no button " + words[1] + " on screen";
                if (!button.interactable) return words[1] + " is not interactable";
                button.onClick.Invoke();
                return null;
            case "slide":
                var slider = Find<Slider>(words[1]);
                if (slider == null) return "no slider " + words[1] + " on screen";
                slider.value = Number(words[2]);
                return null;
            case "move": case "root": case "unroot": case "plant": case "place": case "next": case "prev": case "attack": case "pick":
                if (player == null) return "no player in this scene";
                var started = Context(InputActionPhase.Started);
                if (words[0] == "move") player.OnMove(Context(InputActionPhase.Performed, new Vector2(Number(words[1]), Number(words[2]))));
                if (words[0] == "root") player.OnRoot(started);
                if (words[0] == "unroot") player.OnRoot(Context(InputActionPhase.Canceled));
                if (words[0] == "plant") player.OnPlant(Context(InputActionPhase.Started, null, words.Length > 1 && words[1] == "mouse" ? "Mouse" : "Keyboard"));
                if (words[0] == "place") player.OnPlant(Context(InputActionPhase.Canceled));
                if (words[0] == "next") player.OnSwitchRight(started);
                if (words[0] == "prev") player.OnSwitchLeft(started);
                if (words[0] == "attack") player.OnAttack(started);
                if (words[0] == "pick") player.OnPick(started);
                return null;
            default: return "unknown command " + words[0] + "; see README.md";
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static InputAction.CallbackContext Context(InputActionPhase phase, object value = null, string device = "Keyboard") =>
        new InputAction.CallbackContext(phase, value, device);

    public static IEnumerable<GameObject> OnScreen() =>
        SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

    static T Find<T>(string name) => OnScreen().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    static string Name(GameObject g) => g.name.Replace("(Clone)", "");

    /// <summary>Scene, time, player, bars, tower, enemies, plants, panels, sounds, music.</summary>
    public static string Show()
    {
        var all = OnScreen().Where(g => g.activeInHierarchy).ToList();
        var parts = new List<string> { $"[{SceneManager.GetActiveScene().name} t={Time.time:0.00}{(Time.timeScale == 0 ? " paused" : "")}]" };
        var player = CharacterController2D.instance;
        if (player)
        {
            parts.Add($"player {(Vector2)player.transform.position}");
            parts.Add($"mana {Find<Transform>("ManaBar").localScale.x:0.00} cooldown {Find<Transform>("Cooldown").localScale.y:0.00} tower {Find<Image>("TowerHealth").fillAmount:0.00}");
            var options = Find<Transform>("Options");
            var selector = Find<Transform>("Selector");
            parts.Add("options " + string.Join(",", Enumerable.Range(0, options.childCount).Select(i =>
                (options.GetChild(i).position == selector.position ? "*" : "") + options.GetChild(i).GetChild(0).GetComponent<Image>().color)));
            var preview = all.FirstOrDefault(g => g.name == "PlantSpot");
            if (preview) parts.Add($"preview {preview.GetComponent<SpriteRenderer>().sprite} at {(Vector2)preview.transform.position}");
            // What the inspector shows of the player's carried item.
            var carried = typeof(CharacterController2D).GetField("carriedItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
            parts.Add("carrying " + (carried as GameObject ? carried : "nothing"));
        }
        parts.AddRange(all.Where(g => g.tag == "Enemy" || g.tag == "Plant")
            .Select(g => $"{Name(g)} {(Vector2)g.transform.position} life {g.GetComponentInChildren<TargetWithLife>().Life:0.#}"));
        parts.Add("panels " + string.Join(",", all.Where(g => g.name.Contains("Panel")).Select(g => g.name)));
        var sounds = RuntimeManager.Played.Skip(soundsShown).ToList();
        soundsShown = RuntimeManager.Played.Count;
        if (sounds.Count > 0) parts.Add("sounds " + string.Join(",", sounds));
        foreach (var music in RuntimeManager.Instances.Where(i => i.state.playing))
            parts.Add($"music {music.state.path} " + string.Join(" ", music.state.labels.Select(p => p.Key + "=" + p.Value)
                .Concat(music.state.parameters.Select(p => p.Key + "=" + p.Value))));
        return string.Join(" | ", parts);
    }
}

/*
 * Runs the game from typed lines: each line is split into words and sent to one action (click,
 * pointer hover, walk, key press, wait, scene listing, quit), which may step frames of a fixed
 * 1/60 s through Engine.Step. After each frame, Report compares the active scene's enabled
 * non-empty TMP texts and its sliders with the previous frame and writes only the differences. The
 * log, quit and scene-load callbacks are hooked only while one Execute runs. The quit flag they
 * set stops frame stepping and makes Execute return false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Carries out the typed commands. Each runs frames and writes what a player would see: the texts
/// (and health bars) that show, change or hide, each Debug line and each scene loaded.
/// </summary>
public class Commands
{
    /// <summary>
    /// Length of one stepped frame in seconds; every wait or walk is rounded up to whole frames of
    /// this size.
    /// </summary>
    private const float Frame = 1f / 60f;

    private readonly TextWriter _output;
    /// <summary>
    /// Last reported text of each visible text or slider; Report replaces the whole map each frame,
    /// so it is always the baseline for the next comparison.
    /// </summary>
    private Dictionary<Component, string> _shown = new Dictionary<Component, string>();
    private bool _quit;

    public Commands(TextWriter output)
    {
        _output = output;
    }

    /// <summary>
    /// Runs one command line; returns false once the game has quit.
    /// </summary>
    public bool Execute(string line)
    {
        // Hooked only for this one command, so logs, quits and scene loads between commands are
        // not written; the finally block unhooks them even after an error, otherwise each later
        // command would add another copy and print every log line again.
        Application.logMessageReceived += OnLog;
        Application.quitting += OnQuit;
        SceneManager.sceneLoaded += OnSceneLoaded;
        try
        {
            Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            _output.WriteLine("Cannot read: " + line);
        }
        finally
        {
            Application.logMessageReceived -= OnLog;
            Application.quitting -= OnQuit;
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
        return !_quit;
    }

    private void Do(string[] words)
    {
        // Missing words become empty strings, so a blank line hits the empty case and steps no
        // frame.
        string command = words.Length > 0 ? words[0] : string.Empty;
        string name = words.Length > 1 ? words[1] : string.Empty;
        switch (command)
        {
            case "":
                return;
            case "click":
                var button = GameObject.Find(name)?.GetComponent<Button>();
                if (button == null)
                {
                    _output.WriteLine("No button " + name);
                    return;
                }
                button.onClick.Invoke();
                break;
            case "hover":
            case "unhover":
                var target = GameObject.Find(name);
                if (target == null)
                {
                    _output.WriteLine("No object " + name);
                    return;
                }
                foreach (var script in target.GetComponents<MonoBehaviour>())
                {
                    if (command == "hover" && script is IPointerEnterHandler enter)
                    {
                        enter.OnPointerEnter(new PointerEventData(null));
                    }
                    else if (command == "unhover" && script is IPointerExitHandler exit)
                    {
                        exit.OnPointerExit(new PointerEventData(null));
                    }
                }
                break;
            case "walk":
                // The axis is held for the whole walk and zeroed afterwards; an unknown direction
                // throws and is reported as unreadable.
                Input.SetAxis("Horizontal", name == "left" ? -1f : name == "right" ? 1f : throw new ArgumentException());
                Frames(Seconds(words[2]));
                Input.SetAxis("Horizontal", 0f);
                var avatar = GameObject.Find("Avatar");
                if (avatar != null)
                {
                    _output.WriteLine("Avatar at x=" + avatar.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture));
                }
                return;
            case "key":
                // Key names match ignoring case, so "e" and "E" both give KeyCode.E.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
                break;
            case "wait":
                Frames(Seconds(name));
                return;
            case "look":
                _output.WriteLine("Scene " + SceneManager.GetActiveScene().name + ":");
                foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Look(root, 1);
                }
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                _output.WriteLine("Unknown command: " + command + " (click, hover, unhover, walk, key, wait, look, quit)");
                return;
        }
        // Only click, hover, unhover and key reach this line; they get one frame so the game
        // reacts before the next command, while the other commands step their own frames or none.
        Frames(Frame);
    }

    private static float Seconds(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Steps frames for the given time (one at least), reporting after each.
    /// </summary>
    private void Frames(float seconds)
    {
        // The small subtraction keeps float error from adding a frame: 1 second gives 60 frames,
        // not 61, and 0.5 gives 30; at least one frame runs, so "wait 0" steps once.
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / Frame - 1e-4));
        for (int i = 0; i < frames && !_quit; i++)
        {
            Engine.Step(Frame);
            Report();
        }
    }

    /// <summary>
    /// Writes each text or health bar of the active scene that showed, changed or hid since the last frame.
    /// </summary>
    private void Report()
    {
        // Sliders always count; texts count only when enabled and non-empty.
        // GetComponentsInChildren skips inactive objects, so deactivating a text's object also
        // reports it as hidden.
        var now = new Dictionary<Component, string>();
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (var text in root.GetComponentsInChildren<TMP_Text>())
            {
                if (text.enabled && text.text.Length > 0)
                {
                    now[text] = text.text;
                }
            }
            foreach (var slider in root.GetComponentsInChildren<Slider>())
            {
                now[slider] = Bar(slider);
            }
        }
        foreach (var pair in now)
        {
            if (!_shown.TryGetValue(pair.Key, out var before) || before != pair.Value)
            {
                _output.WriteLine(pair.Key.name + ": " + pair.Value);
            }
        }
        foreach (var pair in _shown)
        {
            // A component destroyed since the last frame compares equal to null under Unity's ==,
            // so it is dropped without a hidden line.
            if (pair.Key != null && !now.ContainsKey(pair.Key))
            {
                _output.WriteLine(pair.Key.name + " hidden");
            }
        }
        _shown = now;
    }

    private static string Bar(Slider slider)
    {
        return slider.value.ToString(CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString(CultureInfo.InvariantCulture);
    }

    private void Look(GameObject go, int depth)
    {
        // An inactive object hides its whole subtree from the listing.
        if (!go.activeInHierarchy)
        {
            return;
        }
        // Two spaces per level, roots at depth 1; the line then gains the text, the slider as
        // value/max, a [button] mark and the x of any 2D collider.
        var line = new string(' ', depth * 2) + go.name;
        var text = go.GetComponent<TMP_Text>();
        if (text != null && text.enabled)
        {
            line += ": " + text.text;
        }
        var slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            line += ": " + Bar(slider);
        }
        if (go.GetComponent<Button>() != null)
        {
            line += " [button]";
        }
        if (go.GetComponent<Collider2D>() != null)
        {
            line += " (x=" + go.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ")";
        }
        _output.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Look(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // The type is lowercased, so Debug.Log output reads "[log] message" and a warning
        // "[warning] message".
        _output.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + condition);
    }

    private void OnQuit()
    {
        _quit = true;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        _output.WriteLine("[scene] " + scene.name);
    }
}

/*
 * Drives the engine from text commands for a console player. Start resets the engine, loads a
 * scene and runs two frames. After that, each Run call splits one line into a command, an object
 * name and an argument, acts on the matching visible object through Engine, and advances at least
 * one frame. Objects are found by walking the active hierarchy depth first and matching a name or
 * path suffix, and Look prints one line per recognised component in that same order. Notices
 * collected by the engine are appended to each command's output and then cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Player
{
    /// <summary>
    /// The engine's part in a console: starts a scene, then runs one typed command at a time, with at
    /// least one frame after each, and prints what is on screen when asked.
    /// </summary>
    public static class Host
    {
        public static void Start(string scene, string persistentDataPath, string dataPath = null)
        {
            string version = typeof(Host).Assembly.GetName().Version.ToString();
            // Reset must come before LoadScene. A null dataPath falls back to the program's base
            // directory, and the assembly version is passed along as a string.
            Engine.Reset(dataPath ?? AppContext.BaseDirectory, persistentDataPath, version, Scenes.SceneBuilder.Build);
            SceneManager.LoadScene(scene);
            // The first frame wakes the scene; its Start runs in the second.
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public static string Run(string line)
        {
            // The line splits into at most three pieces: the command, the name, and the rest of
            // the line kept whole. So "type Name hello world" gives the argument "hello world",
            // and runs of spaces between the first words are dropped.
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string output;
            try
            {
                // A blank line only advances one frame; missing words come through as null.
                output = words.Length == 0 ? Frames(1) : Execute(words[0], words.ElementAtOrDefault(1), words.ElementAtOrDefault(2));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
            {
                output = e.Message + "\n";
            }
            // Notices are added even after an error, then cleared so each is printed once.
            foreach (var notice in Engine.Notices) output += notice + "\n";
            Engine.Notices.Clear();
            return output;
        }

        static string Execute(string command, string name, string argument)
        {
            switch (command)
            {
                case "look":
                    // A frame runs first so the listing reflects the previous command's effects.
                    Engine.Frame();
                    return Look();
                case "click":
                    // MoveMouse and a frame come before the lookup and the enabled check, so both
                    // see the state after that frame.
                    Engine.MoveMouse();
                    Engine.Frame();
                    var button = Find<Button>(name);
                    // A disabled button is reported and its onClick is not invoked; no further
                    // frame runs in that case.
                    if (!button.interactable || !button.enabled) return name + " is disabled\n";
                    Engine.Call(button.onClick.Invoke);
                    return Frames(1);
                case "hover":
                    // Every pointer-enter handler on the object itself is called, each with a
                    // fresh event; handlers on its children are not reached.
                    foreach (var handler in FindObject(name).GetComponents<IPointerEnterHandler>())
                        Engine.Call(() => handler.OnPointerEnter(new PointerEventData()));
                    return Frames(1);
                case "leave":
                    foreach (var handler in FindObject(name).GetComponents<IPointerExitHandler>())
                        Engine.Call(() => handler.OnPointerExit(new PointerEventData()));
                    return Frames(1);
                case "key":
                    Engine.PressKey(name);
                    return Frames(1);
                case "type":
                    // The text is set directly, without a frame first; a missing argument clears
                    // the field.
                    Find<InputField>(name).text = argument ?? "";
                    return Frames(1);
                case "toggle":
                    var toggle = Find<Toggle>(name);
                    Engine.Call(() => toggle.isOn = !toggle.isOn);
                    return Frames(1);
                case "slide":
                    var slider = Find<Slider>(name);
                    // The value is parsed with the invariant culture, so 0.5 works and 0,5 throws
                    // a FormatException, which Run prints.
                    float value = float.Parse(argument ?? "", CultureInfo.InvariantCulture);
                    Engine.Call(() => slider.value = value);
                    return Frames(1);
                case "pick":
                    var dropdown = Find<Dropdown>(name);
                    int index = int.Parse(argument ?? "", CultureInfo.InvariantCulture);
                    Engine.Call(() => dropdown.value = index);
                    return Frames(1);
                case "wait":
                    double seconds = double.Parse(name ?? "", CultureInfo.InvariantCulture);
                    // Seconds become frames by dividing by Engine.Step and rounding to even. With
                    // a step of 0.1, wait 0.25 gives 2.5, which rounds to 2. Zero or negative
                    // results still run one frame in Frames.
                    return Frames((int)Math.Round(seconds / Engine.Step));
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    // Reached for any unknown command word; the message lists the accepted forms.
                    throw new ArgumentException("commands: look, click NAME, hover NAME, leave NAME, key KEY, type NAME TEXT, "
                        + "toggle NAME, slide NAME VALUE, pick NAME INDEX, wait SECONDS, quit");
            }
        }

        static string Frames(int count)
        {
            // Runs at least one frame even for a count of zero or less, and stops as soon as a
            // quit is requested. If one already was requested, no frame runs.
            for (int i = 0; i < Math.Max(1, count) && !Engine.QuitRequested; i++) Engine.Frame();
            return "";
        }

        /// <summary>Every visible object, depth first from the roots.</summary>
        static IEnumerable<GameObject> Visible() => Engine.Roots().SelectMany(Walk);

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            // An inactive object ends the walk of its whole subtree, so nothing under it is listed
            // or matched.
            if (!go.activeInHierarchy) yield break;
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (var child in Walk(go.transform.GetChild(i).gameObject)) yield return child;
        }

        /// <summary>
        /// NAME is an object name or a path suffix such as Parent/Child; NAME#2 takes the second match.
        /// </summary>
        static IEnumerable<GameObject> Matches(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("which object?");
            string path = name;
            int nth = 1, hash = name.LastIndexOf('#');
            // The # suffix counts only when # is not the first character and the rest parses as an
            // integer. "Btn#2" looks for Btn and skips one match, while "Btn#x" keeps the whole
            // name. A count of zero or less skips nothing.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) path = name.Substring(0, hash);
            else nth = 1;
            // The added slashes make the suffix match whole segments: "Child" matches
            // Root/Parent/Child but not Root/MyChild.
            return Visible().Where(go => go.name == path || ("/" + Engine.PathOf(go)).EndsWith("/" + path)).Skip(nth - 1);
        }

        static GameObject FindObject(string name) =>
            Matches(name).FirstOrDefault() ?? throw new ArgumentException("nothing visible named " + name);

        /// <summary>
        /// The #n count applies to all visible matches before the component filter. So Name#2 for a
        /// Button returns the first Button found from the second match on.
        /// </summary>
        static T Find<T>(string name) where T : Component =>
            Matches(name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException($"no visible {typeof(T).Name.ToLowerInvariant()} named {name}");

        /// <summary>The visible screen: texts, buttons, toggles, sliders, inputs, dropdowns, sprites, clips.</summary>
        public static string Look()
        {
            var screen = new StringBuilder();
            foreach (var go in Visible())
                foreach (var component in go.GetComponents<Component>())
                {
                    // Each component gives at most one line, in component order. Empty or disabled
                    // texts, hidden or spriteless images, and video players with an empty URL give
                    // none.
                    string line = component switch
                    {
                        Button b => "button " + go.name + (b.interactable && b.enabled ? "" : " [disabled]"),
                        Text t when t.enabled && t.text != "" => "text " + t.text,
                        TMP_Text t when t.enabled && t.text != "" => "text " + t.text,
                        Toggle t => $"toggle {go.name} {(t.isOn ? "on" : "off")}",
                        Slider s => $"slider {go.name} {s.value.ToString("0.00", CultureInfo.InvariantCulture)}",
                        InputField i => $"input {go.name} \"{i.text}\"",
                        Dropdown d => $"dropdown {go.name} {d.value}" + (d.value >= 0 && d.value < d.options.Count ? " " + d.options[d.value].text : ""),
                        Image i when i.enabled && i.color.a > 0 && i.sprite != null && i.sprite.name != "" => "image " + i.sprite.name,
                        VideoPlayer v when v.url != "" => string.Format(CultureInfo.InvariantCulture, "video {0} {1:0.0}/{2:0.0} {3}",
                            Path.GetFileName(v.url), v.time, v.length, v.isPlaying ? "playing" : "stopped"),
                        _ => null,
                    };
                    // Trailing whitespace is trimmed before newlines become " / ", so a final
                    // newline adds no separator.
                    if (line != null) screen.AppendLine(line.TrimEnd().Replace("\n", " / "));
                }
            return screen.ToString();
        }
    }
}

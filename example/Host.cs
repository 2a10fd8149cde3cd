// The example's host: does the engine's part for the game. It starts the scenes, turns typed
// commands into frames, keys, pointer moves and UI presses, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static bool quit;
    static bool registered;
    static readonly StringBuilder screen = new StringBuilder();
    static readonly Dictionary<Object, string> shown = new Dictionary<Object, string>();

    /// <summary>Registers the scenes once, loads the menu and shows it.</summary>
    public static string Start()
    {
        if (!registered)
        {
            registered = true;
            Scenes.Register();
            Application.quitting += () => quit = true;
            SceneManager.sceneLoaded += scene =>
            {
                shown.Clear();
                screen.AppendLine("== " + scene.name);
            };
        }
        quit = false;
        SceneManager.LoadScene(0);
        Engine.Frame();
        return Screen();
    }

    /// <summary>Carries out one typed command and gives back what it printed.</summary>
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string rest = string.Join(" ", words.Skip(1));
        // a script's exception shows as one line, as the engine's console would, and the game goes on
        try
        {
            switch (command)
            {
                case "run" when words.Length == 2 && int.TryParse(words[1], out int frames):
                    for (int i = 0; i < frames && !quit; i++) Engine.Frame();
                    break;
                case "hold" when Enum.TryParse(rest, true, out KeyCode key) && key != KeyCode.None:
                    Input.Press(key);
                    break;
                case "release" when Enum.TryParse(rest, true, out KeyCode key) && key != KeyCode.None:
                    Input.Release(key);
                    break;
                case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float z):
                    Input.mousePosition = new Vector3(x, z, 0);
                    break;
                case "click":
                    var button = Shown<Button>(rest);
                    if (button == null) return "no button " + rest + " is shown\n";
                    button.onClick.Invoke();
                    Engine.Frame();
                    break;
                case "slide" when words.Length >= 3 && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                    string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                    var slider = Shown<Slider>(name);
                    if (slider == null) return "no slider " + name + " is shown\n";
                    slider.value = value;
                    Engine.Frame();
                    break;
                case "look":
                    foreach (var collider in Object.FindObjectsOfType<Collider>())
                        screen.AppendLine(collider.gameObject.name + " " + collider.transform.position);
                    break;
                default:
                    return "unknown command: " + line.Trim() + " (run N, hold KEY, release KEY, mouse X Z, click NAME, slide NAME V, look)\n";
            }
        }
        catch (Exception e)
        {
            screen.AppendLine(e.GetType().Name + ": " + e.Message);
        }
        return Screen();
    }

    /// <summary>The shown component on the object named name, or Parent/Name where names repeat.</summary>
    static T Shown<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name || Path(c) == name);

    static string Path(Component c) =>
        c.transform.parent == null ? c.gameObject.name : c.transform.parent.gameObject.name + "/" + c.gameObject.name;

    /// <summary>The texts and sliders that are shown and changed since they were last printed.</summary>
    static string Screen()
    {
        var texts = Object.FindObjectsOfType<Text>();
        var sliders = Object.FindObjectsOfType<Slider>();
        // what is hidden is forgotten, so it prints again when it shows
        foreach (var hidden in shown.Keys.Except(texts).Except(sliders).ToList()) shown.Remove(hidden);
        foreach (var text in texts) Show(text, text.text);
        foreach (var slider in sliders) Show(slider, slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        string printed = screen.ToString();
        screen.Clear();
        return printed;
    }

    static void Show(Component element, string value)
    {
        if (shown.TryGetValue(element, out string old) && old == value) return;
        shown[element] = value;
        screen.AppendLine(Path(element) + ": " + value);
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The host: loads MainMenu, reads one command a line from standard input, runs frames and prints
/// what the screen shows after each command.
/// </summary>
public static class Host
{
    static readonly string[] KeyNames = { "W", "A", "S", "D", "LeftShift", "Escape", "Fire1" };

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Command(line.Trim());
            Console.WriteLine(Screen());
        }
    }

    // Loads MainMenu, then runs its first frame.
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Frames(2);
    }

    static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click")
        {
            string label = line.Substring(5).Trim();
            if (!Click(label))
            {
                Console.WriteLine("no button " + label);
            }
        }
        else if (words[0] == "mouse" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }
        else if (int.TryParse(words[0], out int count) && words.Skip(1).All(KeyNames.Contains))
        {
            Frames(count, words.Skip(1).Select(w => Enum.Parse<KeyCode>(w == "Fire1" ? "Mouse0" : w)).ToArray());
        }
        else
        {
            Console.WriteLine("unknown command " + line);
        }
    }

    // Runs frames with the keys held, each pressed in the first of them.
    public static void Frames(int count, params KeyCode[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
        Input.Hold();
    }

    // Clicks the active button whose own or child text reads label, then runs one frame; when that
    // frame loads another scene, the new scene's first frame runs too, as the engine shows it.
    public static bool Click(string label)
    {
        foreach (Component text in UnityEngine.Object.FindObjectsOfType<Component>().Where(c => Label(c) == label))
        {
            for (Transform at = text.transform; at != null; at = at.parent)
            {
                Button button = at.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.Invoke();
                    Frames(1);
                    if (button == null)
                    {
                        Frames(1);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public static string Screen()
    {
        List<string> texts = new List<string>(), world = new List<string>();
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            if (Label(c) != null)
            {
                texts.Add(Label(c));
            }
            else if (c is Collider2D)
            {
                world.Add(string.Format(CultureInfo.InvariantCulture, "{0} ({1:F1}, {2:F1})", c.gameObject.name, c.transform.position.x, c.transform.position.y));
            }
        }
        string screen = "texts: " + string.Join(" | ", texts) + "\nworld: " + string.Join(" | ", world);
        if (AudioSource.heard.Count > 0)
        {
            screen += "\nsounds: " + string.Join(", ", AudioSource.heard);
        }
        AudioSource.heard.Clear();
        return screen;
    }

    static string Label(Component c)
    {
        return c is TMP_Text tmp ? tmp.text : c is Text text ? text.text : null;
    }
}

// The start: loads scene 0 and plays the game from commands typed one a line, as Unity's player would
// run frames and feed them input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set only by the Application.quitting handler. Main checks it before each read, so a command
    /// whose frames quit the game ends the loop without waiting for another line.
    /// </summary>
    static bool quit;

    static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        // This only records the index. The RunFrame below builds the menu at the end of its frame,
        // so the menu's scripts first get Start on the frame of the first command.
        SceneManager.LoadScene(0);
        Engine.RunFrame();
    }

    public static void Command(string line)
    {
        // Runs of spaces count as one, and a blank line gives no words, which the empty case
        // ignores.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "wait":
                    Frames(Number(words[1]));
                    break;
                case "hold":
                    // Each letter becomes its own key: "hold wd 0.5" holds "w" and "d" for 25
                    // frames, then releases every held key.
                    Input.keys.UnionWith(Array.ConvertAll(words[1].ToLowerInvariant().ToCharArray(), key => key.ToString()));
                    Frames(Number(words[2]));
                    Input.keys.Clear();
                    break;
                case "press":
                    // The key stays down for one frame only, since RunFrame clears keysDown at its
                    // end.
                    Input.keysDown.Add(words[1].ToLowerInvariant());
                    Frames(0);
                    break;
                case "mouse":
                    // These are screen pixels, as Camera.ScreenToWorldPoint reads them: "mouse
                    // 1000 500" is the point under the camera's centre.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Frames(0);
                    break;
                case "click":
                    Input.mouseDown = true;
                    Frames(0);
                    break;
                case "button":
                    // The words after the first are joined back with single spaces, so a name
                    // containing spaces still matches.
                    Click(string.Join(" ", words, 1, words.Length - 1));
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // A missing argument or a word that is not a number lands here, and the next line is
            // read. Exceptions of other types are not caught here.
            Console.WriteLine("Cannot read: " + line);
        }
    }

    static float Number(string word)
    {
        // Invariant culture makes "0.5" read as one half whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // At least one frame, 0.02 s each.
    static void Frames(float seconds)
    {
        // "wait 1" gives 1 / 0.02 = 50 frames, and "wait 0.01" rounds 0.5 to 0, which is raised to
        // 1. The count ignores Time.timeScale, so game time moves by frames times deltaTime, which
        // shrinks as timeScale drops.
        int frames = Math.Max(1, (int)Math.Round(seconds / 0.02f));
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
    }

    static void Click(string name)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            // Names must match exactly, case included. Only the first match is clicked, and then
            // one frame runs.
            if (button.name == name)
            {
                button.onClick();
                Frames(0);
                return;
            }
        }
        Console.WriteLine("No button " + name + " on screen");
    }

    static void Look()
    {
        // Each sprite gives one line, for example "Player (-3.00, -3.00) order 0", with " flipped"
        // appended when flipX is set.
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 position = sprite.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}) order {3}{4}",
                sprite.name, position.x, position.y, sprite.sortingOrder, sprite.flipX ? " flipped" : ""));
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.00}", slider.name, slider.value));
        }
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Empty labels are left out, so blank price or win texts add no lines.
            if (text.text != "")
            {
                Console.WriteLine(text.name + ": " + text.text);
            }
        }
    }
}

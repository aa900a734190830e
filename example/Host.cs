// Stands in for the player's input: starts the engine stand-in at scene 0, then takes typed
// commands, one a line, and runs frames after each until nothing is pending.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        // Scenes are registered first because Engine.Start loads scene 0 at once and looks its
        // builder up among the registered scenes.
        Start();
        string line;
        // The loop ends at end of input, when ReadLine gives null, or when Do returns false for
        // quit.
        while ((line = System.Console.ReadLine()) != null && Do(line))
        {
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Start();
    }

    /// <summary>
    /// Carries out one command; false on quit.
    /// </summary>
    public static bool Do(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string argument = words.ElementAtOrDefault(1);
        // Find looks only at active objects, by exact name. An unknown name leaves target null, so
        // the cases that need it fail their guards and fall to the help text.
        GameObject target = argument == null ? null : GameObject.Find(argument);
        switch (words.FirstOrDefault())
        {
            case "press" when target?.GetComponent<Button>() != null:
                Engine.Call(target.GetComponent<Button>().onClick);
                break;
            case "click" when target != null:
                // The screen point is chosen so that the camera's downward ray lands on the
                // target. With the game camera at (20, 50, 10) and size 30, a unit is 10 pixels,
                // so a target at the origin gives (200, 200, 50).
                Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                Input.mouseDown = Input.mouseHeld = true;
                Input.buttonsDown.Add("Fire1");
                Engine.Frame();
                break;
            case "key" when argument != null:
                Input.buttonsDown.Add(argument);
                Engine.Frame();
                break;
            case "drag" when words.Length == 3:
                Vector3 from = Input.mousePosition;
                Input.mouseDown = Input.mouseHeld = true;
                Engine.Frame();
                Input.mousePosition = from + new Vector3(Number(words[1]), Number(words[2]), 0);
                // Input.Clear after the first frame dropped the hold, so it is set again.
                // mouseDown stays false, so the second frame reads as a held drag: from (400,
                // 300), drag 50 -20 ends at (450, 280).
                Input.mouseHeld = true;
                Engine.Frame();
                break;
            case "scroll" when argument != null:
                Input.scroll = Number(argument);
                Engine.Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                System.Console.WriteLine("Commands: press BUTTON, click NAME, key BUTTON, drag DX DY, scroll N, show, quit");
                break;
        }
        // This runs after every command, show and the help included, so invokes, coroutines, scene
        // loads and destroys all finish before the next prompt.
        Engine.Run();
        return true;
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse alike everywhere. A word that is not a number throws
    /// FormatException, which Do does not catch.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// The screen in words: each active object where it stands, and what it shows or plays.
    /// </summary>
    static void Show()
    {
        foreach (Transform shown in Object.FindObjectsOfType<Transform>())
        {
            string line = shown.name + " at " + shown.position;
            // Equals compares the four fields exactly, so only an exact identity rotation is left
            // out.
            if (!shown.rotation.Equals(Quaternion.identity))
            {
                line += " turned " + shown.rotation;
            }
            line += Describe(shown.GetComponent<Text>(), t => " text \"" + t.text + "\"")
                + Describe(shown.GetComponent<Image>(), i => " alpha " + i.color.a.ToString(CultureInfo.InvariantCulture) + " sprite " + (i.sprite?.name ?? "none"))
                + Describe(shown.GetComponent<Animator>(), a => " playing " + a.state)
                + Describe(shown.GetComponent<AudioSource>(), a => " volume " + a.volume.ToString(CultureInfo.InvariantCulture))
                + Describe(shown.GetComponent<Camera>(), c => " size " + c.orthographicSize.ToString(CultureInfo.InvariantCulture));
            System.Console.WriteLine(line);
        }
    }

    static string Describe<T>(T component, System.Func<T, string> words) => component == null ? "" : words(component);
}

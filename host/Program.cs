// The start: plays Unity's part for the game. It sets the screen, registers the scene builders, loads
// level 0 and runs the typed commands (see README.md), one a line, until `quit` or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    // The spell buttons' objects: the game switches their colliders off during a cooldown and while the
    // mana is short, and NGUI ignores a press on a switched-off collider.
    static readonly Dictionary<string, string> SpellButtons = new Dictionary<string, string>
    {
        { "SpellOneButton", "spell1" }, { "SpellTwoButton", "spell2" }, { "SpellThreeButton", "spell3" },
    };

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        PlayerPrefs.UseFile(args.Length > 0 ? args[0] : "playerprefs.json");
        Start();
        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                string shown = Execute(line);
                if (shown != null)
                {
                    Console.Write(shown);
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + line.Trim() + " (" + e.Message + ")");
            }
        }
    }

    /// <summary>Sets the screen, registers the scenes and loads level 0.</summary>
    public static void Start()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        Player.RegisterScene("MainMenu", MainMenuScene.Build);
        Player.RegisterScene("Game", GameScene.Build);
        Player.RegisterScene("Components", ComponentsScene.Build);
        Player.LoadLevel(0);
        Player.Frame();
    }

    /// <summary>Runs one command; returns the text `show` prints, else null.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "set":
                SetValue(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "tap":
                Touch(Number(words[1]), Number(words[2]), 0f);
                break;
            case "hold":
                Touch(Number(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "key":
                Player.PressKey((KeyCode) Enum.Parse(typeof(KeyCode), words[1], true));
                Player.Frame();
                break;
            case "wait":
                Player.Run(Number(words[1]));
                break;
            case "pause":
                Player.Pause(true);
                break;
            case "resume":
                Player.Pause(false);
                Player.Frame();
                break;
            case "load":
                Player.LoadLevel(words[1]);
                Player.Frame();
                break;
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                break;
            default:
                throw new ArgumentException("unknown command");
        }
        return null;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>A UI button press: the public method of that name on a game script in the scene; a
    /// switched-off spell button refuses it.</summary>
    static void Click(string method, string objectName)
    {
        string button;
        if (SpellButtons.TryGetValue(method, out button) && !Find(button).collider.enabled)
        {
            Console.WriteLine("click " + method + ": " + button + " is switched off, the press does nothing");
            return;
        }
        foreach (MonoBehaviour script in Scripts())
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (info == null)
            {
                continue;
            }
            object[] arguments = info.GetParameters().Length == 0 ? new object[0] : new object[] { Find(objectName) };
            try
            {
                info.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception in a button's handler is logged and play goes on.
                Debug.LogError(e.InnerException);
            }
            Player.Frame();
            return;
        }
        throw new ArgumentException("no script has a public " + method);
    }

    /// <summary>Types into the UIInput, or picks in the UIPopupList, on that object.</summary>
    static void SetValue(string objectName, string text)
    {
        GameObject target = Find(objectName);
        UIInput input = target.GetComponent<UIInput>();
        if (input != null)
        {
            input.value = text;
        }
        else
        {
            target.GetComponent<UIPopupList>().value = text;
        }
        Player.Frame();
    }

    /// <summary>A touch at screen pixel (x, y): down, held for the given seconds, then released.</summary>
    static void Touch(float x, float y, float seconds)
    {
        Vector2 position = new Vector2(x, y);
        Player.SetTouch(position, TouchPhase.Began);
        Player.Frame();
        if (seconds > 0f)
        {
            Player.SetTouch(position, TouchPhase.Stationary);
            Player.Run(seconds);
        }
        Player.SetTouch(position, TouchPhase.Ended);
        Player.Frame();
        Player.ClearTouch();
        Player.Frame();
    }

    /// <summary>The game's own scripts on live objects, those on active objects first.</summary>
    static IEnumerable<MonoBehaviour> Scripts()
    {
        Assembly game = typeof(GameManager).Assembly;
        return Player.Objects.OrderBy(go => go.activeInHierarchy ? 0 : 1)
            .SelectMany(go => go.GetComponents<MonoBehaviour>())
            .Where(script => script.GetType().Assembly == game);
    }

    static GameObject Find(string name)
    {
        GameObject found = Player.Objects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return found;
    }

    /// <summary>The screen as text: scene, active panels and menus, active labels, animated sprites in view.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
        List<GameObject> active = Player.Objects.Where(go => go.activeInHierarchy).ToList();
        foreach (GameObject go in active.Where(go => (go.name.EndsWith("Panel") || go.name.EndsWith("Menu")) && Visible(go)))
        {
            text.Append("[" + go.name + "]\n");
        }
        foreach (GameObject go in active)
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled)
            {
                text.Append(go.name + ": " + label.text + "\n");
            }
        }
        Camera camera = Camera.main;
        foreach (GameObject go in active)
        {
            tk2dAnimatedSprite sprite = go.GetComponent<tk2dAnimatedSprite>();
            if (sprite == null || camera == null)
            {
                continue;
            }
            Vector3 screen = camera.WorldToScreenPoint(go.transform.position);
            if (screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height)
            {
                continue;
            }
            text.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} at {2:0} {3:0}{4}\n", go.name,
                sprite.CurrentClip != null ? sprite.CurrentClip.name : "-", screen.x, screen.y, Health(go)));
        }
        return text.ToString();
    }

    /// <summary>A panel faded out to alpha 0 stays active but is not seen.</summary>
    static bool Visible(GameObject go)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        return panel == null || panel.alpha > 0f;
    }

    static string Health(GameObject go)
    {
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            FieldInfo field = script.GetType().GetField("currentHealth");
            if (field != null)
            {
                return " health " + field.GetValue(script);
            }
        }
        return "";
    }
}

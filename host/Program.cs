// The start: does Unity's part for the game's scripts. It builds the scenes and prefabs in code,
// runs the frame loop and reads the player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // Both the thread default and the current culture are set to invariant, so parsing and
        // formatting use a dot as the decimal separator on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Scenes and prefabs are registered before Engine.Start so that the first scene and every
        // later load can find their builders.
        Scenes.Register();
        Prefabs.Register();
        Engine.Start("SplashScreen9Game");
        Run(3);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A missing argument, an unparsable number or an unknown key name prints bad command,
            // and the loop goes on.
            try { Execute(line.Trim()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("bad command: " + line); }
        }
        Engine.Quit();
    }

    static void Run(float seconds)
    {
        // Frames run at a fixed 60 per second: wait 0.5 gives 30 frames, zero or less gives none,
        // and a quit request stops the count early.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        string[] p = line.Split(' ');
        // rest is the line after the command word: for click Play Now it is Play Now.
        string rest = line.Substring(p[0].Length).Trim();
        switch (p[0])
        {
            case "wait": Run(F(p[1])); break;
            case "screen": Screen(); break;
            case "click": Click(rest); break;
            case "type":
                // The field is the first object of that name with a Text or a Text child; type
                // Name hello world sets it to hello world.
                Text field = Engine.Objects.Where(g => g.name == p[1]).Select(g => g.GetComponent<Text>() ?? g.transform.GetComponentInChildren<Text>()).FirstOrDefault(t => t != null);
                if (field == null) Console.WriteLine("no text field " + p[1]);
                else field.text = rest.Substring(p[1].Length).Trim();
                break;
            case "touch":
            case "move":
                // touch and move only set the held position and run one frame; release clears it.
                Input.s_Touch = new Vector2(F(p[1]), F(p[2]));
                Engine.Frame();
                break;
            case "release": Input.s_Touch = null; Engine.Frame(); break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), p[1], true);
                Input.s_Keys.Add(key);
                Engine.Frame();
                Input.s_Keys.Remove(key);
                break;
            case "objects": Objects(); break;
            case "quit": Engine.Quit(); break;
            default: Console.WriteLine("unknown command: " + p[0]); break;
        }
    }

    // What the current frame shows: IMGUI texts, active uGUI texts and buttons, TextMesh texts.
    static void Screen()
    {
        Console.WriteLine("--- " + Application.loadedLevelName + " ---");
        foreach (string s in GUI.StandInShown) Console.WriteLine(s);
        foreach (GameObject go in Engine.Objects.ToArray())
        {
            Text text = go.GetComponent<Text>();
            // A Text under a Button is left out here, because the button itself prints as its
            // label in brackets.
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && go.transform.parent?.GetComponent<Button>() == null)
                Console.WriteLine(text.text);
            if (go.GetComponent<Button>() != null && Clickable(go.GetComponent<Button>()))
                Console.WriteLine("[" + ButtonText(go.GetComponent<Button>()) + "]");
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text)) Console.WriteLine(mesh.text);
        }
    }

    static string ButtonText(Button b)
    {
        // A picture button is named by its picture.
        Text t = b.transform.GetComponentInChildren<Text>();
        Image image = b.GetComponent<Image>();
        // Otherwise the label falls back to the Image's sprite name, then to the object's name.
        return t != null && !string.IsNullOrEmpty(t.text) ? t.text : image != null && image.sprite ? image.sprite.name : b.gameObject.name;
    }

    static bool Clickable(Button b)
    {
        if (!b.enabled || !b.gameObject.activeInHierarchy) return false;
        // The nearest GraphicRaycaster up the parent chain decides; a button under no raycaster
        // counts as clickable.
        for (Transform t = b.transform; t != null; t = t.parent)
        {
            GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
            if (r != null) return r.enabled;
        }
        return true;
    }

    static void Click(string text)
    {
        // An IMGUI label shown as [text] takes precedence over any uGUI button with the same
        // label.
        if (!GUI.StandInShown.Contains("[" + text + "]"))
        {
            Button button = Engine.Objects.Select(g => g.GetComponent<Button>())
                .FirstOrDefault(b => b != null && Clickable(b) && (ButtonText(b) == text || b.gameObject.name == text));
            if (button != null)
            {
                button.onClick.Invoke();
                Engine.Frame();
                return;
            }
        }
        // Otherwise the click waits for the next frame's IMGUI calls; if StandInClicked is still
        // false afterwards, nothing took it, and it is cleared so that later frames don't see it.
        GUI.StandInPendingClick = text;
        GUI.StandInClicked = false;
        Engine.Frame();
        if (!GUI.StandInClicked) Console.WriteLine("no button " + text);
        GUI.StandInPendingClick = null;
    }

    static void Objects()
    {
        Camera cam = Camera.main;
        foreach (GameObject go in Engine.Objects.ToArray())
        {
            Vector3 p = go.transform.position;
            string screen = cam != null ? string.Format(" screen ({0:0},{1:0})", cam.WorldToScreenPoint(p).x, cam.WorldToScreenPoint(p).y) : "";
            Console.WriteLine(string.Format("{0} [{1}] at ({2:0.##},{3:0.##}){4}", go.name,
                string.Join(",", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)), p.x, p.y, screen));
        }
    }
}

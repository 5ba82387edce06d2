// The console stands for the device: the touch screen, the keys and the display. One command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameConsole
{
    /// <summary>
    /// Printed verbatim by help, so a command added to the switch below also needs its line here to
    /// be discoverable.
    /// </summary>
    const string Help =
        "frames N            run N frames (1/60 s each)\n" +
        "wait SECONDS        run the game for that long\n" +
        "click NAME          press the active UI object NAME (or a path A/B; NAME#N the N-th of a list)\n" +
        "send NAME METHOD [ARG]  call a button's UI* METHOD on NAME's components, as the scene wires it\n" +
        "                    (an object ARG is named as click's NAME: A/B, NAME#N)\n" +
        "type NAME TEXT      enter TEXT in the input field NAME and end the edit\n" +
        "swipe X1 Y1 X2 Y2   drag a finger over the screen (720x1280); or swipe up|down|left|right\n" +
        "                    (from the on-screen joystick when one is shown, else from the centre)\n" +
        "key KEYCODE         press a key for one frame (key Escape)\n" +
        "screen              print what the screen shows\n" +
        "help                this list\n" +
        "quit                end the program";

    /// <summary>
    /// Every reply, error and screen dump goes to this writer; nothing else in the class prints.
    /// </summary>
    readonly TextWriter output;

    public GameConsole(TextWriter output) { this.output = output; }

    /// <summary>Runs one command line; false once the player quits.</summary>
    public bool Execute(string line)
    {
        // Words are split on single spaces with empties dropped, so "click   A" gives ["click",
        // "A"]; commands whose last argument may hold spaces (click, type) take it from the raw
        // line through Rest instead.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the session going.
        if (words.Length == 0) return true;
        try
        {
            // The command word is matched case-insensitively; arguments keep their case.
            switch (words[0].ToLowerInvariant())
            {
                case "quit": case "exit": return false;
                case "help": output.WriteLine(Help); break;
                case "frames": EngineLoop.RunFrames(int.Parse(words[1])); break;
                case "wait": EngineLoop.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "click": Click(Rest(line, 1)); break;
                case "send": Send(words); break;
                case "type": TypeText(words[1], Rest(line, 2)); break;
                case "swipe": Swipe(words); break;
                // Enum.Parse ignores case here, so "key escape" works; an unknown key name throws
                // ArgumentException and is reported by the catch below. One frame is run after the
                // press.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); EngineLoop.Frame(); break;
                case "screen": PrintScreen(); break;
                default: output.WriteLine("unknown command: " + words[0] + " (help lists the commands)"); break;
            }
        }
        catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException || ex is ArgumentException || ex is OverflowException)
        {
            output.WriteLine("bad command: " + line.Trim() + " (help lists the commands)");
        }
        // Checked after every command, so a quit that the game requests during the frames just run
        // also ends the session.
        return !Application.quitRequested;
    }

    /// <summary>
    /// Drops the first skip words and keeps the rest with its inner spacing: Rest("type  Name
    /// hello  world", 2) gives "hello  world". Too few words give "".
    /// </summary>
    static string Rest(string line, int skip)
    {
        var rest = line.Trim();
        for (int i = 0; i < skip; i++)
        {
            int space = rest.IndexOf(' ');
            rest = space < 0 ? "" : rest.Substring(space + 1).TrimStart();
        }
        return rest;
    }

    /// <summary>The one active object with that name or path; says why when there is none or several.</summary>
    GameObject FindActive(string path)
    {
        // NAME#N picks the N-th of several active objects of that name (list rows).
        int nth = 0, hash = path.LastIndexOf('#');
        // hash > 0 keeps a leading '#' as part of the name, and a suffix that is not a number
        // stays in the name. "Row#0" parses as 0 and so behaves like plain "Row".
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        var parts = path.Split('/');
        // Matches compares the path against the end of each object's ancestry, so "B" finds every
        // B and "A/B" only the Bs whose parent is A.
        var named = EngineLoop.SceneObjects.Where(g => Matches(g.transform, parts)).ToList();
        var active = named.Where(g => g.activeInHierarchy).ToList();
        // N counts only active matches, from 1, in SceneObjects order; "Row#3" with two active
        // rows prints "Row has only 2 active" and gives null.
        if (nth > 0) return nth <= active.Count ? active[nth - 1] : Report(path + " has only " + active.Count + " active");
        if (active.Count == 1) return active[0];
        // Ambiguity lists full root paths (PathOf) so the user can retype a longer, unique path.
        if (active.Count > 1) output.WriteLine(path + " is ambiguous (use " + path + "#N): " + string.Join(", ", active.Select(PathOf)));
        else if (named.Count > 0) output.WriteLine(path + " is not active");
        else output.WriteLine("nothing named " + path);
        return null;
    }

    GameObject Report(string message)
    {
        output.WriteLine(message);
        return null;
    }

    /// <summary>
    /// Walks the parts backwards while climbing parents; running out of parents first fails, while
    /// extra ancestors above the first part are allowed.
    /// </summary>
    static bool Matches(Transform t, string[] parts)
    {
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != parts[i]) return false;
        return true;
    }

    static string PathOf(GameObject g)
    {
        var t = g.transform;
        var path = t.name;
        while ((t = t.parent) != null) path = t.name + "/" + path;
        return path;
    }

    void Click(string path)
    {
        var target = FindActive(path);
        if (target == null) return;
        // The pointer sits at the screen centre, not over the target; handlers that read the
        // position see the centre.
        var data = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f), pointerPress = target };
        // Like a tap that bubbles up, the first object from the target upwards that has any
        // pointer handler or Button gets down, up and click in that order, then one frame runs;
        // objects above it get nothing.
        for (var t = target.transform; t != null; t = t.parent)
        {
            var handlers = t.GetComponents<Component>().Where(c => c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler || c is Button).ToList();
            if (handlers.Count == 0) continue;
            foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in handlers.OfType<IPointerClickHandler>()) h.OnPointerClick(data);
            foreach (var b in handlers.OfType<Button>()) if (b.interactable) b.onClick.Invoke();
            EngineLoop.Frame();
            return;
        }
        // Reached when neither the target nor any ancestor has a pointer handler or Button.
        output.WriteLine(path + " does not answer a click");
    }

    void Send(string[] words)
    {
        // Only what a scene-wired button calls: the UI* methods.
        if (!words[2].StartsWith("UI")) { output.WriteLine("send passes on only a button's UI* method, not " + words[2]); return; }
        var target = FindActive(words[1]);
        if (target == null) return;
        // The argument stays a string unless the method's one parameter is a UnityEngine.Object;
        // with no argument, null is sent.
        object arg = words.Length > 3 ? words[3] : null;
        // An object argument names a scene object as click's NAME does, as an inspector reference would.
        var type = target.GetComponents<MonoBehaviour>().Select(m => EngineLoop.FindMessage(m.GetType(), words[2]))
            .Where(mi => mi != null && mi.GetParameters().Length == 1).Select(mi => mi.GetParameters()[0].ParameterType).FirstOrDefault();
        if (arg != null && type != null && typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            var named = FindActive(words[3]);
            if (named == null) return;
            // A GameObject parameter gets the named object itself; any other Object type gets that
            // component from it.
            arg = type == typeof(GameObject) ? (object)named : named.GetComponent(type);
            if (arg == null) { output.WriteLine(words[3] + " has no " + type.Name); return; }
        }
        target.SendMessage(words[2], arg);
        EngineLoop.Frame();
    }

    void TypeText(string path, string text)
    {
        var target = FindActive(path);
        if (target == null) return;
        var field = target.GetComponent<InputField>();
        if (field == null) { output.WriteLine(path + " is not an input field"); return; }
        // Sets the text, then fires onEndEdit with it, as finishing an edit would, and runs one
        // frame.
        field.text = text;
        field.onEndEdit.Invoke(text);
        EngineLoop.Frame();
    }

    void Swipe(string[] words)
    {
        Vector2 from, to;
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        if (words.Length == 2)
        {
            var dir = words[1].ToLowerInvariant() == "up" ? Vector2.up : words[1] == "down" ? Vector2.down
                : words[1] == "left" ? Vector2.left : words[1] == "right" ? Vector2.right : throw new FormatException();
            // The finger starts on the on-screen joystick when one is shown.
            var stick = EngineLoop.SceneObjects.FirstOrDefault(g => g.name == "JoystickAnalog" && g.activeInHierarchy);
            // The joystick is found by the name JoystickAnalog, which Scene gives it; the swipe
            // starts at its pixel position.
            from = stick != null ? RectTransformUtility.PixelPosition((RectTransform)stick.transform) : center;
            // Swipes are 200 pixels long; from the centre of 720x1280, "up" goes from (360, 640)
            // to (360, 840).
            to = from + dir * 200;
        }
        else
        {
            // Three or four words make f throw IndexOutOfRange, which Execute reports; words after
            // the fourth coordinate are ignored.
            Func<int, float> f = i => float.Parse(words[i], CultureInfo.InvariantCulture);
            from = new Vector2(f(1), f(2)); to = new Vector2(f(3), f(4));
        }
        // The finger is held at six points, 0, 0.2 ... 1 of the way, one frame each, then lifted
        // at the end point in a seventh frame.
        const int steps = 5;
        for (int i = 0; i <= steps; i++)
        {
            Input.SetFinger(true, Vector2.Lerp(from, to, i / (float)steps));
            EngineLoop.Frame();
        }
        Input.SetFinger(false, to);
        EngineLoop.Frame();
    }

    void PrintScreen()
    {
        // Only active roots are walked; ToList takes a snapshot before any output is written.
        foreach (var root in EngineLoop.SceneObjects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
            foreach (var line in Describe(root, 0)) output.WriteLine(line);
    }

    static System.Collections.Generic.List<string> Describe(GameObject g, int depth)
    {
        var lines = new System.Collections.Generic.List<string>();
        var shown = new System.Collections.Generic.List<string>();
        // Newlines are escaped so each object stays on one printed line; disabled or empty texts
        // are skipped.
        foreach (var text in g.GetComponents<Text>()) if (text.enabled && !string.IsNullOrEmpty(text.text)) shown.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
        // Input fields are listed even when empty, as "[input: ]".
        foreach (var field in g.GetComponents<InputField>()) shown.Add("[input: " + field.text + "]");
        foreach (var image in g.GetComponents<Image>())
        {
            // overrideSprite wins over sprite, as it does on screen.
            var sprite = image.overrideSprite ?? image.sprite;
            if (image.enabled && sprite != null) shown.Add("[image: " + sprite.name + "]");
        }
        foreach (Transform child in g.transform)
            if (child.gameObject.activeSelf) lines.AddRange(Describe(child.gameObject, depth + 1));
        // An object is printed only if it shows something or has a printed descendant; each level
        // indents two spaces.
        if (shown.Count > 0 || lines.Count > 0) lines.Insert(0, new string(' ', depth * 2) + g.name + (shown.Count > 0 ? ": " + string.Join(" ", shown) : ""));
        return lines;
    }
}

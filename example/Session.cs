/*
 * Turns each input line into one action on Player: sending a message, invoking a button, pressing
 * a key, simulating touches, advancing time or printing the hierarchy. The constructor registers
 * the builders, loads scene 0 and runs one frame before any command is read. Input reaches the
 * scripts through Player's static touches, keysHeld and keysDown, which the helpers set for the
 * frames they run and clear afterwards. Dump finds its start with Lookup, which, unlike
 * GameObject.Find, also reaches inactive objects, and then walks the tree depth-first.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's commands, one a line: the Android app's messages, the visitor's taps, keys and
/// gestures, waiting, and a dump of the scene in place of the screen. Frames run between them.
/// </summary>
public class Session
{
    public Session()
    {
        SceneBuilder.Register();
        Player.LoadScene(0);
        // One frame runs before the first command, so the first command meets a scene that has
        // already had an update.
        Player.Frame();
    }

    public void Do(string line)
    {
        // Blank lines and lines starting with # are skipped without echo; every other line is
        // echoed with "> " before it runs. The command is the text before the first space; for
        // "pinch 100 300 0.5" rest is "100 300 0.5" and args is ["100", "300", "0.5"].
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Player.output("> " + line);
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "send":
                // The split keeps at most three parts, so the last part keeps its spaces: "send
                // Obj Method a b c" passes "a b c" as one argument, and a missing argument becomes
                // "".
                string[] message = rest.Split(new[] { ' ' }, 3);
                Player.SendMessage(message[0], message[1], message.Length > 2 ? message[2] : "");
                Player.Frame();
                break;
            case "click":
                Click(rest);
                Player.Frame();
                break;
            // Enum.Parse turns the name into a KeyCode, and an omitted duration of 0 still gives
            // one frame through Frames.
            case "key":
                Key((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args.Length > 1 ? Number(args[1]) : 0);
                break;
            case "drag":
                Drag(Number(args[0]), Number(args[1]));
                break;
            case "hold":
                Hold(args.Length > 0 ? Number(args[0]) : 0);
                break;
            case "pinch":
                Pinch(Number(args[0]), Number(args[1]), args.Length > 2 ? Number(args[2]) : 0);
                break;
            case "wait":
                Player.Run(Number(args[0]));
                break;
            case "dump":
                Dump(rest);
                break;
            default:
                Player.output("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// The result is rounded and never less than 1; for example, if deltaTime were 0.02, 0.5 s
    /// would give 25 frames, and 0 s gives 1.
    /// </summary>
    static int Frames(float seconds) { return Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); }

    static void Frame(params Touch[] fingers)
    {
        // The touches last for this one frame only, so a finger that is not passed again is gone
        // on the next frame.
        Player.touches = fingers;
        Player.Frame();
        Player.touches = new Touch[0];
    }

    /// <summary>
    /// A tap reaches the button only when it is active, its image takes raycasts and no canvas group
    /// above it blocks them.
    /// </summary>
    static void Click(string path)
    {
        // GameObject.Find does not return inactive objects, so a button under an inactive parent
        // gets the "no active button" message.
        GameObject go = GameObject.Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.enabled)
        {
            Player.output("click: no active button at " + path);
            return;
        }
        Image image = go.GetComponent<Image>();
        // A button with no Image counts as reachable. The loop checks the object itself and every
        // ancestor, and any CanvasGroup with blocksRaycasts off blocks the tap; for example
        // F1Button stays unreachable while FloorPanel is hidden by SceneBuilder.Hide.
        bool reached = image == null || image.raycastTarget;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts) reached = false;
        }
        // onClick is invoked directly, so no pointer event or EventSystem is involved.
        if (reached) button.onClick.Invoke();
        else Player.output("click: " + path + " takes no taps now");
    }

    static void Key(KeyCode key, float seconds)
    {
        // The key is down only on the first frame, since keysDown is cleared after each frame, and
        // held on every frame; for example 0 seconds gives a single frame with both.
        for (int i = 0; i < Frames(seconds); i++)
        {
            Player.keysHeld.Add(key);
            if (i == 0) Player.keysDown.Add(key);
            Player.Frame();
            Player.keysDown.Clear();
        }
        Player.keysHeld.Remove(key);
    }

    static Touch Finger(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        return new Touch { phase = phase, position = position, deltaPosition = delta };
    }

    /// <summary>One finger put down, moved by (dx, dy) over ten frames and lifted.</summary>
    static void Drag(float dx, float dy)
    {
        // The finger starts at (500, 500) and moves by a tenth of the distance on each Moved
        // frame. For "drag 100 0" the step is (10, 0) and it ends at (600, 500), twelve frames in
        // all.
        var at = new Vector2(500, 500);
        var step = new Vector2(dx / 10, dy / 10);
        Frame(Finger(TouchPhase.Began, at, Vector2.zero));
        for (int i = 0; i < 10; i++)
        {
            at = new Vector2(at.x + step.x, at.y + step.y);
            Frame(Finger(TouchPhase.Moved, at, step));
        }
        Frame(Finger(TouchPhase.Ended, at, Vector2.zero));
    }

    /// <summary>One finger put down, held still and lifted.</summary>
    static void Hold(float seconds)
    {
        var at = new Vector2(500, 500);
        Frame(Finger(TouchPhase.Began, at, Vector2.zero));
        // A Began frame, then Frames(seconds) Stationary frames, then an Ended frame, all at the
        // same point.
        for (int i = 0; i < Frames(seconds); i++) Frame(Finger(TouchPhase.Stationary, at, Vector2.zero));
        Frame(Finger(TouchPhase.Ended, at, Vector2.zero));
    }

    /// <summary>Two fingers on a line, their distance going from one value to another.</summary>
    static void Pinch(float from, float to, float seconds)
    {
        // The fingers sit symmetrically around x = 500. The loop starts at 1, so the last Moved
        // frame has exactly the target distance; from 100 to 300 over 2 frames gives 200, then
        // 300. deltaPosition stays zero throughout.
        int frames = Frames(seconds);
        Frame(Finger(TouchPhase.Began, new Vector2(500 - from / 2, 500), Vector2.zero),
              Finger(TouchPhase.Began, new Vector2(500 + from / 2, 500), Vector2.zero));
        for (int i = 1; i <= frames; i++)
        {
            float d = from + (to - from) * i / frames;
            Frame(Finger(TouchPhase.Moved, new Vector2(500 - d / 2, 500), Vector2.zero),
                  Finger(TouchPhase.Moved, new Vector2(500 + d / 2, 500), Vector2.zero));
        }
        Frame(Finger(TouchPhase.Ended, new Vector2(500 - to / 2, 500), Vector2.zero),
              Finger(TouchPhase.Ended, new Vector2(500 + to / 2, 500), Vector2.zero));
    }

    /// <summary>An object by its path from a scene root, inactive ones included.</summary>
    public static Transform Lookup(string path)
    {
        // The split is at the first '/' only: the first part matches a root's name, and
        // Transform.Find resolves the rest, inactive children included. Roots with the same name
        // are tried in order until one contains the path.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (var root in Player.GetRootGameObjects())
        {
            if (root.name != parts[0]) continue;
            Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (found != null) return found;
        }
        return null;
    }

    static void Dump(string path)
    {
        // An empty path dumps every root in the order GetRootGameObjects returns them.
        if (path.Length == 0)
        {
            foreach (var root in Player.GetRootGameObjects()) Dump(root.transform, 0);
            return;
        }
        Transform t = Lookup(path);
        if (t == null) Player.output("dump: nothing at " + path);
        else Dump(t, 0);
    }

    static void Dump(Transform t, int depth)
    {
        // Each level indents two more spaces. The position shown is the world position and the
        // scale is the local one.
        var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        if (!t.gameObject.activeSelf) line.Append(" (inactive)");
        line.Append(" pos=").Append(Show(t.position)).Append(" scale=").Append(Show(t.localScale));
        Text text = t.GetComponent<Text>();
        if (text != null) line.Append(" text=\"").Append(text.text).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            // The sprite is shown as name and size, for example "onClick 1x1".
            string sprite = image.sprite == null ? "none" : (image.sprite.name + " ").TrimStart() + image.sprite.rect.width + "x" + image.sprite.rect.height;
            line.Append(" image=").Append(sprite)
                .Append(" alpha=").Append(Show(image.color.a));
        }
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        if (group != null) line.Append(" group alpha=").Append(Show(group.alpha)).Append(" raycasts=").Append(group.blocksRaycasts);
        TrailRenderer trail = t.GetComponent<TrailRenderer>();
        // A trail shows only when it has points, as count, first..last.
        if (trail != null && trail.points.Count > 0)
        {
            line.Append(" trail=").Append(trail.points.Count).Append(' ').Append(Show(trail.points[0]))
                .Append("..").Append(Show(trail.points[trail.points.Count - 1]));
        }
        Player.output(line.ToString());
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1);
    }

    /// <summary>
    /// G4 keeps four significant digits, so 0.0006 prints as "0.0006" and 12345.6 as "1.235E+04".
    /// </summary>
    static string Show(float f) { return f.ToString("G4", CultureInfo.InvariantCulture); }

    static string Show(Vector3 v) { return "(" + Show(v.x) + ", " + Show(v.y) + ", " + Show(v.z) + ")"; }
}

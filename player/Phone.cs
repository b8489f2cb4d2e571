/*
 * Parses start options into Host settings, registers every scene and prefab builder, and loads
 * SplashS. After that, Run turns one text command into actions on the live object tree. It returns
 * output, an empty string, or an error line, and never lets an exception escape. Objects are found
 * by Find, either through a slash path from a root or by a bare name searched depth-first among
 * active objects. show prints every active Text with its path. Most commands finish with a
 * Host.Frame call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The phone: boots the game at SplashS and runs typed commands against the live objects.
public static class Phone
{
    /// <summary>
    /// Set only by --script and read by Program after Boot returns. Boot clears it first.
    /// </summary>
    public static string ScriptFile;

    public static void Boot(string[] args)
    {
        ScriptFile = null;
        Host.DataDir = "./phone-data";
        // Options come as flag and value pairs. A trailing flag without a value is skipped by the
        // i + 1 bound, and an unknown flag throws out of Boot. DataDir is reset first, so
        // ./phone-data applies unless --data is given.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string v = args[i + 1];
            switch (args[i])
            {
                case "--server": Host.ServerAddr = v; break;
                case "--data": Host.DataDir = v; break;
                case "--fb": Host.FbName = v; break;
                // The invariant culture makes 0.5 parse the same under any system locale.
                case "--speed": Host.Speed = float.Parse(v, CultureInfo.InvariantCulture); break;
                case "--script": ScriptFile = v; break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }

        // Builders must be registered before the first scene is loaded. TableScenes.Register also
        // registers the table prefabs.
        MenuScenes.Register();
        TableScenes.Register();
        Host.LoadFirstScene("SplashS");
    }

    public static string Run(string line)
    {
        // The line is split into at most three words, so the third keeps the rest of the line with
        // its spaces. For example, type inputNama my name gives arg my name.
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        try
        {
            string cmd = w[0];
            if (cmd == "quit")
            {
                Application.Quit();
                return "";
            }
            if (cmd == "show")
            {
                StringBuilder sb = new StringBuilder();
                foreach (GameObject r in Host.Roots())
                    Show(r, r.name, sb);
                Host.Frame();
                return sb.ToString().TrimEnd('\n');
            }
            if (cmd == "wait" && w.Length == 2)
            {
                // Seconds times 30, rounded, gives the number of Host.Frame calls, with a minimum
                // of 1. For example, wait 0.5 gives 15 calls and wait 0 still gives 1. The loop
                // stops early once Host.QuitRequested is set.
                int n = Math.Max(1, (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30));
                for (int i = 0; i < n && !Host.QuitRequested; i++)
                    Host.Frame();
                return "";
            }
            if (cmd == "key" && w.Length == 2)
            {
                // Key names match KeyCode members without regard to case, so key escape gives
                // KeyCode.Escape. An unknown name throws, and the catch reports it.
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Host.Frame();
                return "";
            }
            // The five object commands need at least a target name. Anything else, including wait
            // or key with the wrong word count, gets this error.
            if (w.Length < 2 || Array.IndexOf(new[] { "click", "tap", "drag", "type", "toggle" }, cmd) < 0)
                return "error: unknown command: " + line.Trim();

            GameObject go = Find(w[1]);
            if (go == null)
                return "error: no active object " + w[1];
            string arg = w.Length > 2 ? w[2] : "";
            switch (cmd)
            {
                case "click":
                    Button b = go.GetComponent<Button>();
                    if (b == null)
                        return "error: no Button on " + w[1];
                    b.onClick.Invoke();
                    break;
                case "tap":
                    Host.Mouse(go, "OnMouseDown");
                    Host.Frame();
                    Host.Mouse(go, "OnMouseUp");
                    break;
                case "drag":
                    // arg must hold the total dx and dy, and a missing number throws into the
                    // catch. The motion is split into five equal steps. For example, drag x 100 50
                    // sets the axes to 20, 10 five times, each followed by a frame and an
                    // OnMouseDrag.
                    string[] d = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    float dx = float.Parse(d[0], CultureInfo.InvariantCulture), dy = float.Parse(d[1], CultureInfo.InvariantCulture);
                    Host.Mouse(go, "OnMouseDown");
                    Host.Frame();
                    for (int i = 0; i < 5; i++)
                    {
                        Host.SetMouseAxes(dx / 5, dy / 5);
                        Host.Frame();
                        Host.Mouse(go, "OnMouseDrag");
                    }
                    Host.Frame();
                    Host.Mouse(go, "OnMouseUp");
                    break;
                case "type":
                    InputField f = go.GetComponent<InputField>();
                    if (f == null)
                        return "error: no InputField on " + w[1];
                    // The text is assigned directly. No typing of separate characters is sent.
                    f.text = arg;
                    break;
                case "toggle":
                    Toggle t = go.GetComponent<Toggle>();
                    if (t == null || (arg != "on" && arg != "off"))
                        return "error: toggle needs a Toggle and on|off: " + line.Trim();
                    // Only the exact words on and off are accepted. Setting isOn runs the toggle's
                    // listeners when the value changes.
                    t.isOn = arg == "on";
                    break;
            }
            Host.Frame();
            return "";
        }
        catch (Exception e)
        {
            // Every exception becomes a single error line with the command, the exception type and
            // the message, so a script keeps running after a failed line.
            return "error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message;
        }
    }

    // A/B/C from a root, or a bare name: the first active object of that name, depth first.
    static GameObject Find(string path)
    {
        List<GameObject> roots = Host.Roots();
        if (path.Contains("/"))
        {
            string[] parts = path.Split('/');
            // Roots whose name equals the first part are tried in turn. Only the final object's
            // activeInHierarchy is tested, and that is false whenever any ancestor is inactive.
            foreach (GameObject r in roots)
            {
                if (r.name != parts[0])
                    continue;
                Transform t = r.transform;
                // Each part looks only among direct children. The walk stops with null as soon as
                // a part is not found.
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = Child(t, parts[i]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
        foreach (GameObject r in roots)
        {
            GameObject g = FindDeep(r.transform, path);
            if (g != null)
                return g;
        }
        return null;
    }

    static Transform Child(Transform t, string name)
    {
        // Returns the first direct child with the name, in sibling order, or null if there is
        // none.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).name == name)
                return t.GetChild(i);
        return null;
    }

    static GameObject FindDeep(Transform t, string name)
    {
        // An inactive object ends the search below it, because every descendant is inactive in the
        // hierarchy too.
        if (!t.gameObject.activeInHierarchy)
            return null;
        if (t.name == name)
            return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject g = FindDeep(t.GetChild(i), name);
            if (g != null)
                return g;
        }
        return null;
    }

    static void Show(GameObject go, string path, StringBuilder sb)
    {
        if (!go.activeInHierarchy)
            return;
        Text text = go.GetComponent<Text>();
        if (text != null)
            sb.Append(path).Append(": ").Append((text.text ?? "").Replace("\n", "\\n")).Append('\n');
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject c = go.transform.GetChild(i).gameObject;
            Show(c, path + "/" + c.name, sb);
        }
    }
}

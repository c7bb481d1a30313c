// Plays Unity's part for the game: loads the scene, then runs frames as the player's commands on standard input ask.
//   wait <seconds>           run frames of 0.02 s
//   stick L|R <x> <y>        hold the left or right stick at x, y (-1..1)
//   press <A|B|X|Y|L|R>      press a pad button for one frame
//   hold <button> <on|off>   hold a pad button down or let it go
//   click <path>             click the UI button at that path ("/Canvas/TalkWindow/Button1")
//   type <path> <text>       type a line into the text field at that path ("/Canvas/Chat/InputField hello")
//   state                    one line per character: number, state, position, model (body in use/detail tier); then
//                            the camera's position and each door's leaves (local x of a sliding leaf, angle of a
//                            swinging one)
//   quit
// Set YANDERE_PRINT_SOUND=1 to see the sounds played.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float Frame = 0.02f;
    static readonly string[] Buttons = { "A", "B", "X", "Y", "L", "R" };

    static void Main()
    {
        Engine.PrintUi = true;
        Engine.PrintSound = Environment.GetEnvironmentVariable("YANDERE_PRINT_SOUND") == "1";
        SceneManager.sceneBuilder = name => Engine.Load(() => SceneBuilder.Build(name));
        SceneManager.LoadScene(SceneBuilder.FirstScene);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            if (!Run(w)) Console.WriteLine("error: " + line.Trim() + " (commands: wait, stick, press, hold, click, type, state, quit)");
        }
    }

    // Carries out one command; false when it is unknown or malformed.
    static bool Run(string[] w)
    {
        float x, y;
        switch (w[0])
        {
            case "wait":
                if (w.Length != 2 || !Number(w[1], out x) || x < 0f) return false;
                Engine.Run(x, Frame);
                return true;
            case "stick":
                if (w.Length != 4 || (w[1] != "L" && w[1] != "R") || !Number(w[2], out x) || !Number(w[3], out y)) return false;
                Input.SetAxis(w[1] == "L" ? "Horizontal" : "Horizontal2", Mathf.Clamp(x, -1f, 1f));
                Input.SetAxis(w[1] == "L" ? "Vertical" : "Vertical2", Mathf.Clamp(y, -1f, 1f));
                return true;
            case "press":
                if (w.Length != 2 || !Buttons.Contains(w[1])) return false;
                Input.Press(w[1]);
                Engine.Step(Frame);
                return true;
            case "hold":
                if (w.Length != 3 || !Buttons.Contains(w[1]) || (w[2] != "on" && w[2] != "off")) return false;
                Input.SetButton(w[1], w[2] == "on");
                return true;
            case "click":
                if (w.Length < 2) return false;
                return Click(string.Join(" ", w.Skip(1)));
            case "type":
                if (w.Length < 2) return false;
                return Type(w[1], string.Join(" ", w.Skip(2)));
            case "state":
                if (w.Length != 1) return false;
                foreach (var c in UnityEngine.Object.FindObjectsOfType<Yandere.Character>().OrderBy(c => c.no))
                {
                    Vector3 p = c.transform.position;
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "#{0} state {1} ({2:F1}, {3:F1}, {4:F1}) model {5}/{6}", c.no, c.state, p.x, p.y, p.z,
                        c.mecanim ? c.mecanim.name : "-", c.useLOD));
                }
                Vector3 cam = Camera.main.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera ({0:F1}, {1:F1}, {2:F1})", cam.x, cam.y, cam.z));
                foreach (var d in UnityEngine.Object.FindObjectsOfType<Yandere.DoorOpen>()) Door("x", d.doorL, d.doorR);
                foreach (var d in UnityEngine.Object.FindObjectsOfType<DoorOpen2>()) Door("angle", d.door);
                foreach (var d in UnityEngine.Object.FindObjectsOfType<DoorOpen3>()) Door("angle", d.doorL, d.doorR);
                return true;
        }
        return false;
    }

    // A player can click only a button that is on screen; the click is handled within the next frame.
    static bool Click(string path)
    {
        Transform t = Lookup(path);
        Button button = t == null ? null : t.GetComponent<Button>();
        if (button == null || !button.isActiveAndEnabled)
        {
            Console.WriteLine("error: no button shown at " + path);
            return true;
        }
        // As the engine's event system does, an exception in a handler is logged and the game goes on.
        try { button.onClick.Invoke(); }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Engine.Exceptions.Add(e);
            Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        Engine.Step(Frame);
        return true;
    }

    // A line typed into a text field that is on screen (the whole line at once, as a paste).
    static bool Type(string path, string text)
    {
        Transform t = Lookup(path);
        InputField field = t == null ? null : t.GetComponent<InputField>();
        if (field == null || !field.isActiveAndEnabled) Console.WriteLine("error: no text field shown at " + path);
        else field.text = text;
        return true;
    }

    // One line per leaf of a door: its path and local x (sliding) or angle about y (swinging).
    static void Door(string measure, params GameObject[] leaves)
    {
        foreach (var leaf in leaves)
        {
            Transform t = leaf.transform;
            float v = measure == "x" ? t.localPosition.x : t.localEulerAngles.y;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "door {0} {1} {2:F2}", Path(t), measure, v));
        }
    }

    static string Path(Transform t) { return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name; }

    // The object at an absolute path ("/Root/Child/..."), shown or not.
    static Transform Lookup(string path)
    {
        string[] parts = path.TrimStart('/').Split('/');
        var root = Engine.Objects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0]);
        return root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
    }

    static bool Number(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }
}

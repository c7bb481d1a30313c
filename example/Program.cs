// Plays Unity's part for the game: loads the scene, then runs frames as the player's commands on standard input ask.
//   wait <seconds>           run frames of 0.02 s
//   stick L|R <x> <y>        hold the left or right stick at x, y (-1..1)
//   press <A|B|X|Y|L|R>      press a pad button for one frame
//   hold <button> <on|off>   hold a pad button down or let it go
//   click <path>             click the UI button at that path ("/Canvas/TalkWindow/Button1")
//   state                    one line per character: number, state, position, model (body in use/detail tier); then
//                            the camera's position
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
            if (!Run(w)) Console.WriteLine("error: " + line.Trim() + " (commands: wait, stick, press, hold, click, state, quit)");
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

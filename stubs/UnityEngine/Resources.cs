// Stand-in for the Unity engine: loads by path from the project's Resources folder (src/Resources).
// Text files (<path>.txt or .csv) load as TextAssets. Prefabs are not shipped: each one is a blank
// template GameObject named after the last path part, holding the components and children that
// Resources/prefabs.txt lists for it (lines "path: Component member=value, child/path:Component, child/path:").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, string[]> prefabs;
        static string folder;

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out var asset)) loaded[path] = asset = LoadNew(path);
            return asset;
        }

        static Object LoadNew(string path)
        {
            string root = Folder();
            foreach (var extension in new[] { ".txt", ".csv" })
            {
                string file = root == null ? null : Path.Combine(root, path + extension);
                if (file != null && File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            var template = GameObject.NewTemplate(path.Substring(path.LastIndexOf('/') + 1));
            string[] parts;
            if (Prefabs().TryGetValue(path, out parts) || Prefabs().TryGetValue(path.Substring(0, path.LastIndexOf('/') + 1) + "*", out parts))
                foreach (var part in parts) AddPart(template, part);
            return template;
        }

        // "Component" goes on the prefab itself; "child/path:Component" on that child; "child/path:" only makes the child.
        // Settings "member=value" may follow the component's name, separated by spaces; "Transform" sets the part's own
        // transform (a Vector3 is written x|y|z).
        static void AddPart(GameObject template, string part)
        {
            int colon = part.IndexOf(':');
            var target = template;
            if (colon >= 0)
            {
                foreach (var childName in part.Substring(0, colon).Split('/'))
                {
                    var child = target.transform.Find(childName);
                    if (child == null)
                    {
                        child = GameObject.NewTemplate(childName).transform;
                        child.SetParent(target.transform, false);
                    }
                    target = child.gameObject;
                }
                part = part.Substring(colon + 1).Trim();
            }
            if (part.Length == 0) return;
            string[] words = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var component = words[0] == "Transform" ? target.transform : target.AddComponent(ComponentType(words[0]));
            for (int i = 1; i < words.Length; i++) Set(component, words[i].Split('=')[0], words[i].Split('=')[1]);
        }

        static void Set(Component component, string member, string value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            var field = component.GetType().GetField(member, flags);
            var property = field == null ? component.GetType().GetProperty(member, flags) : null;
            if (field == null && property == null)
                throw new InvalidOperationException("Resources/prefabs.txt: " + component.GetType().Name + " has no member " + member);
            Type type = field != null ? field.FieldType : property.PropertyType;
            object v = type.IsEnum ? Enum.Parse(type, value)
                : type == typeof(Material[]) ? Array.ConvertAll(value.Split('|'), n => new Material((Shader)null) { name = n })
                : type == typeof(Vector3) ? new Vector3(Number(value, 0), Number(value, 1), Number(value, 2))
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (field != null) field.SetValue(component, v); else property.SetValue(component, v);
        }

        // Part i of "x|y|z".
        static float Number(string value, int i) { return float.Parse(value.Split('|')[i], CultureInfo.InvariantCulture); }

        // Game types live in namespace Yandere, engine types in UnityEngine and UnityEngine.UI.
        static Type ComponentType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var full in new[] { name, "Yandere." + name, "UnityEngine." + name, "UnityEngine.UI." + name })
                {
                    var type = assembly.GetType(full);
                    if (type != null && typeof(Component).IsAssignableFrom(type)) return type;
                }
            throw new InvalidOperationException("Resources/prefabs.txt: no component type named " + name);
        }

        static Dictionary<string, string[]> Prefabs()
        {
            if (prefabs != null) return prefabs;
            prefabs = new Dictionary<string, string[]>();
            string file = Folder() == null ? null : Path.Combine(Folder(), "prefabs.txt");
            if (file == null || !File.Exists(file)) return prefabs;
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int colon = line.IndexOf(':');
                if (line.Length == 0 || line.StartsWith("#") || colon < 0) continue;
                var parts = new List<string>();
                foreach (var part in line.Substring(colon + 1).Split(','))
                    if (part.Trim().Length > 0) parts.Add(part.Trim());
                prefabs[line.Substring(0, colon).Trim()] = parts.ToArray();
            }
            return prefabs;
        }

        // YANDERE_RESOURCES, else the first src/Resources found walking up from the program and from the current directory.
        static string Folder()
        {
            if (folder != null) return folder;
            folder = Environment.GetEnvironmentVariable("YANDERE_RESOURCES");
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); folder == null && dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                        folder = Path.Combine(dir.FullName, "src", "Resources");
            return folder;
        }
    }
}

// The start: builds the scene (Scene.cs), runs the frame loop of the engine stand-in and reads the player's
// commands from standard input, one a line, until its end (see README.md). It does the host's part: input, and
// printing what the screen shows as it changes (texts, buttons and HUD panels shown or hidden).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
    static Transform hud;

    public static int Main()
    {
        // The rate prompt's connectivity probe goes through http_proxy: unless set, to this machine.
        if (Environment.GetEnvironmentVariable("http_proxy") == null)
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8899");
        Run(Console.In, Console.Out);
        return 0;
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Host.Out = output;
        Host.Reset();
        shown.Clear();
        Host.BeginLoad();
        Scene.Build();
        Host.EndLoad();
        hud = Find("HUD").transform;
        Frames(Host.DeltaTime);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            var parts = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            output.WriteLine("> " + string.Join(" ", parts));
            try
            {
                Command(parts);
            }
            catch (Exception e)
            {
                Host.Print("refused: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
            }
            Watch();
        }
    }

    static void Command(string[] p)
    {
        switch (p[0])
        {
            case "wait":
                Frames(float.Parse(p[1], inv));
                break;
            case "hold":
                Host.Hold(p[1]);
                Frames(float.Parse(p[2], inv));
                Host.Release(p[1]);
                break;
            case "click":
                var go = Find(p[1]);
                var button = go.GetComponent<Button>();
                if (!button) throw new Exception(p[1] + " is not a button");
                if (!go.activeInHierarchy) throw new Exception(p[1] + " is hidden");
                if (!button.interactable) throw new Exception(p[1] + " is not interactable");
                button.onClick.Invoke();
                break;
            case "move":
                Find(p[1]).transform.position = p.Length == 3 ? Find(p[2]).transform.position
                    : new Vector3(float.Parse(p[2], inv), float.Parse(p[3], inv), float.Parse(p[4], inv));
                break;
            case "call":
                Call(p);
                break;
            case "set":
                var target = Member(p[1], p[2]);
                var f = target.Key.GetType().GetField(target.Value);
                var prop = target.Key.GetType().GetProperty(target.Value);
                if (f != null) f.SetValue(target.Key, Value(p[3], f.FieldType, target.Key));
                else prop.SetValue(target.Key, Value(p[3], prop.PropertyType, target.Key));
                break;
            case "show":
                Show(Find(p[1]));
                break;
            default:
                throw new Exception("unknown command " + p[0]);
        }
    }

    static void Frames(float seconds)
    {
        int n = (int)Math.Round(seconds / Host.DeltaTime);
        for (int i = 0; i < n; i++)
        {
            Host.Frame();
            Watch();
        }
    }

    /// <summary>Prints the texts that show something new, and buttons and HUD panels shown or hidden.</summary>
    static void Watch()
    {
        foreach (var go in Host.Objects)
        {
            foreach (var c in go.GetComponents<Component>())
            {
                bool panel = c is Transform && go.transform.parent == hud && !go.GetComponent<Button>() && !go.GetComponent<Text>();
                if (!(c is Text) && !(c is Button) && !panel) continue;
                string now = c is Text ? (go.activeInHierarchy ? ((Text)c).text : null) : (go.activeInHierarchy ? "shown" : "hidden");
                string before;
                shown.TryGetValue(c, out before);
                if (now == before) continue;
                shown[c] = now;
                if (c is Text && now != null) Host.Print(go.name + ": " + now);
                else if (!(c is Text) && (before != null || now == "shown")) Host.Print(now + " " + go.name);
            }
        }
    }

    /// <summary>An object by name, the active ones first; NAME[k] is the k-th of that name, @Type one with that component.</summary>
    static GameObject Find(string name)
    {
        int k = 1, br = name.LastIndexOf('[');
        if (br > 0 && name.EndsWith("]"))
        {
            k = int.Parse(name.Substring(br + 1, name.Length - br - 2));
            name = name.Substring(0, br);
        }
        // The prefabs are assets, not in the scene: their holder's objects are never found.
        var matches = Host.Objects.Where(g => g.transform.root.name != "Prefabs").Where(g => name.StartsWith("@") ? g.GetComponents<Component>().Any(c => c.GetType().Name == name.Substring(1)) : g.name == name).ToList();
        var ordered = matches.Where(g => g.activeInHierarchy).Concat(matches.Where(g => !g.activeInHierarchy)).ToList();
        if (ordered.Count < k) throw new Exception("no object " + name);
        return ordered[k - 1];
    }

    static KeyValuePair<Component, string> Member(string name, string componentDotMember)
    {
        int dot = componentDotMember.IndexOf('.');
        string type = componentDotMember.Substring(0, dot);
        var c = Find(name).GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type);
        if (!c) throw new Exception(name + " has no " + type);
        return new KeyValuePair<Component, string>(c, componentDotMember.Substring(dot + 1));
    }

    static void Call(string[] p)
    {
        var target = Member(p[1], p[2]);
        var args = p.Skip(3).ToArray();
        var m = target.Key.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == target.Value && x.GetParameters().Length == args.Length);
        if (m == null) throw new Exception("no method " + p[2] + " with " + args.Length + " arguments");
        var values = m.GetParameters().Select((x, i) => Value(args[i], x.ParameterType, target.Key)).ToArray();
        object result = m.Invoke(target.Key, values);
        if (m.ReturnType != typeof(void)) Host.Print("returned " + Format(result, 1));
    }

    /// <summary>An argument by value, enum name or object name; or the value of the component's own field of that name.</summary>
    static object Value(string s, Type t, Component owner)
    {
        if (s == "null") return null;
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t.IsPrimitive) return Convert.ChangeType(s, t, inv);
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
        {
            var go = Find(s);
            if (t == typeof(GameObject)) return go;
            return go.GetComponents<Component>().First(c => t.IsInstanceOfType(c));
        }
        var field = owner.GetType().GetField(s);
        if (field != null && t.IsAssignableFrom(field.FieldType)) return field.GetValue(owner);
        throw new Exception("cannot read " + s + " as " + t.Name);
    }

    static void Show(GameObject go)
    {
        var t = go.transform;
        Host.Print(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + t.position + " rotation " + t.eulerAngles
            + " parent " + (t.parent ? t.parent.name : "none") + " root " + t.root.name + " children " + t.childCount);
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(c), 1));
            if (c is Behaviour) fields = fields.Concat(new[] { "enabled=" + ((Behaviour)c).enabled });
            Host.Print("  " + c.GetType().Name + ": " + string.Join(" ", fields));
        }
    }

    static string Format(object v, int depth)
    {
        if (v == null) return "null";
        if (v is UnityEngine.Object o)
        {
            if (!o) return "null";
            if (o is Mesh mesh) return "Mesh(" + mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles)";
            if (o is Material mat) return "Material(" + string.Join(", ", mat.properties.Select(kv => kv.Key + "=" + kv.Value)) + ")";
            return o.name;
        }
        if (v is string s) return "\"" + s + "\"";
        if (v is float f) return f.ToString("0.###", inv);
        if (v is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + "=" + Format(d[k], depth))) + "}";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(x => Format(x, depth))) + "]";
        var type = v.GetType();
        if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine") return Convert.ToString(v, inv);
        if (depth == 0) return type.Name;
        return "{" + string.Join(" ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(x => x.Name + "=" + Format(x.GetValue(v), depth - 1))) + "}";
    }
}

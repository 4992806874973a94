// The example host: plays the engine's part for the scripts in src/. It builds the scene that
// SceneManager.LoadScene names (Scenes.Build), runs frames, and takes the player's presses as typed
// commands, one a line:
//   NAME.METHOD [ARGS]               press: calls METHOD on the component of object NAME that has it
//   wait SECONDS                     runs frames for that much real time
//   hold SECONDS NAME.METHOD [ARGS]  the call once a frame for that long
//   show [NAME]                      NAME's state, or the scene, Time.timeScale and PlayerPrefs
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Opens the first scene, Main_Menu.</summary>
    public static void Start()
    {
        Engine.Quit = false;
        Engine.SceneBuilder = Scenes.Build;
        Engine.Load("Main_Menu");
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            if (words[0] == "wait")
                Frames(float.Parse(words[1]), null);
            else if (words[0] == "hold")
                Frames(float.Parse(words[1]), words.Skip(2).ToArray());
            else if (words[0] == "show")
                Show(words.Length > 1 ? words[1] : null);
            else
            {
                Press(words);
                Engine.Frame();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Engine.Print("cannot read: " + line);
        }
    }

    /// <summary>Frames for that much real time, with the press once a frame when one is given.</summary>
    static void Frames(float seconds, string[] press)
    {
        for (int i = 0; i < Math.Round(seconds * 60) && !Engine.Quit; i++)
        {
            if (press != null)
                Press(press);
            Engine.Frame();
        }
    }

    /// <summary>The object of that name in the loaded scene, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    static void Press(string[] words)
    {
        int dot = words[0].LastIndexOf('.');
        string name = dot < 0 ? words[0] : words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
        var target = Find(name);
        if (target == null)
        {
            Engine.Print($"no object {name} in {Engine.Scene}");
            return;
        }
        foreach (var component in target.GetComponents<Component>())
            foreach (var m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != method || !(m.IsPublic || m.Name.StartsWith("OnTrigger")))
                    continue;
                var args = Arguments(m.GetParameters(), words.Skip(1).ToArray());
                if (args == null)
                    continue;
                var result = Engine.Call(component, m, args);
                if (m.ReturnType != typeof(void))
                    Engine.Print($"{words[0]} returned {Format(result)}");
                return;
            }
        Engine.Print($"no method {method} on {name}");
    }

    /// <summary>Numbers, three Euler angles for a Quaternion, or an object's name for a GameObject or its component.</summary>
    static object[] Arguments(ParameterInfo[] parameters, string[] words)
    {
        int next = 0;
        var args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            var type = parameters[i].ParameterType;
            int count = type == typeof(Quaternion) ? 3 : 1;
            if (next + count > words.Length)
                return null;
            if (type == typeof(Quaternion))
                args[i] = Quaternion.Euler(float.Parse(words[next]), float.Parse(words[next + 1]), float.Parse(words[next + 2]));
            else if (type == typeof(GameObject))
                args[i] = Find(words[next]);
            else if (typeof(Component).IsAssignableFrom(type))
                args[i] = Find(words[next])?.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            else
                args[i] = Convert.ChangeType(words[next], type);
            next += count;
        }
        return next == words.Length ? args : null;
    }

    static void Show(string name)
    {
        if (name == null)
        {
            Engine.Print($"scene {Engine.Scene}, timeScale {Time.timeScale}, PlayerPrefs {Format(PlayerPrefs.ints)}");
            return;
        }
        var target = Find(name);
        if (target == null)
        {
            Engine.Print($"no object {name} in {Engine.Scene}");
            return;
        }
        Engine.Print($"{name}: {(target.activeInHierarchy ? "active" : "inactive")}, position {target.transform.position}, rotation {target.transform.rotation}");
        foreach (var component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var type = component.GetType();
            var values = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.FieldType, Value: f.GetValue(component)))
                .Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(p => (p.Name, p.PropertyType, Value: p.GetValue(component))))
                .Where(v => !v.Item2.IsArray && (!typeof(UnityEngine.Object).IsAssignableFrom(v.Item2) || typeof(Transform).IsAssignableFrom(v.Item2)))
                .Select(v => $"{v.Name} {Format(v.Value)}");
            Engine.Print($"  {type.Name}: {string.Join(", ", values)}");
        }
    }

    static string Format(object value) =>
        value is UnityEngine.Object o ? o.name
        : value is IDictionary d ? "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k} {d[k]}")) + "}"
        : value?.ToString() ?? "none";
}

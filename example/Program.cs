// The engine's part for the game's scripts: builds the scene named on the command line, runs its
// frames and reads typed commands: "wait S", "NAME MEMBER [VALUE]" and "show NAME".
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

Host.Start(args.Length > 0 ? args[0] : "home");
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) Host.Command(line);

public static class Host
{
    // "bike" makes "game" the bicycle game's scene; "game" is otherwise the construction game.
    public static void Start(string scene)
    {
        Engine.Register("home", Scenes.Home);
        // With "bike" the bicycle scene is registered under "game" and loaded by that name, so a
        // later load of "game" builds the bicycle scene again.
        Engine.Register("game", scene == "bike" ? Scenes.Bike : Scenes.Game);
        Engine.Load(scene == "bike" ? "game" : scene);
        // Load already ran Awake; this frame runs Start and the first Update.
        Engine.Frame();
    }

    // An active object by its name, or else by the name of one of its components' types.
    public static GameObject Find(string name) => GameObject.Find(name) ??
        Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponents<Component>().Any(c => c.GetType().Name == name));

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2) return;
        try
        {
            if (words[0] == "wait")
            {
                // Runs whole frames: "wait 1" is 1 / 0.02 = 50 frames.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            }
            if (words[0] == "show")
            {
                // Falls back to an inactive object of that exact name; when none exists, First
                // throws and only the message is printed.
                Show(Find(words[1]) ?? Engine.objects.First(g => g.name == words[1]));
                return;
            }
            var target = Find(words[0]) ?? throw new ArgumentException("no active object " + line);
            var value = words.Length > 2 ? words[2] : null;
            var components = target.GetComponents<Component>();
            // Each of the three lookups takes the first component that has the member; a field
            // wins over a property, and both over a message method.
            var field = components.Select(c => (c, f: c.GetType().GetField(words[1]))).FirstOrDefault(x => x.f != null);
            var property = components.Select(c => (c, p: c.GetType().GetProperty(words[1]))).FirstOrDefault(x => x.p != null);
            var method = components.Select(c => Engine.Message(c.GetType(), words[1])).FirstOrDefault(m => m != null);
            if (field.f != null) field.f.SetValue(field.c, Value(value, field.f.FieldType));
            else if (property.p != null) property.p.SetValue(property.c, Value(value, property.p.PropertyType));
            else if (method == null) throw new ArgumentException("no member " + line);
            else target.SendMessage(words[1], value == null ? null : Value(value, method.GetParameters()[0].ParameterType));
            Engine.Frame();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    // A number, a string, or the named object (or its collider).
    static object Value(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type == typeof(GameObject)) return Find(value);
        if (type == typeof(Collider)) return Find(value).GetComponent<Collider>();
        // Any other type is parsed as an invariant-culture double and converted: "2.5" for an int
        // gives 2, as Convert rounds halves to even, and "1" for a bool gives true.
        return Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type);
    }

    static void Show(GameObject g)
    {
        Console.WriteLine(g.name + " active=" + g.activeSelf + " position=" + g.transform.position);
        foreach (var c in g.GetComponents<Component>().Where(c => c is not Transform))
        {
            var type = c.GetType();
            var members = type.GetFields().Select(f => f.Name + "=" + Text(f.GetValue(c)))
                .Concat(type.GetProperties().Where(p => p.DeclaringType == type).Select(p => p.Name + "=" + Text(p.GetValue(c))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(" ", members));
        }
    }

    /// <summary>
    /// string comes before IEnumerable so text is not split into its characters; collections
    /// recurse, so an array of objects prints their names.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "null",
        Object o => o.name,
        string s => s,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
        _ => value.ToString(),
    };
}

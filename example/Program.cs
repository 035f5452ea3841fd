/*
 * Does the host's part: builds one level, then plays the commands read from standard input, one a
 * line. All the game's behaviour stays in the scripts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Levels.Names.Contains(args[0]) || (args.Length > 1 && args[1] != "blood"))
        {
            Console.WriteLine("usage: LEVEL [blood], LEVEL one of " + string.Join(", ", Levels.Names));
            return 1;
        }
        Levels.Build(args[0], args.Length > 1);
        Commands.Play(Console.In);
        return 0;
    }
}

public static class Commands
{
    public static void Play(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
            Do(line);
    }

    /// <summary>Plays one command; a line it cannot read prints what is wrong.</summary>
    public static void Do(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        try
        {
            Run(w);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            Console.WriteLine("error: " + line + ": " + e.Message);
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "press": Input.Press(Key(w[1])); break;
            case "release": Input.Release(Key(w[1])); break;
            case "wait": Engine.Run(Number(w[1])); break;
            case "trigger":
                Find(w[1]).SendMessage("OnTriggerEnter2D", Other(w[2], w.Length > 3 ? (int)Number(w[3]) : 0).GetComponent<Collider2D>());
                break;
            case "collide":
                Find(w[1]).SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Other(w[2], (int)Number(w[3])), relativeVelocity = new Vector2(0, Number(w[4])) });
                break;
            case "break":
                GameObject broken = Find(w[1]);
                broken.SendMessage("OnJointBreak2D", broken.GetComponent<Joint2D>() ?? throw new InvalidOperationException("no joint on " + w[1]));
                break;
            case "send": Send(Find(w[1]), w[2], w.Length > 3 ? Value(w[3]) : null); break;
            case "ground":
                if (w[1] != "on" && w[1] != "off") throw new FormatException("ground takes on or off");
                Find("Ground").SetActive(w[1] == "on");
                break;
            case "velocity": Body(w[1]).velocity = new Vector2(Number(w[2]), Number(w[3])); break;
            case "spin": Body(w[1]).angularVelocity = Number(w[2]); break;
            case "tilt": Find(w[1]).transform.eulerAngles = new Vector3(0, 0, Number(w[2])); break;
            case "show": Show(Find(w[1])); break;
            default: throw new FormatException("unknown command " + w[0]);
        }
    }

    static void Send(GameObject target, string method, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        if (!target.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod(method, all) != null))
            throw new ArgumentException("no script of " + target.name + " has " + method);
        target.SendMessage(method, value);
    }

    /// <summary>A new collider with that tag and layer, standing where the contact is.</summary>
    static GameObject Other(string tag, int layer)
    {
        GameObject other = new GameObject(tag);
        other.tag = tag;
        other.layer = layer;
        other.AddComponent<BoxCollider2D>();
        return other;
    }

    /// <summary>One line for the object, then one per component with its public values of simple types.</summary>
    static void Show(GameObject o)
    {
        Console.WriteLine(o.name + ": active=" + o.activeInHierarchy + " parent=" + (o.transform.parent?.name ?? "-")
            + " position=" + o.transform.position + " angle=" + Format(o.transform.eulerAngles.z) + " layer=" + o.layer);
        foreach (Component c in o.GetComponents<Component>())
        {
            if (c is Transform) continue;
            List<string> values = new List<string>();
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                object v = m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
                if (v != null && (v.GetType().IsValueType || v is string) && m.Name != "tag" && m.Name != "name")
                    values.Add(m.Name + "=" + Format(v));
            }
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", values));
        }
    }

    static string Format(object v)
    {
        if (v is float f) return f.ToString("0.##", CultureInfo.InvariantCulture);
        if (v.GetType().IsPrimitive || v.GetType().IsEnum || v is string || v.GetType().GetMethod("ToString").DeclaringType == v.GetType())
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        return "{" + string.Join(" ", v.GetType().GetProperties().Select(p => p.Name + "=" + Format(p.GetValue(v)))) + "}";
    }

    /// <summary>An underscore in a name may stand for a space, as in Main_Camera.</summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? GameObject.Find(name.Replace('_', ' ')) ?? throw new ArgumentException("no object " + name);

    static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>() ?? throw new ArgumentException("no Rigidbody2D on " + name);

    static KeyCode Key(string name) => Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key) ? key : throw new ArgumentException("unknown key " + name);

    static float Number(string text) => float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

    static object Value(string text) => bool.TryParse(text, out bool b) ? b : Number(text);
}

// Test helpers: build a level as the example does, play commands and read what they printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Builds the level and plays the commands, one a line; returns what they printed.</summary>
    public static string Level(string level, bool blood, string commands)
    {
        Levels.Build(level, blood);
        return Do(commands);
    }

    public static string Do(string commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Commands.Play(new StringReader(commands));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    public static GameObject Obj(string name) => GameObject.Find(name);

    /// <summary>A field's value, private ones too.</summary>
    public static object Field(object target, string name) => Levels.Field(target, name).GetValue(target);
}

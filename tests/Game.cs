using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example program, as its start command does, in this process.</summary>
public static class Game
{
    /// <summary>
    /// Starts the program with these saved values ("key=value ...") and feeds it the commands;
    /// before runs once the saved values are read. Returns what it printed after each command
    /// ([0]: at the start).
    /// </summary>
    public static string[] Run(string prefs, Action before, params string[] commands)
    {
        string file = PrefsFile(prefs);
        EngineHost.Start(file);
        // GLOBALS as a new process starts it (its initializer runs once a process; RunProcess checks it).
        foreach (FieldInfo f in typeof(GLOBALS).GetFields(BindingFlags.Public | BindingFlags.Static))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        GLOBALS.totalFights = 40;
        GLOBALS.totalCoins = PlayerPrefs.GetInt("totalCoins2", 100);
        GLOBALS.currUnlockCharIndex = PlayerPrefs.GetInt("currUnlockCharIndex2");
        GLOBALS.currSelectedWeaponIndex = PlayerPrefs.GetInt("currSelectedWeaponIndex2");
        before?.Invoke();
        TextWriter stdout = Console.Out;
        TextReader stdin = Console.In;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader(string.Join("\n", commands) + "\n"));
        try
        {
            Program.Main(new[] { file });
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetIn(stdin);
        }
        return output.ToString().Split("\n> ");
    }

    public static string[] Run(string prefs, params string[] commands) { return Run(prefs, null, commands); }

    /// <summary>The same, as its own process, as the README's start command runs it.</summary>
    public static string[] RunProcess(string prefs, params string[] commands)
    {
        string file = PrefsFile(prefs);
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        start.ArgumentList.Add(file);
        using Process process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Split("\n> ");
    }

    static string PrefsFile(string prefs)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs.Replace(' ', '\n'));
        return file;
    }

    /// <summary>The line that draws the named object, or null when it is not shown.</summary>
    public static string Line(this string screen, string name)
    {
        return screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == name || l.StartsWith(name + ":"));
    }
}

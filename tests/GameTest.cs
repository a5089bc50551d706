using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing: the engine, the scripts' static state and the saved data, in a
/// temporary folder. An exception in a script, which the engine logs and goes on from, fails it.
/// </summary>
public abstract class GameTest : IDisposable
{
    [ModuleInitializer]
    internal static void UseTemporaryDataFolder()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cup-game-tests-" + Guid.NewGuid().ToString("N")));
    }

    readonly List<string> errors = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(file);
        }
        ResetStatics();
        UnityEngine.Random.InitState(7);
        Application.logMessageReceived += OnLog;
    }

    /// <summary>
    /// Types the lines into the example, as a player would, and returns what it printed.
    /// </summary>
    protected static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Game.Do(line, output);
        }
        return output.ToString();
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            errors.Add(condition + "\n" + stackTrace);
        }
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Assert.Empty(errors);
    }

    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>
    /// Static fields go back to the values their types started with; collections and other objects
    /// start again empty.
    /// </summary>
    static void ResetStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Menu).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        initialStatics[field] = field.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
        {
            object value = pair.Value;
            if (value != null && !(value is string) && !value.GetType().IsValueType && !(value is Delegate))
            {
                value = Activator.CreateInstance(value.GetType());
            }
            pair.Key.SetValue(null, value);
        }
    }
}

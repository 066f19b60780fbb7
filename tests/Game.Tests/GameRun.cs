// Boots the game as the Player does, in a load context of its own (so every run starts with fresh statics)
// and a PlayerPrefs folder of its own, then drives it with the Player's commands.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    sealed class Context : AssemblyLoadContext
    {
        /// <summary>
        /// Collectible, so Unload in Dispose can drop the whole run and the next GameRun boots with
        /// fresh statics.
        /// </summary>
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            // Returning null for System, Microsoft and xunit assemblies falls back to the default
            // context, so the test and the game share those types.
            bool ours = !name.Name.StartsWith("System") && !name.Name.StartsWith("Microsoft") && !name.Name.StartsWith("xunit");
            return ours && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    readonly Context context = new Context();
    readonly bool ownFolder;
    public readonly string Folder;

    // A fresh player, or one that keeps the saved data of `folder`.
    public GameRun(string folder = null)
    {
        ownFolder = folder == null;
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        // The variable is process-wide, which is one reason the assembly turns off parallel tests;
        // it must be set before Boot.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Folder);
        Call("Player", "Host", "Boot");
    }

    // Runs the Player's commands; returns what they print.
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            output += (string)Call("Player", "Host", "Do", c);
        }
        return output;
    }

    // A type of the game, a library or a stand-in, inside this run.
    public Type RunType(string assembly, string type) => context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);

    // A static member of the game or a stand-in, inside this run.
    public object Call(string assembly, string type, string method, params object[] args)
    {
        Type t = RunType(assembly, type);
        try
        {
            // Overloads are picked by the arguments' runtime types, so an int must be passed boxed
            // as Int32 and a null argument fails in GetType.
            return t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            // Unwraps the reflection wrapper so a test sees the game's own exception type.
            throw e.InnerException;
        }
    }

    // A static field of the game, a stand-in or the phone's side, inside this run.
    public object Static(string assembly, string type, string field) => RunType(assembly, type).GetField(field).GetValue(null);

    public int Int(string key) => (int)Call("UnityEngine", "UnityEngine.PlayerPrefs", "GetInt", key);

    public string Str(string key) => (string)Call("UnityEngine", "UnityEngine.PlayerPrefs", "GetString", key);

    public void Set(string key, int value) => Call("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", key, value);

    public int Errors => (int)Static("UnityEngine", "UnityEngine.Engine", "ErrorCount");

    public void Dispose()
    {
        // The game is told to quit while it is still loaded; unloading comes only after.
        Do("quit");
        context.Unload();
        // A folder passed in belongs to the caller and is kept, so a later run can reuse its saved
        // data.
        if (ownFolder)
        {
            Directory.Delete(Folder, true);
        }
    }
}

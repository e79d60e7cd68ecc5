/*
 * Does the game's part: loads the mods, runs the startup classes, draws each settings page.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Verse;

public static class Program
{
    public static void Main(string[] args)
    {
        // Types come from the mod's own assembly first, then from each assembly path given on the
        // command line, so with no arguments only the mod's types are scanned.
        Type[] types = args.Select(Assembly.LoadFrom).Prepend(typeof(LimitlessSelectionCont.LSCMod).Assembly)
            .SelectMany(a => a.GetTypes()).ToArray();
        // Each Mod subclass is built through its ModContentPack constructor before any startup
        // class runs.
        Mod[] mods = types.Where(t => t.IsSubclassOf(typeof(Mod)))
            .Select(t => (Mod)Activator.CreateInstance(t, new ModContentPack())).ToArray();
        // Static constructors of classes marked StaticConstructorOnStartup are forced here, after
        // the mods exist.
        foreach (Type t in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
        foreach (Mod mod in mods)
        {
            Console.WriteLine(mod.SettingsCategory());
            mod.DoSettingsWindowContents(new Rect(0f, 0f, 600f, 400f));
        }
        // Select-similar only runs, on 500 fresh things, when a passed assembly holds this type;
        // dynamic avoids a compile-time reference to it.
        Type tool = types.FirstOrDefault(t => t.FullName == "AllowTool.Designator_SelectSimilar");
        if (tool != null)
            ((dynamic)Activator.CreateInstance(tool)).SelectSimilar(Enumerable.Range(0, 500).Select(i => new Thing()));
    }
}

/*
 * Stand-in for the game's Verse types the mod calls: Scribe keeps Looked values in XML, pages
 * are drawn to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    public interface IExposable
    {
        void ExposeData();
    }

    public static class Scribe
    {
        public static string SettingsFolder = Path.Combine(Path.GetTempPath(), "RimWorldConfig");
        internal static XElement node;
        internal static bool saving;

        public static void Save(IExposable target, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Expose(target, new XElement("root"), true).Save(path);
        }

        public static void Load(IExposable target, string path)
        {
            if (File.Exists(path)) Expose(target, XElement.Load(path), false);
        }

        private static XElement Expose(IExposable target, XElement root, bool save)
        {
            node = root;
            saving = save;
            target.ExposeData();
            node = null;
            return root;
        }
    }

    public static class Scribe_Values
    {
        /// <summary>
        /// Unlike the game's Look, which skips a value equal to defaultValue unless forceSave is
        /// set, this stub writes every value.
        /// </summary>
        public static void Look<T>(ref T value, string label, T defaultValue = default(T))
        {
            if (Scribe.node == null) return;
            if (Scribe.saving) { Scribe.node.Add(new XElement(label, value)); return; }
            XElement e = Scribe.node.Element(label);
            if (e == null) value = defaultValue;
            else if (typeof(T).IsEnum) value = (T)Enum.Parse(typeof(T), e.Value);
            else value = (T)Convert.ChangeType(e.Value, typeof(T));
        }
    }

    public class ModContentPack { }

    public abstract class ModSettings : IExposable
    {
        public Mod Mod;

        public virtual void ExposeData() { }

        public void Write() => Scribe.Save(this, FilePath);

        internal string FilePath => Path.Combine(Scribe.SettingsFolder, "Mod_" + Mod.GetType().Name + ".xml");
    }

    public abstract class Mod
    {
        private ModSettings _settings;

        public Mod(ModContentPack content) { }

        public T GetSettings<T>() where T : ModSettings, new()
        {
            if (_settings == null)
            {
                _settings = new T { Mod = this };
                Scribe.Load(_settings, _settings.FilePath);
            }
            return (T)_settings;
        }

        public virtual string SettingsCategory() => "";

        public virtual void DoSettingsWindowContents(Rect inRect) { }
    }

    public static class Widgets
    {
        public static void BeginScrollView(Rect outRect, ref Vector2 scrollPosition, Rect viewRect) { }

        public static void EndScrollView() { }
    }

    public class Listing_Standard
    {
        public static float? Drag;

        public void Begin(Rect rect) { }

        public void Label(string label) => Console.WriteLine(label);

        /// <summary>
        /// Returns the pending Drag value once and clears it, instead of reading mouse input as the
        /// game's slider does.
        /// </summary>
        public float Slider(float value, float min, float max)
        {
            value = Drag ?? value;
            Drag = null;
            Console.WriteLine($"[{min} .. {max}] {value}");
            return value;
        }

        public void GapLine() => Console.WriteLine("----");

        public void End() { }
    }

    public class StaticConstructorOnStartupAttribute : Attribute { }

    public static class Log
    {
        public static void Message(string text) => Console.WriteLine(text);
    }

    public class Selector
    {
        private readonly List<object> _selected = new List<object>();

        public int NumSelected => _selected.Count;

        /// <summary>
        /// Adds with no cap or duplicate check, unlike the game's Selector, which refuses new
        /// objects once 200 are selected.
        /// </summary>
        public void Select(object obj) => _selected.Add(obj);
    }

    public static class Find
    {
        public static Selector Selector = new Selector();
    }

    public struct IntVec3
    {
        public int x, y, z;
    }

    public class Thing
    {
        public IntVec3 Position;
        public Map Map;
    }

    public class Zone
    {
        public int ID = -1;
        public List<IntVec3> cells = new List<IntVec3>();

        public bool ContainsCell(IntVec3 c) => cells.Contains(c);
    }

    public class ZoneManager
    {
        public List<Zone> AllZones = new List<Zone>();
    }

    public class Map
    {
        public ZoneManager zoneManager = new ZoneManager();
        public List<RimWorld.SlotGroup> slotGroups = new List<RimWorld.SlotGroup>();
    }

    // The rest only lets the switched-off output-menu code compile.
    public struct TaggedString
    {
        private string _text;

        public static implicit operator string(TaggedString s) => s._text;

        public static implicit operator TaggedString(string s) => new TaggedString { _text = s };
    }

    public static class Translator
    {
        public static TaggedString Translate(this string key) => key;
    }

    public class FloatMenuOption
    {
        public string Label;
        public Action action;

        public FloatMenuOption(string label, Action action)
        {
            Label = label;
            this.action = action;
        }
    }
}

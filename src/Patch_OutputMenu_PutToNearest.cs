/*
 * Locates a bill-configuration menu method by its shape and name. Provides a helper that adds a
 * put-to-nearest-storage entry to such a menu and records the chosen mode in the bill's extra
 * data. Also declares a postfix on bill saving.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Verse;

namespace LimitlessSelectionCont
{
    [HarmonyPatch]
    public static class Patch_BillConfigUtility_OutputMenu_AddNearest
    {
        private static MethodBase _target;
        private static bool Prepare() => false;

        private static MethodBase TargetMethod()
        {
            var billCfg = AccessTools.TypeByName("RimWorld.BillConfigUtility");
            if (billCfg == null) return null;

            // Picks the first static method that returns float-menu options, takes a bill
            // parameter, and has store, stockpile, output or storage in its lowercased name.
            foreach (var m in billCfg.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m == null) continue;
                var rt = m.ReturnType;
                if (rt == typeof(void)) continue;

                var ps = m.GetParameters();
                if (ps == null || ps.Length == 0) continue;

                bool hasBillParam = ps.Any(p => typeof(Bill).IsAssignableFrom(p.ParameterType));
                if (!hasBillParam) continue;

                // IsAssignableFrom also accepts return types that implement
                // IEnumerable<FloatMenuOption>, such as lists.
                if (!typeof(IEnumerable<FloatMenuOption>).IsAssignableFrom(rt)) continue;

                string n = (m.Name ?? string.Empty).ToLowerInvariant();
                if (n.Contains("store") || n.Contains("stockpile") || n.Contains("output") || n.Contains("storage"))
                    return m;
            }

            return null;
        }

        private static void Postfix(ref object __result, object[] __args)
        {
        }

        private static void InsertNearestOption(List<FloatMenuOption> list, LSC_BillExtData ext)
        {
            if (list == null || ext == null) return;

            TaggedString myLabel = "JST_PutToNearestStorage".Translate();
            // The label check stops a repeated call from adding a second copy of the entry.
            if (list.Any(o => o?.Label == myLabel)) return;

            // Places the entry second, or first when the list is empty, since Min(1, 0) = 0.
            int insertAt = Math.Min(1, list.Count);
            list.Insert(insertAt, new FloatMenuOption(myLabel, () => { ext.putToMode = LSC_PutToMode.NearestStorage; }));

            // Wraps every other option's action so that choosing it resets the mode to Vanilla
            // before running the original action. Options without an action are left alone.
            for (int i = 0; i < list.Count; i++)
            {
                var opt = list[i];
                if (opt == null || opt.Label == myLabel) continue;
                var old = opt.action;
                if (old == null) continue;
                opt.action = () =>
                {
                    ext.putToMode = LSC_PutToMode.Vanilla;
                    old();
                };
            }
        }
    }

    [HarmonyPatch(typeof(Bill), "ExposeData")]
    public static class Patch_Bill_ExposeData_Ext
    {
        public static void Postfix(Bill __instance)
        {
            LSC_BillExtData ext = LSC_BillExt.GetOrCreate(__instance);
            Scribe_Values.Look(ref ext.putToMode, "lscPutToMode", LSC_PutToMode.Vanilla);
            Scribe_Values.Look(ref ext.takeFromMode, "lscTakeFromMode", LSC_TakeFromMode.Any);
            Scribe_Values.Look(ref ext.takeFromZoneId, "lscTakeFromZoneId", -1);
            Scribe_Values.Look(ref ext.takeFromGroupId, "lscTakeFromGroupId", -1);
        }
    }
}

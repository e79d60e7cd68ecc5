/*
 * Replaces the companion tool's check on whether one more thing may join a selection, when that
 * tool is present. Adding is allowed during single-cell selection, while Alt is held, or while
 * fewer things are selected than the configured limit.
 */
using HarmonyLib;
using System;
using System.Reflection;
using UnityEngine;
using Verse;

namespace LimitlessSelectionCont
{
    [HarmonyPatch]
    public static class Compat_AllowTool_SelectSimilar
    {
        static Type _designatorType;
        static MethodInfo _getSelectingSingleCell;

        // Harmony throws on a null target, so the class is skipped when AllowTool is absent.
        static bool Prepare() => AccessTools.TypeByName("AllowTool.Designator_SelectSimilar") != null;

        static MethodBase TargetMethod()
        {
            _designatorType = AccessTools.TypeByName("AllowTool.Designator_SelectSimilar");
            if (_designatorType == null) return null;
            _getSelectingSingleCell = AccessTools.PropertyGetter(_designatorType, "SelectingSingleCell");
            return AccessTools.Method(_designatorType, "SelectionLimitAllowsAdditionalThing");
        }

        static bool Prefix(object __instance, ref bool __result)
        {
            if (LSCMod.Settings == null) return true;
            int maxSel = LSCMod.Settings.maxSelection;
            // 0 means unlimited, and int.MaxValue makes the count comparison pass.
            if (maxSel <= 0) maxSel = int.MaxValue;

            bool altHeld = false;
            try { altHeld = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt); } catch { }

            bool singleCell = false;
            try { if (_getSelectingSingleCell != null) singleCell = (bool)_getSelectingSingleCell.Invoke(__instance, null); } catch { }

            __result = singleCell || altHeld || Find.Selector.NumSelected < maxSel;
            // Skips the original method, so only this result is used.
            return false;
        }
    }
}

/*
 * Narrows the game's ingredient check to the storage a bill's options name: one stockpile, or one
 * storage group.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace LimitlessSelectionCont
{
    public static class Patch_WorkGiver_DoBill_TakeFrom_FilterCandidates
    {
        public static void DoPatches(Harmony harmony)
        {
            // A postfix on the private IsUsableIngredient, so the game's own answer is worked out
            // first.
            harmony.Patch(AccessTools.Method(typeof(WorkGiver_DoBill), "IsUsableIngredient"),
                postfix: new HarmonyMethod(typeof(Patch_WorkGiver_DoBill_TakeFrom_FilterCandidates), nameof(Postfix)));
        }

        /// <summary>
        /// A false result, or a bill with no extension record, is left alone, as is any other
        /// take-from mode, so this can only turn true into false.
        /// </summary>
        private static void Postfix(Thing t, Bill bill, ref bool __result)
        {
            if (!__result || !LSC_BillExt.TryGet(bill, out LSC_BillExtData ext)) return;
            if (ext.takeFromMode == LSC_TakeFromMode.Zone)
            {
                // Zone mode: the thing must stand on a cell of the matching stockpile; if none is
                // found on the thing's map, everything is rejected.
                Zone_Stockpile zone = LSC_BillExt.ResolveZone(t.Map, ext.takeFromZoneId);
                __result = zone != null && zone.ContainsCell(t.Position);
            }
            else if (ext.takeFromMode == LSC_TakeFromMode.Group)
            {
                // Group mode: the slot group's parent must be a storage-group member whose group
                // loadID matches; a thing outside any slot group, or in an ungrouped one, is
                // rejected.
                __result = t.GetSlotGroup()?.parent is IStorageGroupMember member
                    && member.Group != null && member.Group.loadID == ext.takeFromGroupId;
            }
        }
    }
}

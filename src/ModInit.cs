/*
 * At startup, applies all attribute-declared Harmony patches, then a separately registered set,
 * and logs a load message.
 */
using HarmonyLib;
using Verse;

namespace LimitlessSelectionCont
{
    [StaticConstructorOnStartup]
    public static class ModInit
    {
        static ModInit()
        {
            var harmony = new Harmony("sk.limitlessselectioncont");
            harmony.PatchAll();
            Patch_WorkGiver_DoBill_TakeFrom_FilterCandidates.DoPatches(harmony);
            Log.Message("[LSC] loaded.");
        }
    }
}

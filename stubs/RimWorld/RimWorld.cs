/*
 * Stand-in for the game's RimWorld types the mod calls; the ingredient check says yes.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Verse;

namespace RimWorld
{
    public class Bill : IExposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ExposeData() { }
    }

    public class Zone_Stockpile : Zone { }

    public class WorkGiver_DoBill
    {
        /// <summary>
        /// Always true in this stub, unlike the game, which checks the thing against the bill's
        /// ingredient filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsUsableIngredient(Thing t, Bill bill) => true;
    }

    public class SlotGroup
    {
        public object parent;
        public List<IntVec3> cells = new List<IntVec3>();
    }

    public static class StoreUtility
    {
        public static SlotGroup GetSlotGroup(this Thing t) => t.Map?.slotGroups.Find(g => g.cells.Contains(t.Position));
    }

    public class StorageGroup
    {
        public int loadID;
    }

    public interface IStorageGroupMember
    {
        StorageGroup Group { get; }
    }
}

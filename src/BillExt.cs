/*
 * Attaches a small options record to each bill without changing the bill class, creating it on
 * first request and letting callers look it up later. A helper also finds a stockpile on a map by
 * its numeric ID.
 */
using RimWorld;
using System.Runtime.CompilerServices;

namespace LimitlessSelectionCont
{
    public enum LSC_PutToMode { Vanilla, NearestStorage }

    public enum LSC_TakeFromMode { Any, Zone, Group }

    public sealed class LSC_BillExtData
    {
        public LSC_PutToMode putToMode = LSC_PutToMode.Vanilla;
        public LSC_TakeFromMode takeFromMode = LSC_TakeFromMode.Any;
        /// <summary>
        /// -1 means no zone is chosen, and ResolveZone returns null for any negative ID.
        /// </summary>
        public int takeFromZoneId = -1;
        public int takeFromGroupId = -1;
    }

    public static class LSC_BillExt
    {
        /// <summary>
        /// Keys are held weakly, so an entry lasts only while its bill is still referenced
        /// elsewhere.
        /// </summary>
        private static readonly ConditionalWeakTable<Bill, LSC_BillExtData> Table
            = new ConditionalWeakTable<Bill, LSC_BillExtData>();

        public static LSC_BillExtData GetOrCreate(Bill bill)
        {
            if (bill == null) return null;
            return Table.GetValue(bill, _ => new LSC_BillExtData());
        }

        public static bool TryGet(Bill bill, out LSC_BillExtData data)
        {
            data = null;
            if (bill == null) return false;
            return Table.TryGetValue(bill, out data);
        }

        public static Zone_Stockpile ResolveZone(Verse.Map map, int zoneId)
        {
            if (map == null || zoneId < 0) return null;
            foreach (Verse.Zone z in map.zoneManager.AllZones)
                if (z is Zone_Stockpile zs && zs.ID == zoneId)
                    return zs;
            return null;
        }
    }
}

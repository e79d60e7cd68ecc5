/*
 * Stand-in for the AllowTool mod's select-similar tool: it selects the things one by one while
 * its limit check allows one more.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Verse;

namespace AllowTool
{
    public class Designator_SelectSimilar
    {
        public bool SelectingSingleCell { get; set; }

        // The tool's own answer, used when nothing patches it.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectionLimitAllowsAdditionalThing() => Find.Selector.NumSelected < 100;

        public void SelectSimilar(IEnumerable<Thing> similar)
        {
            foreach (Thing t in similar)
            {
                if (!SelectionLimitAllowsAdditionalThing()) break;
                Find.Selector.Select(t);
            }
            Log.Message($"[AllowTool] {Find.Selector.NumSelected} selected.");
        }
    }
}

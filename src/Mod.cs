/*
 * Loads the selection limit when the mod is constructed, exposes it through a static field, and
 * draws a slider page that edits and saves it. A value of 0 means no limit.
 */
using UnityEngine;
using Verse;

namespace LimitlessSelectionCont
{
    public class LSCMod : Mod
    {
        /// <summary>
        /// Static so that patches can read the limit; it is null until the constructor has run.
        /// </summary>
        public static LSCSettings Settings;

        private Vector2 _scrollPos = Vector2.zero;

        public LSCMod(ModContentPack content) : base(content)
        {
            Settings = GetSettings<LSCSettings>();
        }

        public override string SettingsCategory() => "Limitless Selection Cont.";

        public override void DoSettingsWindowContents(Rect inRect)
        {
            const float contentHeight = 400f;
            // Taking 16 from the width leaves room for the vertical scrollbar beside the
            // fixed-height content.
            var viewRect = new Rect(0f, 0f, inRect.width - 16f, contentHeight);
            Widgets.BeginScrollView(inRect, ref _scrollPos, viewRect);
            var list = new Listing_Standard();
            list.Begin(viewRect);
            list.Label("Selection limit (0 = unlimited)");
            Settings.maxSelection = Mathf.RoundToInt(list.Slider(Settings.maxSelection, 0f, 2000f));
            list.GapLine();
            list.Label($"Current: {(Settings.maxSelection == 0 ? "Unlimited" : Settings.maxSelection.ToString())}");
            list.End();
            Widgets.EndScrollView();
            // Saves each time the page is drawn, so edits persist without a separate save step.
            Settings.Write();
        }
    }

    public class LSCSettings : ModSettings
    {
        public int maxSelection = 200;

        public override void ExposeData()
        {
            Scribe_Values.Look(ref maxSelection, "maxSelection", 200);
        }
    }
}

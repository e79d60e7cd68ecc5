/*
 * One test a job, run as the game joins the mod: startup runs once with the AllowTool stand-in.
 */
using AllowTool;
using HarmonyLib;
using LimitlessSelectionCont;
using RimWorld;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModTests
{
    static ModTests()
    {
        // Keeps saved settings out of the shared temp folder.
        Scribe.SettingsFolder = Directory.CreateTempSubdirectory().FullName;
        RuntimeHelpers.RunClassConstructor(typeof(Designator_SelectSimilar).TypeHandle);
        RuntimeHelpers.RunClassConstructor(typeof(ModInit).TypeHandle);
    }

    [Fact]
    public void Startup_LoadsWithAndWithoutAllowTool()
    {
        // With no argument, only the mod's types load. The expected text shows the log line
        // printed right before the settings category.
        Assert.Contains("[LSC] loaded.\nLimitless Selection Cont.", RunExample(""));
        string present = RunExample(typeof(Designator_SelectSimilar).Assembly.Location);
        Assert.Contains("[LSC] loaded.", present);
        Assert.Contains("[AllowTool] 200 selected.", present);
    }

    [Fact]
    public void SettingsPage_SavesTheDraggedLimit()
    {
        // A fresh folder, so the page starts from defaults rather than from a value another test
        // saved.
        Scribe.SettingsFolder = Directory.CreateTempSubdirectory().FullName;
        var mod = new LSCMod(new ModContentPack());
        // No drag: the slider keeps its value, 200. Dragging to 750 changes it.
        Assert.Contains("Current: 200", Draw(mod, null));
        Assert.Contains("Current: 750", Draw(mod, 750f));
        // A new LSCMod has no cached settings object, so GetSettings called through it loads from
        // the file under SettingsFolder. A 750 there means the drag was written.
        new LSCMod(new ModContentPack());
        Assert.Equal(750, LSCMod.Settings.maxSelection);
        // A limit of 0 is shown as Unlimited.
        Assert.Contains("Current: Unlimited", Draw(mod, 0f));
    }

    [Fact]
    public void SelectSimilar_StopsAtTheLimitUnlessSingleCellAltOrUnlimited()
    {
        // Limit 3 against five things: a plain run stops at 3, while single-cell mode, a held Alt
        // key or a limit of 0 each let all 5 through.
        new LSCMod(new ModContentPack()).GetSettings<LSCSettings>().maxSelection = 3;
        Assert.Equal(3, SelectFive(false));
        Assert.Equal(5, SelectFive(true));
        Input.Held.Add(KeyCode.LeftAlt);
        Assert.Equal(5, SelectFive(false));
        // Input.Held is static, so the key must be released before the next case.
        Input.Held.Clear();
        LSCMod.Settings.maxSelection = 0;
        Assert.Equal(5, SelectFive(false));
    }

    [Fact]
    public void BillExt_KeepsOneRecordABillAndFindsStockpilesById()
    {
        var bill = new Bill();
        // The same bill always gives the same record, and a bill never touched has none.
        Assert.Same(LSC_BillExt.GetOrCreate(bill), LSC_BillExt.GetOrCreate(bill));
        Assert.False(LSC_BillExt.TryGet(new Bill(), out _));
        var map = new Map();
        var stockpile = new Zone_Stockpile { ID = 3 };
        // The plain Zone with ID 3 comes first, yet the stockpile is returned. An ID of -1 gives
        // null even though the unnumbered stockpile carries -1, and a missing 9 gives null too.
        map.zoneManager.AllZones.AddRange(new[] { new Zone { ID = 3 }, stockpile, new Zone_Stockpile() });
        Assert.Same(stockpile, LSC_BillExt.ResolveZone(map, 3));
        Assert.Null(LSC_BillExt.ResolveZone(map, -1));
        Assert.Null(LSC_BillExt.ResolveZone(map, 9));
    }

    [Fact]
    public void BillOptions_AreSavedAndLoadedWithTheBill()
    {
        var bill = new Bill();
        LSC_BillExtData ext = LSC_BillExt.GetOrCreate(bill);
        ext.putToMode = LSC_PutToMode.NearestStorage;
        ext.takeFromMode = LSC_TakeFromMode.Zone;
        ext.takeFromZoneId = 3;
        string path = Path.Combine(Scribe.SettingsFolder, "bill.xml");
        // The stub's Bill.ExposeData is empty, so the options reach the file only through code
        // hooked onto it.
        Scribe.Save(bill, path);
        var loaded = new Bill();
        Scribe.Load(loaded, path);
        Assert.True(LSC_BillExt.TryGet(loaded, out LSC_BillExtData back));
        Assert.Equal((ext.putToMode, ext.takeFromMode, 3), (back.putToMode, back.takeFromMode, back.takeFromZoneId));
    }

    [Fact]
    public void TakeFrom_KeepsOnlyThingsInTheChosenStorage()
    {
        var map = new Map();
        // Stockpile 3 covers x=1, and the shelf, in storage group 7, covers x=2.
        map.zoneManager.AllZones.Add(new Zone_Stockpile { ID = 3, cells = { new IntVec3 { x = 1 } } });
        var shelf = new Shelf { Group = new StorageGroup { loadID = 7 } };
        map.slotGroups.Add(new SlotGroup { parent = shelf, cells = { new IntVec3 { x = 2 } } });
        var inZone = new Thing { Map = map, Position = new IntVec3 { x = 1 } };
        var onShelf = new Thing { Map = map, Position = new IntVec3 { x = 2 } };
        var bill = new Bill();
        LSC_BillExtData ext = LSC_BillExt.GetOrCreate(bill);
        // With the default mode nothing is filtered, so the thing on the shelf passes.
        Assert.True(IsUsableIngredient(onShelf, bill));
        ext.takeFromMode = LSC_TakeFromMode.Zone;
        ext.takeFromZoneId = 3;
        Assert.True(IsUsableIngredient(inZone, bill));
        Assert.False(IsUsableIngredient(onShelf, bill));
        // No stockpile 4 exists on the map, so even the thing inside stockpile 3 is rejected.
        ext.takeFromZoneId = 4;
        Assert.False(IsUsableIngredient(inZone, bill));
        ext.takeFromMode = LSC_TakeFromMode.Group;
        ext.takeFromGroupId = 7;
        Assert.True(IsUsableIngredient(onShelf, bill));
        // inZone lies in no slot group, so GetSlotGroup gives null and the group check fails.
        Assert.False(IsUsableIngredient(inZone, bill));
    }

    private class Shelf : IStorageGroupMember
    {
        public StorageGroup Group { get; set; }
    }

    /// <summary>
    /// Invoked by reflection because the method is private; the call runs the patched method,
    /// postfix included.
    /// </summary>
    private static bool IsUsableIngredient(Thing t, Bill bill)
        => (bool)AccessTools.Method(typeof(WorkGiver_DoBill), "IsUsableIngredient").Invoke(null, new object[] { t, bill });

    private static int SelectFive(bool singleCell)
    {
        // A fresh Selector each call, so counts don't carry over between cases.
        Find.Selector = new Selector();
        new Designator_SelectSimilar { SelectingSingleCell = singleCell }.SelectSimilar(Enumerable.Range(0, 5).Select(i => new Thing()));
        return Find.Selector.NumSelected;
    }

    private static string Draw(Mod mod, float? drag)
    {
        var output = new StringWriter();
        // Output is not restored, so later console writes keep going to this writer.
        Console.SetOut(output);
        Listing_Standard.Drag = drag;
        mod.DoSettingsWindowContents(new Rect(0f, 0f, 600f, 400f));
        return output.ToString();
    }

    private static string RunExample(string arguments)
    {
        // Runs the example in a child process with its own TMPDIR, so on Unix Path.GetTempPath
        // there gives a new folder and the example starts with no saved settings.
        var start = new ProcessStartInfo("dotnet", "Example.dll " + arguments) { RedirectStandardOutput = true };
        start.Environment["TMPDIR"] = Directory.CreateTempSubdirectory().FullName;
        return Process.Start(start).StandardOutput.ReadToEnd();
    }
}

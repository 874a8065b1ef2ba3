// Job tests, one per job of JOBS.md: each drives the player (a separate process) with a user's commands and checks what it
// prints and saves; some seed the save with a state too long or too random to reach by playing. Jobs 19 and 25 (no UI) run in-process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GlobalData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

/// <summary>
/// xUnit builds a new JobTests for each test method and calls Dispose after it, so saves only holds
/// the folders that one test made, and no test sees another's save.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Every folder NewSave made, in order; NewSave returns the last one and Dispose deletes them
    /// all.
    /// </summary>
    readonly List<string> saves = new();

    // A fresh save folder with these entries in its playerprefs.json (see Seed).
    string NewSave(params (string, object)[] prefs)
    {
        // A new GUID in "N" form (32 hex digits, no hyphens) names the folder under the system
        // temp path, so tests running in parallel never share a save; FullName is the absolute
        // path recorded.
        saves.Add(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "penguin-job-" + Guid.NewGuid().ToString("N"))).FullName);
        // Seed writes playerprefs.json even with no prefs (an empty JSON object then), so Prefs
        // and Saved always find the file.
        Seed(saves[^1], prefs);
        return saves[^1];
    }

    /// <summary>
    /// The recursive delete removes each folder together with whatever the player wrote into it.
    /// </summary>
    public void Dispose() => saves.ForEach(save => Directory.Delete(save, true));

    // Runs the player on that save folder with these command lines; returns what it printed (no exception) and its screens.
    static string Play(string save, out string[] screens, params string[] commands)
    {
        // The printed text is cut into blocks, and those echoed for "screen" commands become the
        // screens, in order, so screens[0] answers the first "screen" in commands.
        string output = Play(save, commands);
        screens = Screens(output);
        return output;
    }

    static string Play(string save, params string[] commands)
    {
        // The player is started as "dotnet Player.dll" from the test's own output folder, with all
        // three streams redirected so commands can be fed in and everything printed checked.
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Player.dll")}\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        // This variable points the player at the folder NewSave made, so each run reads and writes
        // only that save.
        start.Environment["PERSISTENT_DATA_PATH"] = save;
        using Process player = Process.Start(start);
        // Both reads start before any command is written, so a player that prints a lot cannot
        // block on a full output or error pipe while the test is still writing, which would hang
        // both processes.
        var output = player.StandardOutput.ReadToEndAsync();
        var errors = player.StandardError.ReadToEndAsync();
        foreach (string command in commands) player.StandardInput.WriteLine(command);
        // Closing standard input ends the command list; the test then waits for the player to exit
        // on its own.
        player.StandardInput.Close();
        // After 60000 ms the whole process tree is killed and the test fails with a timeout
        // instead of hanging.
        if (!player.WaitForExit(60000)) { player.Kill(true); throw new TimeoutException("the player still runs after 60 s"); }
        // Error text is appended after all normal output, so the checks see error lines but not
        // where they fell among the commands.
        string printed = output.Result + errors.Result;
        // A line starting with either prefix fails every test that plays, since Lacks matches
        // prefixes.
        Lacks(printed, "Exception:", "Unhandled exception");
        return printed;
    }

    // Sets playerprefs.json entries: ints and strings as they are, objects as the JSON strings the game saves.
    static void Seed(string save, params (string key, object value)[] prefs)
    {
        // The file is read first, so entries written earlier, by NewSave or by the player, survive
        // and only the given keys change.
        string path = Path.Combine(save, "playerprefs.json");
        JObject all = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        // An int or string is stored as that JSON value; anything else, such as the anonymous
        // objects from World or Batch, is serialized and stored as a string holding JSON, so
        // ("HasAccelerateMotorScooter", 1) saves the number 1 while World(...) saves a string
        // starting {"idWorld":0, which Saved parses back.
        foreach (var (key, value) in prefs) all[key] = new JValue(value is int || value is string ? value : JsonConvert.SerializeObject(value));
        File.WriteAllText(path, all.ToString());
    }

    /// <summary>
    /// The whole prefs file as it is on disk once the player has exited.
    /// </summary>
    static JObject Prefs(string save) => JObject.Parse(File.ReadAllText(Path.Combine(save, "playerprefs.json")));

    /// <summary>
    /// A pref that holds a string of JSON, read back as an object; the key's value must be such a
    /// string.
    /// </summary>
    static JObject Saved(string save, string key) => JObject.Parse((string)Prefs(save)[key]);

    /// <summary>
    /// The current UTC time less the given seconds, in ticks (100 ns units) as a decimal string;
    /// the tests seed it as OfflineTimeLastTime and then expect the timers to have run that long.
    /// </summary>
    static string SecondsAgo(int seconds) => DateTime.UtcNow.AddSeconds(-seconds).Ticks.ToString();

    // World 0, the first `bought` of its 12 floaties bought and empty (Base0 holds a penguin of heldOrder, if any).
    static (string, object) World(int bought = 6, int coins = 0, int gems = 0, int maxOrder = -1, ulong maxGrid = 0, ulong arrived = 0, int heldOrder = -1) => ("World_0", new
    {
        idWorld = 0, isUnlocked = true, gems, coinsData = new { totalCoins = coins },
        roomData = new { mergeBases = Enumerable.Range(0, 12).Select(i => new { bought = i < bought, hasMergeable = i == 0 && heldOrder >= 0, mergeableOrder = Math.Max(heldOrder, 0), mergeableType = 0 }) },
        penguinsData = new { MaxUnlockedPenguinOrder = maxOrder, MaxGridPenguinsValue = maxGrid, ArrivedPenguinsValue = arrived },
    });

    // The saved batch: its countdown runs when it has no penguins, else they wait on the scooter.
    static (string, object) Batch(object batch, params object[] penguins) => ("CurrentBatch", new { batch, penguins });

    static readonly object Long = new { currentBatch = 10, batchTime = 100, maxBatchTime = 100 };   // from batch 10 on, AccelerateButton is on

    static string[] Repeat(string command, int times) => Enumerable.Repeat(command, times).ToArray();

    /// <summary>
    /// Tap commands for scooter penguins first to first + count - 1; Taps(4, 1) gives ScooterPingu1
    /// to ScooterPingu4.
    /// </summary>
    static string[] Taps(int count, int first = 0) => Enumerable.Range(first, count).Select(i => "tap ScooterPingu" + i).ToArray();

    /// <summary>
    /// The 0.3 s tick advances the player's clock after the click, before the next command reads
    /// what the button opened.
    /// </summary>
    static string[] Open(string button) => new[] { "click " + button, "tick 0.3" };

    static readonly string[] OpenAccelerator = Open("AccelerateButton"), FishTaps = Repeat("click ClaimButton", 10);

    // The output cut at each echoed command: ("", start-up lines), then (command, its lines).
    static List<(string cmd, string text)> Blocks(string output)
    {
        // The first block has an empty command and gathers all that is printed before the first
        // echoed command.
        var blocks = new List<(string cmd, string text)> { ("", "") };
        foreach (string line in Lines(output))
        {
            // line[2..] drops the "> " echo marker; every other line, with its newline put back,
            // joins the latest block, so "boot\n> screen\nCoinsText: 0" gives ("", "boot\n") and
            // ("screen", "CoinsText: 0\n").
            if (line.StartsWith("> ")) blocks.Add((line[2..], ""));
            else blocks[^1] = (blocks[^1].cmd, blocks[^1].text + line + "\n");
        }
        return blocks;
    }

    /// <summary>
    /// Only blocks whose command is exactly "screen" count, in the order they were sent.
    /// </summary>
    static string[] Screens(string output) => Blocks(output).Where(b => b.cmd == "screen").Select(b => b.text).ToArray();

    /// <summary>
    /// Carriage returns are dropped so output with Windows line endings splits into the same lines.
    /// </summary>
    static string[] Lines(string text) => text.Replace("\r", "").Split('\n');

    // The line is there (a line ending in * is a prefix).
    static bool Has(string text, string line) => line.EndsWith('*') ? Lines(text).Any(l => l.StartsWith(line[..^1])) : Lines(text).Contains(line);

    static void Shows(string text, params string[] lines)
    {
        // Every wanted line is checked and a failure prints the whole text; "BatchTimerText:
        // 59:5*" passes on any line starting "BatchTimerText: 59:5", such as 59:55.
        foreach (string line in lines) Assert.True(Has(text, line), $"no '{line}' in:\n{text}");
    }

    static void Lacks(string text, params string[] prefixes)
    {
        // Each argument is a prefix: the check fails if any line starts with it, so a trailing
        // space, as in "drag Base1 ", keeps it from matching a line for Base10.
        foreach (string prefix in prefixes) Assert.False(Has(text, prefix + "*"), $"'{prefix}' in:\n{text}");
    }

    // The text after "name: " on the first such line, or null.
    static string Value(string text, string name) => Lines(text).FirstOrDefault(l => l.StartsWith(name + ": "))?[(name.Length + 2)..];

    /// <summary>
    /// Counts lines starting with the prefix; Count(s, "tap ScooterPingu") is how many scooter
    /// penguins the screen lists.
    /// </summary>
    static int Count(string text, string prefix) => Lines(text).Count(l => l.StartsWith(prefix));

    // "mm:ss" or "hh:mm:ss" in seconds.
    static int Seconds(string time) => time.Split(':').Aggregate(0, (s, part) => s * 60 + int.Parse(part));

    // The bases holding a penguin or gift box, with its order.
    static Dictionary<string, int> Bases(string screen) => Lines(screen).Select(l => Regex.Match(l, @"^(?:drag|tap) (Base\d+) \(\w+ order (\d+)\)$"))
        .Where(m => m.Success).ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));

    // Collects the first batch (5 order-0 penguins, random bases) and quits: the bases they took and the free one.
    static (string[] full, string free) CollectFirstBatch(string save)
    {
        // The player runs to the end before the save is read, so the save holds what that run
        // left.
        Play(save, Taps(5));
        // Each base is paired with a name built from its index, so index 3 becomes "Base3", the
        // name the screen commands use.
        var bases = Saved(save, "World_0")["roomData"]["mergeBases"].Select((b, i) => (b, name: "Base" + i)).ToList();
        // Single throws unless exactly one bought base is empty; six bought floaties and five
        // collected penguins leave just one.
        return (bases.Where(x => (bool)x.b["hasMergeable"]).Select(x => x.name).ToArray(), bases.Single(x => (bool)x.b["bought"] && !(bool)x.b["hasMergeable"]).name);
    }

    [Fact]
    public void Job01_Start()
    {
        string save = NewSave();
        string output = Play(save, "screen", "call Fader GetInstanceID", "call LoadingSceneManager GetInstanceID");
        // l[9..^1] cuts the nine characters of "Loading: " and the last character, leaving the
        // number.
        int[] progress = Lines(output).Where(l => l.StartsWith("Loading: ")).Select(l => int.Parse(l[9..^1])).ToArray();
        Assert.Equal((0, 100), (progress.First(), progress.Last()));
        // OrderBy is a stable sort, so the array equals its sorted copy only if no value is
        // smaller than the one before it.
        Assert.Equal(progress.OrderBy(p => p), progress);
        // The fader faded out and turned itself off; the loading screen was unloaded.
        Shows(output, "Scenes: Boot, Game", "Error: no active object Fader", "Error: no active object LoadingSceneManager", "[Audio] music: segundaprueba");
        Shows(Screens(output)[0], "CoinsText: 0", "GemsText: 0", "tap ScooterPingu4");
        JObject world = Saved(save, "World_0");   // the first world, its floaties as the world's assets say
        Assert.Equal((0, 6), ((int)world["idWorld"], world["roomData"]["mergeBases"].Count(b => (bool)b["bought"])));
    }

    [Fact]
    public void Job02_BatchCountdown()
    {
        string save = NewSave(World(bought: 12, maxOrder: 5, maxGrid: 200),
            Batch(new { currentBatch = 9, batchTime = 3605, maxBatchTime = 3605, addedBatchTime = 5, currentBatchQuantity = 8.6, batchIncrease = 0.4 }));
        // The seeded 3605 s countdown shows as 01:00:05, then 59:55 after ten seconds; the 3600 s
        // tick runs it out so six penguins wait, Taps(6) collects them, and the final 61 s tick
        // outlasts the next 60 s countdown, leaving batch 11 and its waiting penguins in the save.
        Play(save, out var s, ["screen", "tick 10", "screen", "tick 3600", "screen", .. Taps(6), "screen", "tick 61"]);
        Shows(s[0], "BatchTimerText: 01:00:0*");
        Shows(s[1], "BatchTimerText: 59:5*");
        Assert.Equal(6, Count(s[2], "tap ScooterPingu"));   // batch 10 starts key batch 1: 6 penguins
        var data = Player.SceneBuilder.Data<BatchData>("BatchData");
        // Which base gets which penguin is random, so both sides are sorted before comparing; the
        // expected orders come from the same BatchData asset, with 200 and 5 as in the seed and
        // the count 6.
        Assert.Equal(data.GetBatchPenguins(200, 6, 5).OrderBy(o => o), Bases(s[3]).Values.OrderBy(o => o));
        JObject saved = Saved(save, "CurrentBatch");
        JToken batch = saved["batch"];
        Assert.Equal((11, 1), ((int)batch["currentBatch"], (int)batch["currentKeyBatch"]));
        Assert.Equal(70, (float)batch["maxBatchTime"], 3);   // 60 at key batch 1, then 10 more a batch
        Assert.Equal(data.GetBatchPenguins(200, 7, 5).OrderBy(o => o), saved["penguins"].Select(p => (int)p["order"]).OrderBy(o => o));   // 6.4 penguins: 7
        Assert.Equal(6.4, (float)batch["currentBatchQuantity"], 3);
    }

    [Fact]
    public void Job03_TapToReduceTimer()
    {
        string save = NewSave(Batch(Long));
        const string reduce = "click ReduceTimerButton", hand = "call ReduceTimerHand GetInstanceID";
        // s[0] is taken before the taps, s[1] after three taps, s[2] in the fisherman room and
        // s[3] back in the main room; the hand is looked up before any tap, after two and after
        // three.
        string output = Play(save, out var s, "screen", hand, reduce, reduce, hand, reduce, hand, "screen",
            "click GoToFishermanButton", "tick 0.5", "screen", "click GoToMainRoomButton", "tick 0.5", "screen");
        // Seconds reads "mm:ss" or "hh:mm:ss", so "01:40" gives 1 × 60 + 40 = 100 and "01:00:05"
        // gives 3605; drop is the countdown's loss across the three taps.
        int drop = Seconds(Value(s[0], "BatchTimerText")) - Seconds(Value(s[1], "BatchTimerText"));
        Assert.InRange(drop, 4, 5);   // 3 taps and 1.25 s
        // Only the third lookup, after the third tap, may report no active object, so the hand
        // must stay up through the first two taps.
        Assert.Equal(new[] { false, false, true }, Blocks(output).Where(b => b.cmd == hand).Select(b => b.text.Contains("no active object")));
        Assert.Equal(3, (int)Prefs(save)["AccelerateTapTutorial"]);
        Shows(s[1], "button ReduceTimerButton: on");
        Lacks(s[2], "button ReduceTimerButton");
        Shows(s[3], "button ReduceTimerButton: on");
    }

    [Fact]
    public void Job04_AccelerateWithGems()
    {
        string save = NewSave(World(gems: 7), Batch(Long));
        // Missions is opened first so the accelerate popup covers MissionsUI; the first gem click
        // pays 5 of the 7 gems, Taps(5) collects the batch it brought, and the second gem click,
        // with only 2 gems, must open the gem shop instead.
        string output = Play(save, out var s, [.. Open("MissionsButton"), .. OpenAccelerator, "screen", "click AdButton", "click GemButton", "tick 3", "screen",
            .. Taps(5), .. OpenAccelerator, "click GemButton", "tick 0.3", "screen"]);
        Shows(s[0], "screens: AcceleratorPopUp", "AcceleratorPriceText: 5", "AcceleratorTimeText: 01:3*", "AcceleratorAdsText: 0",
            "button AdButton: disabled ad_button_blocked", "button GemButton: on gem_button");
        Shows(output, "Error: AdButton is disabled");   // no ads left: the click does nothing
        Shows(s[1], "screens: MissionsUI", "GemsText: 2", "tap ScooterPingu4");   // closed, back to the screen it covered; the next batch is here
        Shows(output, "[Analytics] accelerate_batch currency=Diamonds, seconds=9*");
        Shows(s[2], "screens: IAPPopUp", "GemsText: 2");   // too few gems

        // Accelerated already (the app closed right after): paying does nothing until the next batch.
        string screen = Screens(Play(NewSave(World(gems: 7), Batch(Long), ("HasAccelerateMotorScooter", 1)), [.. OpenAccelerator, "click GemButton", "tick 1", "screen"]))[0];
        Shows(screen, "screens: AcceleratorPopUp", "GemsText: 7", "BatchTimerText: 01:3*");

        // The popup was opened and closed: the timer's end leaves the screen that is open now.
        screen = Screens(Play(NewSave(Batch(new { currentBatch = 10, batchTime = 3, maxBatchTime = 100 })),
            [.. OpenAccelerator, "click AcceleratorCloseButton", .. Open("MissionsButton"), "tick 3", "screen"]))[0];
        Shows(screen, "screens: MissionsUI", "BatchTimerText: 00:00");
    }

    [Fact]
    public void Job05_AccelerateWithAd()
    {
        // Three ads are left; Advertisement.Show calls resultCallback with Finished at once, so
        // one click within the 0.5 s tick finishes the ad and its acceleration, and the count then
        // reads 2.
        string save = NewSave(Batch(new { currentBatch = 10, currentKeyBatch = 1, currentAdsToAccelerate = 3, batchTime = 100, maxBatchTime = 100, addedBatchTime = 10 }));
        string output = Play(save, out var s, [.. OpenAccelerator, "screen", "click AdButton", "tick 0.5", "screen",
            .. Taps(5), .. OpenAccelerator, "screen"]);
        Shows(s[0], "AcceleratorAdsText: 3", "button AdButton: on ad_button");
        Shows(output, "[Ads] rewarded ad shown: rewardedVideo", "[Analytics] accelerate_batch currency=SeeAd*");
        Shows(s[1], "screens: ", "tap ScooterPingu4");
        Shows(s[2], "screens: AcceleratorPopUp", "AcceleratorAdsText: 2");
    }

    [Fact]
    public void Job06_CollectPenguins()
    {
        // The first tap lands one penguin and one coin, Taps(4, 1) collects the other four, and
        // after 5.5 s the next batch's first two taps meet a grid with a single free base.
        Play(NewSave(), out var s, ["tap ScooterPingu0", "screen", .. Taps(4, 1), "screen", "tick 5.5", .. Taps(2), "screen"]);
        Shows(s[0], "CoinsText: 1", "tap ScooterPingu1");
        Lacks(s[0], "tap ScooterPingu0");
        // The timer line may be absent or read 00:00; the pattern accepts either.
        Assert.True(Value(s[0], "BatchTimerText") is null or "00:00", s[0]);   // no countdown while penguins wait
        // Bases reads lines such as "drag Base3 (Character order 0)" as Base3 → 0; here exactly
        // one base, holding order 0, is expected.
        Assert.Equal(new[] { 0 }, Bases(s[0]).Values);
        Shows(s[1], "CoinsText: 5", "BatchTimerText: 00:04");
        // Batch 2: the first penguin takes the last free base, the next one stays on the scooter.
        Shows(s[2], "CoinsText: 6", "tap ScooterPingu1");
        Lacks(s[2], "tap ScooterPingu0");
        Assert.Equal(6, Bases(s[2]).Count);
    }

    [Fact]
    public void Job07_Merge()
    {
        string save = NewSave();
        var (full, free) = CollectFirstBatch(save);
        // full[0] onto full[1], both order 0, merges them; full[2] (order 0) onto full[1] (now
        // order 1) swaps them; full[3] onto the free base moves it there.
        Play(save, out var s, $"drag {full[0]} {full[1]}", "tick 0.5", "screen",
            $"drag {full[2]} {full[1]}", "tick 0.5", "screen", $"drag {full[3]} {free}", "tick 0.5", "screen");
        Shows(s[0], $"drag {full[1]} (Character order 1)");   // merged
        // The trailing space keeps this prefix from matching a longer base name, as Base1 would
        // match Base10.
        Lacks(s[0], $"drag {full[0]} ");
        Shows(s[1], $"drag {full[2]} (Character order 1)", $"drag {full[1]} (Character order 0)");   // swapped
        Shows(s[2], $"drag {free} (Character order 0)");   // moved
        Lacks(s[2], $"drag {full[3]} ");
    }

    [Fact]
    public void Job08_FloatieUnlock()
    {
        string save = NewSave();
        var (full, _) = CollectFirstBatch(save);   // grid value 5; merges keep it
        // After the two merges three of the six bases hold penguins, so two taps and then one fill
        // the grid; NewPinguCloseButton closes the popup the first order-1 merge brings up, and
        // the 6 s tick brings the next batch.
        string output = Play(save, out var s, [$"drag {full[0]} {full[1]}", $"drag {full[2]} {full[3]}", "tick 0.5", "click NewPinguCloseButton", "tick 6",
            .. Taps(2), "screen", "tap ScooterPingu2", "screen", "tap ScooterPingu3", "screen", "click NewFloatieOkButton", "tick 0.5", "tap ScooterPingu3", "screen"]);
        Shows(s[0], "screens: ");   // 7
        Shows(s[1], "screens: NewFloatieUI");   // 8
        Shows(output, "[Analytics] unlock_floatie floatie=0, world=0");
        Shows(s[2], "tap ScooterPingu3");   // grid full: the new floatie is not bought yet
        Shows(s[3], "drag Base6 (Character order 0)");
        // The seventh base must be saved as bought once NewFloatieOkButton was clicked.
        Assert.True((bool)Saved(save, "World_0")["roomData"]["mergeBases"][6]["bought"]);
    }

    [Fact]
    public void Job09_NewPenguin()
    {
        string save = NewSave();
        // Bases keeps the screen's line order, so full[0] to full[3] are four of the five bases
        // holding order-0 penguins.
        string first = Screens(Play(save, [.. Taps(5), "screen"]))[0];
        Shows(first, "screens: ");   // order 0 never shows it
        string[] full = Bases(first).Keys.ToArray();
        string output = Play(save, out var s, $"drag {full[0]} {full[1]}", "tick 0.5", "screen", "click NewPinguCloseButton", "tick 0.3",
            $"drag {full[2]} {full[3]}", "tick 0.5", "screen");
        Shows(s[0], "screens: NewPinguUI", "NewPinguName: Pingurrito");
        // Assert.Single with a value passes only if exactly one line equals it, so the second
        // order-1 merge must not report the unlock again.
        Assert.Single(Lines(output), "[Analytics] unlock_penguin penguin_id=1, order=1, world=0");
        Shows(s[1], "screens: ");   // order 1 again: not new
    }

    [Fact]
    public void Job10_Sell()
    {
        string save = NewSave();
        // order is that penguin's screen-line prefix, trailing space included, used to check
        // whether it is still listed.
        string penguin = CollectFirstBatch(save).full[0], order = $"drag {penguin} ";
        // The first drag is cancelled and the second confirmed; the coins are checked right after
        // the sale and 3 s later, then the bin's tooltip on a tap and its absence once the store
        // covers the room.
        string output = Play(save, out var s, [$"drag {penguin} RecycleBin", "tick 0.3", "screen", "click TrashcanCancelButton", "tick 0.3", "screen",
            $"drag {penguin} RecycleBin", "tick 0.3", "click TrashcanConfirmButton", "screen", "tick 3", "screen",
            "tap RecycleBin", "tick 0.2", "screen", .. Open("StoreButton"), "screen"]);
        Shows(s[0], "screens: TrashcanPopup", "TrashcanPriceText: 5");
        Shows(s[1], "screens: ", order + "*");
        Shows(s[2], "CoinsText: 5");   // the coins are still on their way
        Lacks(s[2], order);
        Shows(s[3], "CoinsText: 10");
        Shows(output, "[Analytics] sell_penguin penguin_id=0, order=0*");
        Shows(s[4], "RecycleBinToolTipText: Drag a penguin here to sell it");
        Lacks(s[5], "RecycleBinToolTipText");

        // The coins land after the sold penguin is back from its pool as a new order-0 arrival: 10 for the sale, 1 for the arrival.
        string screen = Screens(Play(NewSave(World(maxOrder: 1, heldOrder: 1)), "drag Base0 RecycleBin", "tick 0.3", "click TrashcanConfirmButton",
            "tap ScooterPingu0", "tick 3", "screen"))[0];
        Shows(screen, "CoinsText: 11");
    }

    [Fact]
    public void Job11_PenguinStore()
    {
        string save = NewSave(World(bought: 1, coins: 50, gems: 10, maxOrder: 4));   // one floatie: the box goes to Base0
        string output = Play(save, out var s, [.. Open("StoreButton"), "screen", "click StoreSlot0_1BuyButton", "tick 3", "screen",
            "click StoreSlot0_0BuyButton", "screen", "tick 2", "screen", "click StoreBackButton", "tick 0.3", "tap Base0", "screen"]);
        // Slot 0_2 costs 80, more than the 50 coins, hence its disabled coin sprite.
        Shows(s[0], "StoreCategory0Title: Classic", "StoreSlot0_1Name: Pingurrito", "StoreSlot0_1Price: 40", "button StoreSlot0_1BuyButton: on coin_button",
            "StoreSlot0_2Price: 80", "button StoreSlot0_2BuyButton: on coin_button_disabled",
            "StoreSlot0_3Price: 6", "button StoreSlot0_3BuyButton: on diamond_button", "StoreSlot1_1Unknown: ???");   // order 3 costs gems; 5 is locked
        Lacks(s[0], "StoreSlot1_1Name");
        Shows(s[1], "CoinsText: 10", "tap Base0 (GiftBox order 1)");
        Shows(output, "[Analytics] buy_penguin penguin_id=1, order=1, world=0, currency=Coins*");
        Shows(s[2], "StoreSlot0_0Price: Full grid*", "button StoreSlot0_0BuyButton: disabled full_grid_button");
        // After 40 of the 50 coins went on slot 0_1, the 10 left are below slot 0_0's price of 20,
        // so its button shows the disabled coin sprite once the full-grid label is gone.
        Shows(s[3], "StoreSlot0_0Price: 20", "button StoreSlot0_0BuyButton: on coin_button_disabled");   // 2 s later
        Shows(s[4], "drag Base0 (Character order 1)");
    }

    [Fact]
    public void Job12_Pingudex()
    {
        string save = NewSave(World(maxOrder: 4));
        // With maxOrder 4, DexPingu1_0 must show as known (no Unknown line) and DexPingu1_1 as
        // unknown; clicking the known one opens its card over the dex.
        string output = Play(save, out var s, [.. Open("PingudexButton"), "screen", "click DexPingu1_0", "tick 1", "screen"]);
        Shows(s[0], "screens: PingudexUI", "DexCategory0Title: Classic", "DexCategory1Title: Sporty", "DexCategory2Title: ???", "DexPingu1_1Unknown: ?");
        Lacks(s[0], "DexPingu0_3Unknown", "DexPingu1_0Unknown");
        Shows(s[1], "screens: PingudexUI, PinguCardUI");
        Shows(output, "FINISH SHOW PINGUCARD ANIMATION");
    }

    [Fact]
    public void Job13_CurrenciesAndIAP()
    {
        string save = NewSave(World(gems: 2));
        const string convert = "click ConvertGemsButton";
        // The Buy10GemsButton purchase is declined, so gems stay 2; each convert click then trades
        // 1 gem for 100 coins, and at 0 gems the button turns off.
        string output = Play(save, out var s, [.. Open("ShopButton"), "screen", "click Buy10GemsButton", "tick 3", "screen",
            convert, "tick 3", "screen", convert, "tick 3", "screen"]);
        Shows(s[0], "screens: IAPPopUp", "CoinsText: 0", "GemsText: 2", "button ConvertGemsButton: on");
        Shows(output, "[IAP] purchase of Buy10Gems declined (store stand-in)");
        Shows(s[1], "GemsText: 2");
        Shows(s[2], "CoinsText: 100", "GemsText: 1", "button ConvertGemsButton: on");
        Shows(s[3], "CoinsText: 200", "GemsText: 0", "button ConvertGemsButton: off");
    }

    [Fact]
    public void Job14_Fisherman()
    {
        // Every collectible found, no puzzle piece left: coins are all that can be won.
        string save = NewSave(World(gems: 20), ("Collectibles", Enumerable.Range(0, 6).Select(i => new { collectibleId = i, isPending = false })),
            ("Puzzles", new { puzzles = new[] { new { puzzleName = "Iceberg" }, new { puzzleName = "Igloo" } }, remainingPiecesAmount = 0 }));
        // Claiming right after StartFishing must fail; the first SecureCoinsButton click asks for
        // 2 gems and the second pays them, 20 to 18.
        string output = Play(save, out var s, "click GoToFishermanButton", "tick 0.3", "screen", "click StartFishingButton", "click ClaimButton", "tick 1", "screen",
            "click SecureCoinsButton", "screen", "click SecureCoinsButton", "tick 3", "screen");
        Shows(s[0], "button StartFishingButton: on", "button SecureCoinsButton: on reward_button",
            "button SecureCollectibleButton: off reward_button", "button SecurePuzzleButton: off reward_button");
        Shows(s[1], "FishermanTimeText: 01:59:59");
        Lacks(s[1], "button StartFishingButton");
        Shows(output, "Error: no active object ClaimButton");   // no claim before the timer ends
        Shows(s[2], "button SecureCoinsButton: on reward_button_asking", "SecureCoinsPrice: 2");
        Shows(s[3], "button SecureCoinsButton: disabled reward_button", "GemsText: 18");

        Seed(save, ("OfflineTimeLastTime", SecondsAgo(7190)));   // two hours minus ten seconds later
        // Each roll claims ten times, waits 3 s, shows a screen, accelerates the fisherman and
        // shows another; over nine rolls screens 2, 4, …, 18 follow the claims and 3, 5, …, 19 the
        // accelerations.
        string[] roll = [.. FishTaps, "tick 3", "screen", "click AccelerateFishermanButton", "tick 1.5", "screen"];
        // Of the seeded 7200 s timer, 7190 s have passed, so the first screen shows 00:00:0x and
        // the 12 s tick ends it before the rolls.
        Play(save, out s, ["click GoToFishermanButton", "tick 0.3", "screen", "tick 12", "screen", .. Enumerable.Repeat(roll, 9).SelectMany(r => r)]);
        Shows(s[0], "FishermanTimeText: 00:00:0*");
        // At the timer's end a puzzle piece and a collectible still cannot be won.
        Shows(s[1], "button ClaimButton: on", "button SecureCollectibleButton: off reward_button", "button SecurePuzzleButton: off reward_button");
        Shows(s[2], "FishermanTimeText: 01:59:5*");   // fishing again
        // The first acceleration costs 2 gems, 18 to 16.
        Shows(s[3], "GemsText: 16", "button ClaimButton: on");
        int coins = 0;
        // Each claim's "xN" reward text must lie in 50..150 and add exactly N to the coins shown,
        // so CoinsText is the running sum of the rewards.
        for (int i = 2; i < s.Length; i += 2)   // the secured coins, then 8 rolls: coins, the only type that can be won
        {
            int reward = int.Parse(Value(s[i], "RewardAmountText").TrimStart('x'));
            Assert.InRange(reward, 50, 150);
            Shows(s[i], "CoinsText: " + (coins += reward));
        }
    }

    [Fact]
    public void Job15_Collectibles()
    {
        // Batch 3 with spawnCollectibleInScooter set must put a collectible on the scooter at
        // start-up.
        string save = NewSave(Batch(new { currentBatch = 3, batchTime = 100, maxBatchTime = 100, spawnCollectibleInScooter = true }));
        Play(save, out var s, "screen", "tap CollectibleInScooter", "tick 0.3", "screen");
        Shows(s[0], "tap CollectibleInScooter");
        Lacks(s[0], "PendingCollectiblesCount");
        Shows(s[1], "PendingCollectiblesCount: 1", "button PendingCollectiblesButton(Clone): on");
        Lacks(s[1], "tap CollectibleInScooter");
        // The Collectibles pref is a string holding a JSON array; one entry, still pending, is
        // expected.
        var found = JArray.Parse((string)Prefs(save)["Collectibles"]);
        Assert.True(found.Count == 1 && (bool)found[0]["isPending"], found.ToString());
    }

    [Fact]
    public void Job16_PuzzlePieces()
    {
        // One of the 18 pieces rides a penguin on the scooter; the fisherman's and the finished mission's rewards are pieces.
        object claimed = new { goalAmount = 1, currentAmount = 1, hasClaimedReward = true };
        // Two puzzles of nine pieces make 18, and 17 remain because the scooter penguin carries
        // one; the fisherman with remainingTime 0 and the mission whose three sub-missions are all
        // claimed both hold a piece.
        string save = NewSave(Batch(Long, new { hasPuzzlePiece = true, order = 0, penguinPrice = 1, id = 0, type = 0 }), ("HasUsedFisherman", 1),
            ("FishermanInfo", new { remainingTime = 0, rewardInfo = new { rewardType = (int)RewardsType.PuzzlePiece } }),
            ("Puzzles", new { puzzles = new[] { "Iceberg", "Igloo" }.Select(n => new { puzzleName = n, puzzlePieces = Enumerable.Range(0, 9).Select(i => new { index = i }) }), remainingPiecesAmount = 17 }),
            ("CurrentMission", new { subMissions = new[] { claimed, claimed, claimed }, remainingTime = 3600, rewardType = (int)RewardsType.PuzzlePiece, rewardAmount = 1 }));
        Play(save);   // a restart with the piece still on the scooter counts nothing
        Assert.Equal(17, (int)Saved(save, "Puzzles")["remainingPiecesAmount"]);
        // The penguin tap, the ten claims at the fisherman and the mission claim must each add one
        // pending piece.
        Play(save, out var s, ["screen", "tap ScooterPingu0", "tick 0.3", "screen", "click GoToFishermanButton", .. FishTaps, "tick 0.3", "screen",
            "click GoToMainRoomButton", .. Open("MissionsButton"), "click MissionsClaimButton", "tick 0.3", "screen"]);
        Lacks(s[0], "PendingPuzzlesCount");
        Shows(s[1], "PendingPuzzlesCount: 1", "button PendingPuzzlesButton(Clone): on");   // from the penguin
        Shows(s[2], "PendingPuzzlesCount: 2", "RewardAmountText: x1");   // from the fisherman
        Shows(s[3], "PendingPuzzlesCount: 3");   // from the mission
        JObject puzzles = Saved(save, "Puzzles");
        // The scooter piece was already out of the 17, so only the fisherman's and the mission's
        // pieces lower it, to 15, while three pieces end up pending across both puzzles.
        Assert.Equal((15, 3), ((int)puzzles["remainingPiecesAmount"], puzzles["puzzles"].Sum(p => p["pendingPieces"].Count())));
    }

    [Fact]
    public void Job17_Sparkles()
    {
        // After 65 s all four sparkle positions are filled; tapping one leaves three, its reward
        // shows 3 s later, and 16 s more refill the freed position.
        Play(NewSave(), out var s, "tick 65", "screen", "tap Sparkle", "screen", "tick 3", "screen", "tick 16", "screen");
        Assert.Equal(4, Count(s[0], "tap Sparkle"));   // every position taken
        Assert.Equal(3, Count(s[1], "tap Sparkle"));
        // The reward is random: 10 to 30 coins, one pending puzzle piece or one pending
        // collectible, and any of them passes.
        Assert.True(int.Parse(Value(s[2], "CoinsText")) is >= 10 and <= 30 || Has(s[2], "PendingPuzzlesCount: 1")
            || Has(s[2], "PendingCollectiblesCount: 1"), s[2]);
        Assert.Equal(4, Count(s[3], "tap Sparkle"));   // its position was freed
    }

    [Fact]
    public void Job18_Missions()
    {
        // Builds one seeded sub-mission; the enums are saved as their int values.
        object Sub(int difficulty, MissionsType type, int goal, RewardsType reward, int amount) =>
            new { difficulty, missionType = (int)type, goalAmount = goal, rewardType = (int)reward, rewardAmount = amount };
        // Five order-0 penguins wait on the scooter, the mission has run 600 s offline, and its
        // sub-missions ask for five collected penguins, one acceleration and one fisherman gift.
        string save = NewSave(World(gems: 7), Batch(Long, Enumerable.Range(0, 5).Select(id => new { order = 0, penguinPrice = 1, id }).ToArray()),
            ("OfflineTimeLastTime", SecondsAgo(600)), ("CurrentMission", new
        {
            subMissions = new[] { Sub(0, MissionsType.CollectPenguins, 5, RewardsType.Coins, 50), Sub(1, MissionsType.AccelerateBatch, 1, RewardsType.Gems, 1),
                Sub(2, MissionsType.CollectFishermanGift, 1, RewardsType.Gems, 5) }, remainingTime = 3600, rewardType = (int)RewardsType.Gems, rewardAmount = 7,
        }));
        string[] open = [.. Open("MissionsButton"), "screen"];
        // The run collects the five penguins, pays one acceleration with gems, starts, accelerates
        // and claims at the fisherman, then reopens Missions; the main claim is tried once too
        // early and sub-mission 1 is claimed twice.
        string output = Play(save, out var s, [.. open, "click MissionsBackButton", .. Taps(5), .. OpenAccelerator, "click GemButton",
            "click GoToFishermanButton", "click StartFishingButton", "click AccelerateFishermanButton", .. FishTaps, "click GoToMainRoomButton", .. open,
            "click SubMission0ClaimButton", "click SubMission1ClaimButton", "click MissionsClaimButton", "click SubMission1ClaimButton", "click SubMission2ClaimButton", "screen",
            "click MissionsClaimButton", "tick 3", "screen"]);
        // The main claim before all three, and a sub-mission claimed twice, do nothing.
        Shows(output, "Error: MissionsClaimButton is off", "Error: SubMission1ClaimButton is off");
        // The 3600 s mission less the 600 s offline leaves 3000; the range allows for the seconds
        // the run itself takes.
        Assert.InRange(Seconds(Value(s[0], "MissionsTimeText")), 2990, 2999);   // 10 minutes ran offline
        Shows(s[0], "MissionsCounterText: 0/3", "SubMission0Description: Collect 5 penguins", "SubMission0Counter: 0/5", "button MissionsClaimButton: off");
        Shows(s[1], "SubMission0Counter: 5/5", "SubMission1Counter: 1/1", "SubMission2Counter: 1/1", "button MissionsClaimButton: off",
            "button SubMission0ClaimButton: on", "button SubMission1ClaimButton: on", "button SubMission2ClaimButton: on");
        Shows(s[2], "MissionsCounterText: 3/3", "button MissionsClaimButton: on", "button SubMission2ClaimButton: off");
        // Gems: 7 - 5 (acceleration) - 2 (fisherman) + 1 + 5 (sub-missions) + 7 (mission); then a new mission.
        Shows(s[3], "GemsText: 13", "MissionsCounterText: 0/3");
        // A new mission starts with its full 3600 s, less the time that ran during the final tick.
        Assert.InRange(Seconds(Value(s[3], "MissionsTimeText")), 3590, 3600);
        string[][] drawable = [["Collect 5 penguins", "Collect 1 sparkles"], ["Collect 2 batches", "Accelerate the penguins 1 times"],
            ["Collect the fisherman gits 1 times", "Collect 1 puzzle pieces", "Collect 1 toys"]];   // MissionsData.json by difficulty
        for (int i = 0; i < 3; i++) Assert.Contains(Value(s[3], $"SubMission{i}Description"), drawable[i]);
    }

    [Fact]
    public void Job20_Upgrades()
    {
        string save = NewSave(World(coins: 1000, gems: 12));
        const string boostCoins = "call UpgradeCoinsBoost PurchaseUpgrade Coins", boostGems = "call UpgradeCoinsBoost PurchaseUpgrade Diamonds",
            scooterAd = "call UpgradeFastScooter PurchaseUpgrade SeeAd";
        // The Coins purchase of UpgradeFastScooter between the ads counts toward its activations,
        // so the third ad is the fourth purchase and is refused, and after 300 s an ad works
        // again.
        string output = Play(save, boostCoins, boostCoins, boostCoins, boostGems, boostGems,
            scooterAd, "call UpgradeFastScooter PurchaseUpgrade Coins", scooterAd, scooterAd, "tick 300", scooterAd, "tick 3", "screen");
        var blocks = Blocks(output);
        // For each time the command was sent, in order, whether its output block says it could not
        // be bought.
        bool[] Refused(string command) => blocks.Where(b => b.cmd == command).Select(b => b.text.Contains("cant be purchased")).ToArray();
        Assert.Equal(new[] { false, false, true }, Refused(boostCoins));   // 100, 500, then 2000 > 400
        Assert.Equal(new[] { false, true }, Refused(boostGems));   // the last level for 10 gems, then none left
        Assert.Contains("max level for upgrade is reached", blocks.Last(b => b.cmd == boostGems).text);
        Lacks(output, "Error: Something wrong");   // no level past the last one is read
        Assert.Equal(new[] { false, false, true, false }, Refused(scooterAd));   // 3 activations at most; 300 s later one is free
        Shows(Screens(output)[0], "CoinsText: 200", "GemsText: 2");   // 1000 - 100 - 500 - 200; 12 - 10
    }

    [Fact]
    public void Job21_Settings()
    {
        string save = NewSave();
        string[] open = [.. Open("MenuButton"), .. Open("SettingsButton"), "screen"];
        string output = Play(save, out var s, [.. open, "click MusicButton", "click FxButton", "screen"]);
        Shows(s[0], "screens: SettingsUI", "button MusicButton: on button_on", "button FxButton: on button_on");
        Shows(Blocks(output).Single(b => b.cmd == "click MusicButton").text, "[Audio] music stopped");
        Shows(s[1], "button MusicButton: on button_off", "button FxButton: on button_off");
        // Turning both off must save both options as 0.
        Assert.Equal((0, 0), ((int)Prefs(save)["MusicOption"], (int)Prefs(save)["FXOption"]));

        // The second run starts from that save, so both options start off and the first music
        // click turns music back on.
        output = Play(save, out s, [.. open, "click MusicButton", "screen"]);
        Lacks(Blocks(output)[0].text, "[Audio] music");   // starts silent
        Shows(s[0], "button MusicButton: on button_off", "button FxButton: on button_off");
        Shows(Blocks(output).Single(b => b.cmd == "click MusicButton").text, "[Audio] music: segundaprueba");
        Shows(s[1], "button MusicButton: on button_on");
    }

    [Fact]
    public void Job22_Menus()
    {
        string save = NewSave(World(coins: 500));
        var menus = new[] { ("Store", "PenguinStoreUI", "StoreBackButton"), ("Pingudex", "PingudexUI", "PingudexBackButton"),
            ("Missions", "MissionsUI", "MissionsBackButton"), ("Shop", "IAPPopUp", "IAPCloseButton"), ("Menu", "MENUPopup", "MenuCloseButton") };
        const string secret = "click DeleteSaveButton";
        // Each menu adds six commands (open, wait, screen, close, wait, screen), so menu i's open
        // screen is s[2i] and its closed one s[2i+1]; then come 14 DeleteSaveButton clicks, a 2 s
        // pause and one more click.
        string output = Play(save, out var s, [.. menus.SelectMany(m => new[] { $"click {m.Item1}Button", "tick 0.3", "screen", "click " + m.Item3, "tick 0.3", "screen" }),
            .. Open("MenuButton"), "click CloseAllButton", .. Repeat(secret, 14), "tick 2", secret]);
        for (int i = 0; i < menus.Length; i++)
        {
            Shows(s[2 * i], "screens: " + menus[i].Item2);
            Shows(s[2 * i + 1], "screens: ");
        }
        Shows(output, "On Clicked close all button");
        Assert.Equal(500, (int)Saved(save, "World_0")["coinsData"]["totalCoins"]);   // 14 taps, a pause, 1 tap: kept

        // Fifteen clicks with no pause must delete the save: World_0 leaves the prefs and the next
        // run starts with 0 coins.
        Play(save, [.. Open("MenuButton"), .. Repeat(secret, 15)]);
        Assert.Null(Prefs(save)["World_0"]);
        Shows(Screens(Play(save, "screen"))[0], "CoinsText: 0");
    }

    [Fact]
    public void Job23_CameraRooms()
    {
        Play(NewSave(), out var s, "screen", "click GoToFishermanButton", "screen", "click GoToMainRoomButton", "screen");
        // Buttons that must be on in their own room and absent in the other.
        string[] main = { "button StoreButton", "button GoToFishermanButton" }, fisherman = { "button StartFishingButton", "button GoToMainRoomButton" };
        // Screens 0 and 2 are in the main room, before and after the visit; screen 1 is at the
        // fisherman.
        foreach (int i in new[] { 0, 2 })
        {
            Shows(s[i], main.Select(b => b + ": on").ToArray());
            Lacks(s[i], fisherman);
        }
        Shows(s[1], fisherman.Select(b => b + ": on").ToArray());
        Lacks(s[1], main);
    }

    [Fact]
    public void Job24_SaveAndOfflineTime()
    {
        // Past the first floatie unlock (grid value 8, Base6 bought): the restored penguins must not look like new arrivals.
        string save = NewSave(World(bought: 7, gems: 3, maxGrid: 8, arrived: 8));
        // The first run collects five penguins, starts fishing and opens Missions; its screen is
        // the state the second run must restore.
        string before = Screens(Play(save, [.. Taps(5), "click GoToFishermanButton", "click StartFishingButton", "click GoToMainRoomButton",
            .. Open("MissionsButton"), "screen"]))[0];
        // Ten minutes are made to pass between the two runs.
        Seed(save, ("OfflineTimeLastTime", SecondsAgo(600)));
        string[] after = Screens(Play(save, [.. Open("MissionsButton"), "screen", "click GoToFishermanButton", "screen"]));
        Shows(after[0], "CoinsText: 5", "GemsText: 3", "tap ScooterPingu4");   // the batch timer ran out offline
        // The restored bases must hold the same orders under the same names, both sides sorted by
        // base name.
        Assert.Equal(Bases(before).OrderBy(b => b.Key), Bases(after[0]).OrderBy(b => b.Key));
        string[] Kept(string screen) => Lines(screen).Where(l => l.StartsWith("SubMission") || l.StartsWith("Pending")).ToArray();
        Assert.Equal(Kept(before), Kept(after[0]));   // mission progress, pending pieces and collectibles
        // The mission timer lost the 600 offline seconds plus up to 5 s of run time; the fisherman
        // timer, started at 7200 s, must show 600 to 610 s less.
        Assert.InRange(Seconds(Value(before, "MissionsTimeText")) - Seconds(Value(after[0], "MissionsTimeText")), 600, 605);
        Assert.InRange(Seconds(Value(after[1], "FishermanTimeText")), 7200 - 610, 7200 - 600);
    }
}

// The jobs without UI, in-process (RuleTest gives a fresh engine and PlayerPrefs).
public class InProcessJobTests : RuleTest
{
    [Fact]
    public void Job19_Multipliers()
    {
        var m = Add<MultiplierController>();
        var currency = Singleton<CurrencyManager>.Instance;
        Player.SceneBuilder.Wire(Singleton<GameDataManager>.Instance, "allWorldsAssetReferences", Player.SceneBuilder.Data<AllWorldsAssetRefSO>("AllWorlds"));
        for (int i = 0; i < 10; i++) Engine.Step(0.05f);   // Start loads the saved ones, then the world loads
        // coins gets 10 and then 5 more (15), scooter 25 less 5 (20), and event's 50 is removed
        // entirely, so the expected total is 15 + 20 = 35.
        m.AddMultiplier("coins", 10);
        m.AddMultiplier("scooter", 25);
        m.AddMultiplier("coins", 5);
        m.ReduceMultiplier("scooter", 5);
        m.AddMultiplier("event", 50);
        m.RemoveMultiplier("event");
        Assert.Equal(35f, m.GetTotalMultipliers());
        // CurrencyManager's private currentMultiplier is read by reflection and must match the
        // controller's total.
        Assert.Equal(35f, typeof(CurrencyManager).GetField("currentMultiplier", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(currency));

        // A second controller, after one step, must hold the entries the first one kept, with the
        // same values and total.
        var loaded = Add<MultiplierController>();
        Engine.Step(0.05f);
        Assert.Equal(new Dictionary<string, float> { { "coins", 15 }, { "scooter", 20 } }, loaded.CurrentMultipliers);
        Assert.Equal(35f, loaded.GetTotalMultipliers());
    }

    [Fact]
    public void Job25_SmallPublicParts()
    {
        // Commas separate the components and the dot is the decimal point.
        Assert.Equal(new Vector3(1, 2.5f, 3), Vector3Util.stringToVector3("(1,2.5,3)"));
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // InvariantCulture is read-only; Clone gives a writable copy whose separators can be
        // changed.
        var commaDecimals = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
        commaDecimals.NumberFormat.NumberGroupSeparator = ".";
        // The same string must parse to the same vector under comma decimals; the culture is
        // restored in finally so later tests do not run with it.
        System.Globalization.CultureInfo.CurrentCulture = commaDecimals;   // a device that writes 2,5
        try { Assert.Equal(new Vector3(1, 2.5f, 3), Vector3Util.stringToVector3("(1,2.5,3)")); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

        var row = Add<MergeRowController>();
        foreach (int count in new[] { 3, 4 })
        {
            // Each pass replaces the row's bases with new FloatieBase components.
            row.mergeBases = Enumerable.Range(0, count).Select(i => (MergeableBase)Add<FloatieBase>()).ToArray();
            // The bases must be centred two units apart, base i at (i - (count - 1) / 2) × 2, so
            // three land at -2, 0, 2 and four at -3, -1, 1, 3.
            row.UpdateSeparation(2f);
            Assert.Equal(count == 3 ? new[] { -2f, 0, 2 } : new[] { -3f, -1, 1, 3 }, row.mergeBases.Select(b => b.transform.localPosition.x));
        }

        var page = Add<PageButton>();
        var image = page.gameObject.AddComponent<Image>();
        var text = new GameObject("PageText").AddComponent<Text>();
        Sprite selected = new Sprite { name = "selected" }, unselected = new Sprite { name = "unselected" };
        Player.SceneBuilder.Wire(page, "buttonImage", image, "pageIndexText", text, "selectedSprite", selected, "unselectedSprite", unselected);
        // clicked stays -1 unless OnPageSelected fires; OnButtonClick must raise it with the index
        // given to Initialize, 2.
        int clicked = -1;
        page.OnPageSelected += index => clicked = index;
        page.Initialize(2, true, true);
        Assert.Equal(("2", selected, true), (text.text, image.sprite, page.gameObject.activeSelf));
        page.SetSelected(false);
        Assert.Same(unselected, image.sprite);
        page.OnButtonClick();
        Assert.Equal(2, clicked);
        // Initialize with false for both flags must leave the page's object inactive.
        page.Initialize(3, false, false);
        Assert.False(page.gameObject.activeSelf);
    }
}

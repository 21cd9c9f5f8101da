/*
 * Base class for every test: each test gets a fresh folder holding a copy of the content files and
 * an empty persistent folder. The engine is reset onto those folders, and scenes are started and
 * driven through Host, with each test's commands sent one by one. Helpers open the menu or chapter
 * 1, build save entries and seed a save file, and check that text parts occur in order. Dispose
 * resets the engine, removes the folder and only then fails the test if the engine counted
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine starts fresh on a copy of the content with an empty persistent
/// folder; the game is driven through the Player's own commands. A test fails when the engine logged
/// an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own folder, so file edits made by one test never
    /// reach another.
    /// </summary>
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "story-tests", Guid.NewGuid().ToString("N"));
    protected string DataPath => Path.Combine(Root, "data");
    protected string PersistentPath => Path.Combine(Root, "persistent");
    protected string SavePath => Path.Combine(PersistentPath, "save.json");

    protected const string Intro = "8f14e45f-ceea-467a-9575-3a4d6e8b1c01", Cafe = "45c48cce-2e2d-4fbd-a1b2-3c4d5e6f7a03";
    protected const string Judge = "6512bd43-d9ca-4a6e-8f7a-9b0c1d2e3f05", Chapter1End = "aab32389-22bc-425a-9b5b-8c7d6e5f4a08";

    protected GameTest()
    {
        // Both content folders are copied from the test output with their relative paths kept, so
        // tests may rewrite files without touching the originals.
        foreach (var folder in new[] { "StreamingAssets", "Resources" })
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, folder), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(DataPath, Path.GetRelativePath(AppContext.BaseDirectory, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        Engine.Reset(DataPath, PersistentPath, "1.0.0.14", Scenes.SceneBuilder.Build);
    }

    protected void Start(string scene = "00-Opening") => Host.Start(scene, PersistentPath, DataPath);

    /// <summary>Runs the commands and returns what the last one printed.</summary>
    protected string Run(params string[] commands) => commands.Aggregate("", (_, command) => Host.Run(command));

    protected string Look() => Host.Run("look");

    protected void OpenMenu()
    {
        Start();
        // Skipping the opening clip loads the menu.
        Run("click Btn_Skip");
    }

    protected void OpenChapter1()
    {
        OpenMenu();
        Run("click Btn_NewGame", "click Chapter1/Btn_Play");
    }

    /// <summary>Chapter 1 through the café to its ending screen.</summary>
    protected void PlayChapter1ToEnding()
    {
        OpenChapter1();
        Run("wait 3.5", "key 1", "wait 15");
    }

    protected LevelData Levels => ChapterChooser.Instance._LevelData;

    /// <summary>
    /// When no favour values are given, three zeros are stored; the time is kept as its decimal
    /// text.
    /// </summary>
    protected static Level Save(string name, string guid, int chapter, bool ending, long time, params float[] favor) =>
        new Level { saveName = name, Guid = guid, levelNum = chapter, isEnding = ending, curDateTime = time.ToString(),
            _favorabilitiesLts = favor.Length > 0 ? favor.ToList() : new List<float> { 0, 0, 0 } };

    /// <summary>Writes a save file as the game writes it, with the roles of the content.</summary>
    protected void SeedSave(float[] favor, params Level[] levels)
    {
        // The three roles are fixed, so favor must hold at least three values, one per role in
        // this order.
        var roles = new[] { ("林夏", true), ("苏晴", true), ("陈默", false) }
            .Select((r, i) => new Favorability { roleName = r.Item1, isRank = r.Item2, MaxFavorability = 100, favorabilityData = favor[i] });
        Directory.CreateDirectory(PersistentPath);
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(new { Levels = levels, Favorabilities = roles }));
    }

    protected static void InOrder(string text, params string[] parts)
    {
        int at = 0;
        foreach (var part in parts)
        {
            // Each part is searched ordinally from the end of the previous match, so parts must
            // occur in the given order and may not overlap.
            int found = text.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(found >= 0, $"'{part}' missing after position {at} in:\n{text}");
            at = found + part.Length;
        }
    }

    public void Dispose()
    {
        // The count and the log are read before the reset; the assertion comes last, so a failing
        // test still resets the engine and deletes its folder.
        int exceptions = Engine.ExceptionCount;
        string log = File.Exists(Path.Combine(PersistentPath, "Player.log")) ? File.ReadAllText(Path.Combine(PersistentPath, "Player.log")) : "";
        Engine.Reset(DataPath, PersistentPath, "1.0.0.14", Scenes.SceneBuilder.Build);
        Directory.Delete(Root, true);
        Assert.True(exceptions == 0, "the engine logged exceptions:\n" + log);
    }
}

/*
 * Tests for starting the game and the save system. Saves are files under
 * persistentDataPath/save/slotN, with a copy of the global save under cloud. The chosen slot is
 * kept in PlayerPrefs. Global saves are protobuf messages, and a cloud copy is merged by crowns
 * and save date.
 */
using System;
using System.IO;
using Google.Protobuf;
using UnityEngine;
using Xunit;

public class StartAndSaveTests : FightTest
{
    private static string SaveFile(int slot, string saveName)
    {
        return Path.Combine(Application.persistentDataPath, "save", "slot" + slot, saveName);
    }

    [Fact]
    public void Start_BuildsTheFight_QuitSavesTheTimePlayedInTheRememberedSlot()
    {
        Assert.Equal(9, Fight.Board.Cases.Count);
        Assert.Equal(3, Group.Units.Count);
        Assert.Same(Group, Case(1, 0).CurrentGroup);
        // Hero 2 stands lined up with the group's case (1,0) along x.
        Assert.Equal(Case(1, 0).transform.position.x, Fight.PlayerUnits[2].transform.position.x, 3);

        PlayerPrefs.SetInt(SaveManager.CurrentSlotKey, 2);
        Engine.Reset();
        // The slot set in PlayerPrefs is used after a reset, since the save below appears in slot
        // 2.
        StartGame();
        float played = PlayerGameplay.Instance.TimePlayed;
        Run(1);
        Application.Quit();
        float saved = PlayerGameplay.Instance.TimePlayed;
        // Quitting writes the time played; one second was run, hence the 0.99 margin.
        Assert.True(saved > played + 0.99f);
        Assert.True(File.Exists(SaveFile(2, "globalSave.dat")));

        PlayerGameplay.Instance.TimePlayed = 0;
        Engine.Reset();
        StartGame();
        // A fresh start reads the saved time back from slot 2.
        Assert.Equal(saved, PlayerGameplay.Instance.TimePlayed);
    }

    [Fact]
    public void GlobalSave_WritesTheSlotFileAndTheCloudCopy_AndLoadsBack()
    {
        PlayerGameplay.Instance.Crowns = 7;
        SaveManager.Instance.SaveGlobal();
        byte[] cloud = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "cloud", "globalSave.dat"));
        // With no slot chosen, the save goes to slot 1, and the cloud copy is byte-for-byte the
        // same file.
        Assert.Equal(File.ReadAllBytes(SaveFile(1, "globalSave.dat")), cloud);

        PlayerGameplay.Instance.Crowns = 0;
        SaveManager.Instance.LoadGlobal();
        Assert.Equal(7, PlayerGameplay.Instance.Crowns);
    }

    [Fact]
    public void RunSave_RoundTripsTheHeroesLives_AndIsDeleted()
    {
        SaveManager.Instance.LoadRun();
        // With no run file yet, loading leaves CurrentRunSave null.
        Assert.Null(SaveManager.Instance.CurrentRunSave);

        Fight.PlayerUnits[1].Life = 4;
        SaveManager.Instance.SaveRun();
        SaveManager.Instance.LoadRun();
        Assert.Equal(new[] { 10, 4, 10 }, SaveManager.Instance.CurrentRunSave.HeroLives);

        SaveManager.Instance.DeleteRun();
        SaveManager.Instance.LoadRun();
        Assert.Null(SaveManager.Instance.CurrentRunSave);
    }

    [Fact]
    public void Slots_AreRememberedCountedAndDeleted()
    {
        SaveManager saveManager = SaveManager.Instance;
        saveManager.SetCurrentSlot(2);
        saveManager.SaveGlobal();
        saveManager.SetCurrentSlot(3);
        saveManager.SaveGlobal();
        Assert.Equal(3, PlayerPrefs.GetInt(SaveManager.CurrentSlotKey));
        // Only slots with a saved file count: 2 and 3.
        Assert.Equal(2, saveManager.GetSlotCount());

        saveManager.DeleteSlot(2);
        Assert.Equal(1, saveManager.GetSlotCount());
        // Deleting another slot keeps the remembered current slot.
        Assert.Equal(3, PlayerPrefs.GetInt(SaveManager.CurrentSlotKey, -1));

        saveManager.DeleteSlot();
        Assert.Equal(0, saveManager.GetSlotCount());
        // With no argument, the current slot is deleted and its PlayerPrefs key removed.
        Assert.Equal(-1, PlayerPrefs.GetInt(SaveManager.CurrentSlotKey, -1));

        saveManager.SetCurrentSlot(0);
        saveManager.SaveGlobal();
        saveManager.SaveRun();
        SaveManager.DeleteSave();
        // Both the global and the run file of the current slot are removed.
        Assert.False(File.Exists(SaveFile(0, "globalSave.dat")));
        Assert.False(File.Exists(SaveFile(0, "runSave.dat")));
    }

    [Fact]
    public void MergeCloudSave_TakesTheCloudCopyOnlyWhenNoLocalMoreCrownsOrLater()
    {
        DateTime now = DateTime.Now;
        // Each call merges on top of the result before. 3 now is taken as there is nothing yet, 5
        // yesterday wins on crowns, and 1 tomorrow wins on date.
        Assert.Equal(3, Merge(3, now));
        Assert.Equal(5, Merge(5, now.AddDays(-1)));
        Assert.Equal(1, Merge(1, now.AddDays(1)));
        // 0 crowns now is neither more than 1 nor later than tomorrow, so the local 1 stays.
        Assert.Equal(1, Merge(0, now));
    }

    private int Merge(int crowns, DateTime saveDate)
    {
        // The date is stored as a round-trip ("o") string.
        com.pelnerix.dts.GlobalSave cloud = new com.pelnerix.dts.GlobalSave { Crowns = crowns, SaveDate = saveDate.ToString("o") };
        SaveManager.Instance.MergeCloudSave(cloud.ToByteArray());
        return SaveManager.Instance.LoadGlobal().Crowns;
    }
}

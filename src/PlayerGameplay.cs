using System;
using UnityEngine;

/// <summary>
/// The player's progress across runs: crowns and time played, kept in the global save.
/// </summary>
public class PlayerGameplay
{
    public static PlayerGameplay    Instance = new PlayerGameplay();

    public int                      Crowns;
    public float                    TimePlayed;

    private float                   m_lastTimeCount = Time.realtimeSinceStartup;

    /// <summary>
    /// Adds the real time since the last count and saves it; it runs on quit.
    /// </summary>
    public void AddTimePlayed()
    {
        TimePlayed += Time.realtimeSinceStartup - m_lastTimeCount;
        m_lastTimeCount = Time.realtimeSinceStartup;
        SaveManager.Instance.SaveGlobal();
    }

    public com.pelnerix.dts.GlobalSave ToGlobalSave()
    {
        return new com.pelnerix.dts.GlobalSave
        {
            Crowns = Crowns,
            SaveDate = DateTime.Now.ToString("o"),
            TimePlayed = TimePlayed,
        };
    }

    /// <summary>
    /// A null save, when there is none yet, leaves the values as they are.
    /// </summary>
    public void FromGlobalSave(com.pelnerix.dts.GlobalSave save)
    {
        if (save == null)
        {
            return;
        }

        Crowns = save.Crowns;
        TimePlayed = save.TimePlayed;
    }

    public com.pelnerix.dts.RunSave ToRunSave()
    {
        com.pelnerix.dts.RunSave runSave = new com.pelnerix.dts.RunSave();
        foreach (HeroView heroView in MainGameplay.Instance.PlayerUnits)
        {
            runSave.HeroLives.Add(heroView.Life);
        }

        return runSave;
    }
}

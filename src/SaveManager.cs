/*
 * Stores player progress as protobuf messages in one folder per slot under the app's persistent
 * data path, with a global file and a run file in each folder. Awake keeps a single persistent
 * instance and calls Init, which sets the static base path that every path helper formats against.
 * Init must therefore run before any load, save or delete. Public save methods take their message
 * from PlayerGameplay and pass it to the static Save helper. Global saves are also uploaded to the
 * cloud, and MergeCloudSave decides whether a cloud copy replaces the local one.
 */
using UnityEngine;
using Google.Protobuf;
using System;
using System.IO;

public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;
    /// <summary>
    /// The {0} is filled with the slot number by string.Format, so slot 2 becomes "slot2/" under
    /// the base save path.
    /// </summary>
    private static readonly string SaveSlotPath = "slot{0}/";
    private static readonly string DebugSavePath = "debug/slot{0}/";
    private static readonly string globalSaveName = "globalSave.dat";
    private static readonly string runSaveName = "runSave.dat";
    public const string CurrentSlotKey = "currentSlot";

    public const bool DebugMode = false;

    /// <summary>
    /// Several methods treat a slot argument of 0 as "use this field", so slot 0 cannot be picked
    /// explicitly through them.
    /// </summary>
    int m_currentSlot = 0;

    public const int MaxSlot = 3;

    public com.pelnerix.dts.RunSave CurrentRunSave;

    /// <summary>
    /// Static flag set only by a successful public LoadGlobal and cleared by DeleteSave.
    /// </summary>
    static bool m_globalSaveLoaded = false;

    void Awake()
    {
        if (Instance != null)
        {
            // A later copy destroys itself, so the first instance stays in Instance across scene
            // loads.
            DestroyImmediate(gameObject);
            return;
        }
        // Moves the object to the scene root before DontDestroyOnLoad is applied to it.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
        Instance = this;
        Init();
    }

    public void Init()
    {
        SavePath = Application.persistentDataPath + "/save/";

        if(!Directory.Exists(SavePath))
        {
            Directory.CreateDirectory(SavePath);
        }
    }

    void OnApplicationQuit()
    {
        // Records play time on quit; nothing is written to disk here.
        PlayerGameplay.Instance.AddTimePlayed();
    }

    static string SavePath;

    public int GetSlotCount()
    {
        int slotCount = 0;
        foreach (string slotPath in Directory.GetDirectories(SavePath))
        {
            // The test runs on the full directory path, so any subfolder whose path contains the
            // text "slot" is counted.
            if(!Directory.Exists(slotPath) || !slotPath.Contains("slot"))
            {
                continue;
            }
            slotCount++;
        }
        return slotCount;
    }


    public void SetCurrentSlot(int slot)
    {
        m_currentSlot = slot;
        PlayerPrefs.SetInt(CurrentSlotKey, slot);
    }

    public void DeleteSlot(int slot = 0)
    {
        if (slot == 0) slot = m_currentSlot;

        DeleteFileSave(globalSaveName, slot);
        DeleteFileSave(runSaveName, slot);

        // The remembered slot key is cleared only when the slot being deleted is the current one.
        if (slot == m_currentSlot)
            PlayerPrefs.DeleteKey(CurrentSlotKey);

        string slotPath = string.Format(GetSavePath(), slot);

        if (!Directory.Exists(slotPath)) return;

        // A recursive delete removes the folder together with any other files left in it.
        Directory.Delete(slotPath, true);
    }

    /// <summary>
    /// If slot is equal to 0, current slot is chosen. Else, indicated slot is loaded.
    /// </summary>
    private com.pelnerix.dts.GlobalSave LoadGlobal(int slot)
    {
        if (slot == 0) slot = m_currentSlot;

        return (com.pelnerix.dts.GlobalSave)Load(slot, globalSaveName, com.pelnerix.dts.GlobalSave.Parser);
    }

    public void MergeCloudSave(byte[] memory)
    {
        Debug.LogError("Merge Save");
        using (var stream = new MemoryStream(memory))
        using (var reader = new StreamReader(stream))
        {
            Debug.Log("save steam: " + reader.ReadToEnd());
        }

        var steamSave = LoadMemorySave(memory);
        com.pelnerix.dts.GlobalSave localSave = null;
        try
        {
            // A failed local read is swallowed, so localSave stays null and the cloud copy wins.
            localSave = LoadGlobal(0);
        }
        catch {  }
        // The cloud copy overrides when there is no local save, when it has more Crowns, or
        // otherwise when its SaveDate parses as later; for example, 5 cloud crowns against 3 local
        // crowns overrides whatever the dates are.
        var overrideSave = localSave == null || steamSave.Crowns > localSave.Crowns || (steamSave.Crowns <= localSave.Crowns && DateTime.Parse(steamSave.SaveDate) > DateTime.Parse(localSave.SaveDate));
       
        if (overrideSave)
        {
            Debug.Log("override Save");
            // Writes to the current slot and uploads again, then the reload applies the data to
            // PlayerGameplay.
            SaveGlobal(steamSave);
            LoadGlobal();
        }
    }

    public com.pelnerix.dts.GlobalSave LoadMemorySave(byte[] memory)
    {
        return (com.pelnerix.dts.GlobalSave)LoadStream(memory, com.pelnerix.dts.GlobalSave.Parser);
    }

    public com.pelnerix.dts.GlobalSave LoadGlobal()
    {
        try
        {
            com.pelnerix.dts.GlobalSave save = LoadGlobal(0);
            PlayerGameplay.Instance.FromGlobalSave(save);
            m_globalSaveLoaded = true;
            return save;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return null;
    }

    public bool IsSaveLoaded()
    {
        return m_globalSaveLoaded;
    }

    public void SaveGlobal()
    {
        SaveGlobal(PlayerGameplay.Instance.ToGlobalSave());
    }

    /// <summary>
    /// If slot is equal to 0, current slot is chosen. Else, indicated slot is used.
    /// </summary>
    private void SaveGlobal(com.pelnerix.dts.GlobalSave globalSave, int slot = 0)
    {
        if (slot == 0) slot = m_currentSlot;

        Save(globalSave, slot, globalSaveName, true);
    }

    public void LoadRun()
    {
        // Becomes null when the current slot has no run file.
        CurrentRunSave = (com.pelnerix.dts.RunSave)Load(m_currentSlot, runSaveName, com.pelnerix.dts.RunSave.Parser);
    }

    public void SaveRun()
    {
        SaveRun(PlayerGameplay.Instance.ToRunSave());
        Debug.Log("SAVE RUN");
    }

    private void SaveRun(com.pelnerix.dts.RunSave runSave)
    {
        Save(runSave, m_currentSlot, runSaveName);
    }

    public void DeleteRun()
    {
        DeleteFileSave(runSaveName, m_currentSlot);
    }

    public static void DeleteSave()
    {
        m_globalSaveLoaded = false;
        // Slot 0 goes straight to DeleteFileSave, which does not remap it, so these paths point
        // into the "slot0" folder.
        DeleteFileSave(runSaveName, 0);
        DeleteFileSave(globalSaveName, 0);
    }

    static void DeleteFileSave(string saveName, int slot)
    {
        string path = string.Format(GetSavePath(), slot) + saveName;

        if (!File.Exists(path)) return;

        File.Delete(path);
    }

    static IMessage Load(int slot, string saveName, MessageParser parser)
    {
        string path = string.Format(GetSavePath(), slot) + saveName;

        // A missing file returns null, while parse errors reach the caller.
        if (!File.Exists(path)) return null;

        using (var file = File.OpenRead(path))
        {
            return parser.ParseFrom(file);
        }
    }

    static IMessage LoadStream(byte[] saveRaw, MessageParser parser)
    {
        using (var sr = new MemoryStream(saveRaw))
        {
            return parser.ParseFrom(sr);
        }
    }

    static void Save(IMessage save, int slot, string saveName, bool cloudSave = false)
    {
        string slotFolder = string.Format(GetSavePath(), slot);
        // Creating an existing directory does nothing, so the folder only appears on a slot's
        // first save.
        Directory.CreateDirectory(slotFolder);

        string saveFile = slotFolder + saveName;

        // File.Create truncates any existing file, so the new message replaces the old contents.
        using (var file = File.Create(saveFile))
        {
            save.WriteTo(file);
            byte[] buffer = new byte[(int)file.Length];
            file.Read(buffer, 0, (int)file.Length);

            // Only SaveGlobal passes true, so only global saves are uploaded.
            if (cloudSave)
                SocialManager.Instance.SaveDataToCloud(save.ToByteArray());
        }
        
    }

    static string GetSavePath()
    { 
        // The result still contains {0}, so callers must format it with a slot number.
        return SavePath + SaveSlotPath;
    }
}

// Stand-in for the platform's cloud save: an upload is written to cloud/globalSave.dat in
// Application.persistentDataPath.
using System.IO;
using UnityEngine;

public class SocialManager
{
    public static SocialManager Instance = new SocialManager();

    public void SaveDataToCloud(byte[] data)
    {
        string folder = Path.Combine(Application.persistentDataPath, "cloud");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "globalSave.dat"), data);
    }
}

/// <summary>
/// Plays the game's sound events.
/// </summary>
public static class SoundsManager
{
    public static void PlaySound(string path)
    {
        FMODUnity.RuntimeManager.PlayOneShot(path);
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Stops the game time for a while.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager   Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Time scale 0 for duration real seconds, then 1.
    /// </summary>
    public void StopTime(float duration)
    {
        StartCoroutine(StopTimeRoutine(duration));
    }

    private IEnumerator StopTimeRoutine(float duration)
    {
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(duration);
        Time.timeScale = 1;
    }
}

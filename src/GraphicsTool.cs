using UnityEngine;

/// <summary>
/// Drawing helpers.
/// </summary>
public static class GraphicsTool
{
    /// <summary>
    /// Lower on screen draws in front.
    /// </summary>
    public static int GetSorting(Vector3 position)
    {
        return (int)(-position.y * 100);
    }
}

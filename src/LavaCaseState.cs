/// <summary>
/// State of a lava tile.
/// </summary>
public enum LavaCaseState
{
    Intact,
    Fractured,
}

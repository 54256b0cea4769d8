/// <summary>
/// Source of a hit: a normal fight attack, or an event.
/// </summary>
public enum HitType
{
    FightNormal,
    Event,
}

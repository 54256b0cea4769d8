/// <summary>
/// Something that happens in the fight and is raised on the current game event.
/// </summary>
public class BaseGameplayEvent
{
}

/// <summary>
/// Lava tile, fractured by a lava bomb.
/// </summary>
public class LavaCaseEffect : BaseCaseEffect
{
    public LavaCaseState    State;

    public void SetState(LavaCaseState state)
    {
        State = state;
    }
}

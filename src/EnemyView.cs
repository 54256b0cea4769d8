/// <summary>
/// Enemy unit.
/// </summary>
public class EnemyView : UnitView
{
}

/// <summary>
/// Bonuses of the fight: counts the items collected.
/// </summary>
public class InGameBonus
{
    public int      CollectedItems;

    public void OnCollectItem()
    {
        CollectedItems++;
    }
}

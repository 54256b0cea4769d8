/// <summary>
/// Collections of resources.
/// </summary>
public enum ResourcesCollection
{
    Fight,
}

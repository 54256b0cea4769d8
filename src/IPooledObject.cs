/// <summary>
/// Object handed out again by a pool; ResetPooledObject readies it for its next use.
/// </summary>
public interface IPooledObject
{
    void ResetPooledObject();
}

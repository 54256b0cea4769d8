using UnityEngine;

/// <summary>
/// Hands out the resources of the game. The prefabs and art are not in this code, so each one is a
/// blank placeholder named "collection/resource" with the parts that its callers look up.
/// </summary>
public class ResourcesManager : MonoBehaviour
{
    public static ResourcesManager  Instance;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject Instantiate(ResourcesCollection collection, ResourcesFight resource)
    {
        GameObject placeholder = new GameObject(collection + "/" + resource);
        placeholder.AddComponent<SpriteRenderer>();
        placeholder.AddComponent<SpriteAnimation>();
        placeholder.AddComponent<ActorViewStandAlone>();
        if (resource == ResourcesFight.PoisonCell)
        {
            placeholder.AddComponent<Collider2D>();
        }

        return placeholder;
    }

    public T Instantiate<T>(ResourcesCollection collection, ResourcesFight resource) where T : MonoBehaviour, new()
    {
        return Instantiate(collection, resource).AddComponent<T>();
    }
}

using UnityEngine;

/// <summary>
/// Ice block that freezes a group: it sits on the group and is set as its effect.
/// </summary>
public class IceBlockGroupEffect : MonoBehaviour
{
    public void Apply(HeroGroupView group)
    {
        transform.SetParent(group.transform);
        transform.position = group.transform.position;
        group.SetGroupEffect(this);
    }
}

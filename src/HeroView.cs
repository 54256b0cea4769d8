using UnityEngine;

/// <summary>
/// Hero unit; heroes are children of their group, so they move with it.
/// </summary>
public class HeroView : UnitView
{
    public HeroGroupView GetGroup()
    {
        if (transform.parent == null)
        {
            return null;
        }

        return transform.parent.GetComponent<HeroGroupView>();
    }

    /// <summary>
    /// A dead hero takes nothing, nor does a hero whose group can avoid an attack that can be
    /// avoided.
    /// </summary>
    public void Hit(int damage, HitType hitType, bool canBeAvoided)
    {
        if (Life == 0)
        {
            return;
        }

        if (canBeAvoided && GetGroup() != null && GetGroup().CanAvoidAttack)
        {
            return;
        }

        DoDamage(damage, hitType);
    }

    public void ForceDamage(int damage, HitType hitType)
    {
        DoDamage(damage, hitType);
    }
}

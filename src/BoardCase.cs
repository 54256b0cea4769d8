using UnityEngine;

/// <summary>
/// One case of the board, with the group, item and effect standing on it.
/// </summary>
public class BoardCase : MonoBehaviour
{
    public int              X;
    public int              Y;
    public bool             Blocked;

    public HeroGroupView    CurrentGroup;
    public BaseBoardItem    CurrentItemOnTile;
    public BaseCaseEffect   CurrentEffectOnTile;

    public void SetItem(BaseBoardItem item)
    {
        CurrentItemOnTile = item;
    }

    /// <summary>
    /// The item on the case sees the group that leaves, then the group that arrives.
    /// </summary>
    public void SetGroup(HeroGroupView group)
    {
        HeroGroupView oldGroup = CurrentGroup;
        CurrentGroup = group;

        if (oldGroup != null && CurrentItemOnTile != null)
        {
            CurrentItemOnTile.OnExit(oldGroup);
        }

        if (group != null && CurrentItemOnTile != null)
        {
            CurrentItemOnTile.OnEnter(group);
        }
    }

    /// <summary>
    /// A rock standing on the case shields it.
    /// </summary>
    public bool CanDamage(int damage)
    {
        RockBoardItem rock = CurrentItemOnTile as RockBoardItem;
        return rock == null;
    }

    public void DoDamage(int damage)
    {
        if (CurrentGroup == null)
        {
            return;
        }

        foreach (HeroView heroView in CurrentGroup.Units)
        {
            heroView.Hit(damage, HitType.FightNormal, true);
        }
    }
}

/*
 * A bomb variant that applies a new ice-block effect to the group on each case hit through the
 * explosion hook, unless that group already has a group effect.
 */
using UnityEngine;

public class MoveableBombIce : MoveableBomb
{
    protected override void DoActionOnExplosion(BoardCase boardCase)
    {
        if (boardCase.CurrentGroup != null)
        {
            if (boardCase.CurrentGroup.HasGroupEffect() == false)
            {
                IceBlockGroupEffect groupEffect = ResourcesManager.Instance.Instantiate<IceBlockGroupEffect>(ResourcesCollection
                    .Fight, ResourcesFight.GroupIceBlock);
                groupEffect.Apply(boardCase.CurrentGroup);
            }
        }
    }
}

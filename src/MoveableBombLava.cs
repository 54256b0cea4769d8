/*
 * A bomb variant that fractures the lava effect on every case it blasts, its own case included,
 * because the case hook forwards to the explosion hook.
 */
using UnityEngine;

public class MoveableBombLava : MoveableBomb
{
    protected override void DoActionOnCaseExplosion(BoardCase boardCase)
    {
        DoActionOnExplosion(boardCase);
    }

    protected override void DoActionOnExplosion(BoardCase boardCase)
    {
        LavaCaseEffect lavaCaseEffect = boardCase.CurrentEffectOnTile as LavaCaseEffect;

        if (lavaCaseEffect != null)
        {
            lavaCaseEffect.SetState(LavaCaseState.Fractured);
        }
    }
}

/*
 * Runs a bomb on the board. Start registers it with the current event and waits five seconds,
 * flashing for the last second if it has an ActorView. It then explodes its own case through the
 * case hook and its four orthogonal neighbours, damaging each that exists and calling the
 * explosion hook. A neighbour off the board only gets an explosion effect, and one at row 3 raises
 * an ExplosionTopGameplayEvent. Explode instead damages one given case at once. Both paths call
 * OnDestroy with the bomb before destroying it.
 */
using System.Collections;
using UnityEngine;

public class MoveableBomb : MoveableBoardItem
{
    /// <summary>
    /// The four orthogonal neighbour offsets, in (x, y) case coordinates.
    /// </summary>
    private Vector2[]   m_directions = new Vector2[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };

    public GameObject   Visual;
    public int          Damage = 2;

    public System.Action<MoveableBomb> OnDestroy;

    private IEnumerator Start()
    {
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(gameObject);

        if (ActorView == null)
        {
           yield return new WaitForSeconds(5f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
            ActorView.SetState("FlashCycle");
            yield return new WaitForSeconds(1f);
        }
        
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.CaseExplosion);
        go.transform.position = transform.position;

        // The bomb's own case takes no Damage from this step; only the case hook runs on it.
        DoActionOnCaseExplosion(m_currentCase);

        // The 0.1 s pause makes the neighbour blasts follow the centre one.
        yield return new WaitForSeconds(0.1f);

        foreach (Vector2 dir in m_directions)
        {
            int newX = m_currentCase.X + (int)dir.x;
            int newY = m_currentCase.Y + (int)dir.y;
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(newX, newY);

            go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.CaseExplosion);
            if (boardCase == null)
            {
                // A missing case at row 3 counts as a blast past the top. For example, a bomb on
                // (1, 2) gives newY 3 for the (0, 1) direction.
                if (newY == 3 && MainGameplay.Instance.CurrentEvent != null)
                {
                    MainGameplay.Instance.CurrentEvent.OnGameplayEvent(new ExplosionTopGameplayEvent());
                }

                // The off-board effect is placed from board coordinates, and the loop then skips
                // damage for that direction.
                go.transform.position = MainGameplay.Instance.Board.GetPositionAt(newX, newY);
                continue;
            }

            SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_bomb_explode_01");

            go.transform.position = boardCase.transform.position;

            boardCase.DoDamage(Damage);

            // We add a specific status
            DoActionOnExplosion(boardCase);
        }

        if (OnDestroy != null)
        {
            OnDestroy(this);
        }

        Destroy(gameObject);
    }

    protected virtual void DoActionOnExplosion(BoardCase boardCase)
    {
    }

    protected virtual void DoActionOnCaseExplosion(BoardCase boardCase)
    {
    }

    public void Explode(BoardCase boardCase)
    {
        // With no case, the bomb is removed without an explosion and OnDestroy is not called.
        if (boardCase == null)
        {
            Destroy(gameObject);
            return;
        }

        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.CaseExplosionMedium);
        go.transform.position = boardCase.transform.position;

        boardCase.DoDamage(Damage);

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_bomb_explode_01");

        DoActionOnExplosion(boardCase);

        if (OnDestroy != null)
        {
            OnDestroy(this);
        }

        Destroy(gameObject);
    }

    protected override void Update()
    {
        base.Update();
    }
}

/// <summary>
/// A marker event with no members, sent to the current event when a blast reaches row 3 off the
/// board.
/// </summary>
public class ExplosionTopGameplayEvent : BaseGameplayEvent
{
}

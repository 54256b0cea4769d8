/*
 * A board item that SetCase assigns to a case. Update then glides it toward that case's position
 * at MoveSpeed units per second and snaps it onto the case once it is within one frame's step.
 */
using UnityEngine;

public class MoveableBoardItem : BaseBoardItem
{
    private bool            m_isMoving;

    public ActorViewStandAlone  ActorView;
    public float                MoveSpeed = 3;

    public void SetCase(BoardCase boardCase)
    {
        // If there is already an item in this case, we remove it.
        if (boardCase.CurrentItemOnTile != null && boardCase.CurrentItemOnTile)
        {
            Destroy(boardCase.CurrentItemOnTile.gameObject);
        }

        // We inform the old case that we leave
        if (m_currentCase != null)
        {
            // The old case drops its link to this item before the new case takes it.
            m_currentCase.SetItem(null);
        }

        m_currentCase = boardCase;
        m_isMoving = true;

        m_currentCase.SetItem(this);

        // Every SetCase call registers the object with the current event again.
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(gameObject);
    }

    protected virtual void Update()
    {
        if (m_isMoving == false)
        {
            return;
        }

        Vector3 distance = m_currentCase.transform.position - transform.position;
        float magnitude = distance.magnitude;
        float move = Time.deltaTime * MoveSpeed;
        // Example: MoveSpeed 3 and a 0.016 s frame give a 0.048 step, so at 0.048 or closer the
        // item lands exactly on the case and stops.
        if (magnitude <= move)
        {
            m_isMoving = false;
            transform.position = m_currentCase.transform.position;
            return;
        }

        // magnitude is above zero here because it exceeded move, so the division makes a unit
        // vector.
        distance /= magnitude;

        transform.position += distance * move;
    }
}

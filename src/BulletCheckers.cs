/*
 * Drives a checkers-style piece across the board as a coroutine. Initialize places it one unit
 * above a start case and starts Movement. Movement marks the start case, drops onto it and damages
 * it, then makes two diagonal jumps down through rows 1 and 0, alternating columns and damaging
 * each landing case. Four more jumps of one case height carry it off the grid; it then calls the
 * leave callback and destroys itself. Each jump releases the previous case through FreeCase and
 * tries to block the landing case through LockCase.
 */
using System.Collections;
using UnityEngine;

public class BulletCheckers : BulletBase, IPooledObject
{
    public ActorViewStandAlone   View;
    public float                OutOfGridDelay;

    public float                DelayFirstCase = 1f;
    public float                DelayJump = 0.5f;
    public float                DelayStart = 0.25f;

    private BoardCase           m_currentCase;
    private float               m_caseSize;

    private System.Action      m_onLeaveBoard;

    public void Initialize(System.Action OnLeaveBoard, BoardCase boardCase, int damage)
    {
        // The case height is the vertical gap between the first two entries of Board.Cases, and
        // the off-grid jumps move by this gap.
        m_caseSize = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;
        transform.position = boardCase.transform.position + new Vector3(0, 1f);
        m_currentCase = boardCase;
        Damage = damage;
        m_onLeaveBoard = OnLeaveBoard;
        StartCoroutine(Movement(boardCase));
    }

    public IEnumerator Movement(BoardCase startCase)
    {
        // The marker lasts 0.2 s longer than the wait, so it is still shown during the drop.
        CreateTarget(startCase.transform.position, ResourcesFight.TargetNaval, DelayFirstCase + 0.2f);

        yield return new WaitForSeconds(DelayFirstCase);

        LeanTween.moveY(gameObject, startCase.transform.position.y + 0.05f, 0.2f).setEaseInSine();

        yield return new WaitForSeconds(0.2f);
        // The start case is damaged just as the 0.2 s drop tween ends.
        CheckDamage(m_currentCase);
        yield return new WaitForSeconds(DelayStart);

        int[] indexes = new int[2];
        int currentIndex = 0;

        // From column 0 or 2 the piece goes to column 1 first and then back to its own column.
        // From column 1 it picks 0 or 2 at random and then returns to 1. Example: starting at X =
        // 2 gives jumps to (1, 1) and then (2, 0).
        if (m_currentCase.X == 0)
        {
            indexes[0] = 1;
            indexes[1] = 0;
        }
        else if (m_currentCase.X == 2)
        {
            indexes[0] = 1;
            indexes[1] = 2;
        }
        else 
        {
            // The int overload of Random.Range excludes the upper bound, so this yields 0 or 1
            // with equal chance.
            if (Random.Range(0, 2) > 0)
            {
                indexes[0] = 2;
            }
            else
            {
                indexes[0] = 0;
            }
            indexes[1] = 1;
        }

        // i is the row, 1 then 0, while currentIndex alternates 0 and 1 to pick the column from
        // indexes.
        for (int i = 1; i >= 0; i--)
        {
            BoardCase diagonalCase = MainGameplay.Instance.Board.GetCaseAt(indexes[currentIndex], i);

            yield return JumpTo(diagonalCase);

            CheckDamage(diagonalCase);

            // This is recorded here as well as in LockCase, so the next FreeCase targets this case
            // whether or not LockCase could block it.
            m_currentCase = diagonalCase;

            yield return new WaitForSeconds(DelayJump);

            currentIndex = (currentIndex == 0) ? 1 : 0;
        }

        // Example: with a 0.2 gap between cases, the four jumps move the piece 0.8 units down from
        // its last landing.
        for (int i = 0; i < 4; ++i)
        {
            yield return JumpTo(new Vector3(transform.position.x, transform.position.y - m_caseSize, 0));
            yield return new WaitForSeconds(OutOfGridDelay);
        }

        if (m_onLeaveBoard != null)
        {
            m_onLeaveBoard();
        }

        // The callback runs before destruction, so the object still exists when the caller reacts.
        Destroy(gameObject);
    }

    protected IEnumerator JumpTo(BoardCase boardCase)
    {
        // The attack action leads the tween by 0.3 s. LockCase runs 0.25 s into the 0.35 s tween,
        // before the piece visually settles.
        FreeCase();

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, 0.5f);
        View.PlayAction("Attack", false);
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveX(gameObject, boardCase.transform.position.x, 0.35f).setEaseInOutCubic();
        LeanTween.moveY(gameObject, boardCase.transform.position.y + 0.05f, 0.35f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.25f);
        LockCase(boardCase);
    }

    protected IEnumerator JumpTo(Vector3 pos)
    {
        FreeCase();

        View.PlayAction("Attack", false);
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveX(gameObject, pos.x, 0.35f).setEaseInOutCubic();
        LeanTween.moveY(gameObject, pos.y, 0.35f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Any item on the case is destroyed. A group on the case takes Damage only if the case allows
    /// it, and is flown to a free case whenever the board has one, whether or not it was damaged.
    /// </summary>
    private void CheckDamage(BoardCase targetCase)
    {
        if (targetCase.CurrentItemOnTile != null)
        {
            Destroy(targetCase.CurrentItemOnTile.gameObject);
        }

        if (targetCase.CurrentGroup != null)
        {
            if (targetCase.CanDamage(Damage))
            {
                targetCase.DoDamage(Damage);
            }

            var boardCase = MainGameplay.Instance.Board.GetFreeCase();
            if (boardCase != null)
            {
                targetCase.CurrentGroup.MoveFly(boardCase, 0.3f);
            }
        }
    }

    private void FreeCase()
    {
        if (m_currentCase != null)
        {
            m_currentCase.Blocked = false;
        }
    }

    private void LockCase(BoardCase boardCase)
    {
        if (boardCase == null)
        {
            return;
        }

        // Only an unblocked case is claimed. Landing on a blocked case leaves its flag and
        // m_currentCase unchanged.
        if (boardCase.Blocked == false)
        {
            boardCase.Blocked = true;
            m_currentCase = boardCase;
        }
    }

    protected void CreateTarget(Vector3 position, ResourcesFight targetResource = ResourcesFight.TargetAnimation, float time = 1.0f)
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_attack_lockOn_01");
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, targetResource);
        go.transform.position = position;

        Destroy(go, time);
    }

    public void ResetPooledObject() { }
}

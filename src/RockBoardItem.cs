/*
 * A rock obstacle whose collider follows its visibility. Initialisation places it on its case and
 * hides it with the collider off. Show plays the rise action and enables the collider halfway
 * through. DestroyRock plays the vanish action, then disables the collider and frees its case
 * halfway through. DamageRock only records a hit, which WasHit exposes.
 */
using System.Collections;
using UnityEngine;

public class RockBoardItem : MoveableBoardItem
{
    public Collider2D Collider;

    private bool    m_wasHit;

    public bool     WasHit { get { return m_wasHit; } }

    public void SetIdle()
    {
        ActorView.SetState("Idle");
        Collider.enabled = true;
    }

    protected override void OnInitializeInternal()
    {
        if (CurrentCase != null)
        {
            transform.position = m_currentCase.transform.position;
        }

        Hide();
    }

    public void Hide()
    { 
        Collider.enabled = false;
        ActorView.SetState("Hided");
    }

    public void Show()
    {
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        float waitTime = ActorView.GetActionDuration("Show");
        ActorView.PlayAction("Show", false);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_block_rise_01");
        // Example: a 1 s Show action turns the collider on at 0.5 s and sets Idle at 1 s.
        yield return new WaitForSeconds(waitTime / 2);
        Collider.enabled = true;
        yield return new WaitForSeconds(waitTime / 2);
        ActorView.SetState("Idle");
    }

    public void DestroyRock()
    {
        StartCoroutine(DestroyRoutine());
    }

    private IEnumerator DestroyRoutine()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_block_vanish_01");
        float waitTime = ActorView.GetActionDuration("Destroy");
        ActorView.PlayAction("Destroy", false);
        // Destruction is scheduled up front, so the object disappears when the action ends, while
        // the collider and case are released at the midpoint.
        Destroy(gameObject, waitTime);
        yield return new WaitForSeconds(waitTime / 2);
        Collider.enabled = false;
        RemoveFromCase();
    }

    public void RemoveFromCase()
    {
        if (CurrentCase != null)
        {
            CurrentCase.SetItem(null);
        }
    }

    public void DamageRock()
    {
        m_wasHit = true;
    }
}

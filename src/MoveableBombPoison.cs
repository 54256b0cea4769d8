/*
 * A board item that, on Explode, spawns a poison cell at BoardCase carrying the bomb's Damage,
 * registers the cell with the current event and destroys both after 3.25 seconds. Two coroutines
 * run in parallel: one plays the bomb's burst and then hides its visual, and the other shows the
 * cell and starts its hide action so that it ends as the cell is destroyed. BoardCase must be set
 * before Explode is called.
 */
using System.Collections;
using UnityEngine;

public class MoveableBombPoison : MoveableBoardItem
{
    public GameObject   Visual;
    public int          Damage = 2;

    public System.Action<MoveableBomb> OnDestroy;

    public BoardCase    BoardCase;

    public void Explode()
    {
        float duration = 3.25f;

        MagicBarrier magicAbility = ResourcesManager.Instance.Instantiate<MagicBarrier>(ResourcesCollection.Fight, ResourcesFight.PoisonCell);
        magicAbility.transform.position = BoardCase.transform.position;
        magicAbility.Damage = Damage;
        // PoisonAnim uses the same 3.25 so its hide action lines up with this destruction.
        Destroy(magicAbility.gameObject, duration);

        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(magicAbility.gameObject);

        StartCoroutine(BombAnim(GetComponent<ActorViewStandAlone>()));

        StartCoroutine(PoisonAnim(magicAbility));

        Destroy(gameObject, duration);
    }

    private IEnumerator PoisonAnim(MagicBarrier poisonCell)
    {
        if (poisonCell == null)
        {
            yield break;
        }

        ActorViewStandAlone poisonCellView = poisonCell.GetComponent<ActorViewStandAlone>();

        // We warait for in gridalpha to be 1
        yield return new WaitForSeconds(0.24f);
        poisonCellView.SetState("IdleShow");
        poisonCellView.PlayAction("Show", false);
        // Example: with a 0.5 s Hide action the wait is 3.25 - 0.5 - 0.24 = 2.51 s, so Hide starts
        // 2.75 s after Explode and ends at 3.25 s.
        yield return new WaitForSeconds(3.25f - poisonCellView.GetActionDuration("Hide") - 0.24f);
        poisonCellView.PlayAction("Hide", false);
    }

    private IEnumerator BombAnim(ActorViewStandAlone bombView)
    {
        bombView.PlayAction("Burst", false);
        yield return new WaitForSeconds(bombView.GetActionDuration("Burst"));
        Visual.SetActive(false);
    }
}

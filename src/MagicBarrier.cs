using UnityEngine;

/// <summary>
/// Area that hits every hero entering its trigger.
/// </summary>
public class MagicBarrier : MonoBehaviour
{
    public int      Damage;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        HeroView heroView = collider.GetComponent<HeroView>();
        if (heroView != null)
        {
            heroView.Hit(Damage, HitType.FightNormal, true);
        }
    }
}

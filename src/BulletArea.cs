using UnityEngine;

/// <summary>
/// Projectile that flies to Destination and hits every hero within 0.2 units of it on arrival.
/// </summary>
public class BulletArea : BulletBase
{
    [HideInInspector]
    public Vector3          Destination;

    // Because effect are not ticked by damage system, enemies doesnt always detect this same source attack to grant it here
    [HideInInspector]
    public bool             ForceDamage;

    public SpriteAnimation  AliveAnim;
    public SpriteAnimation  AnimOnEnd;

    public float            Speed = 10f;

    private void Update()
    {
        Vector3 direction = Destination - transform.position;
        float distance = direction.magnitude;

        direction.Normalize();
        float move = Speed * Time.deltaTime;

        // Arrives when a single frame's step covers the remaining distance, so it never
        // overshoots.
        if (move >= distance)
        {
            if (AnimOnEnd != null)
            {
                AnimOnEnd.IsPlaying = true;
                AliveAnim.IsPlaying = false;
            }
            else
            {
                GetComponent<SpriteAnimation>().IsPlaying = true;
            }

            // Disabling the component stops Update, so the damage lands only once.
            enabled = false;
            // Do not change the epsilon for randmom offset created by shooter bullet
            transform.position = Destination;

            foreach (HeroView heroView in MainGameplay.Instance.PlayerUnits)
            {
                direction = Destination - heroView.transform.position;
                float sqrDist = direction.sqrMagnitude;

                // The squared radius, so heroes within 0.2 units are hit.
                if (sqrDist < 0.2f * 0.2f)
                {
                    if (ForceDamage)
                    {
                        heroView.ForceDamage(Damage, HitType.Event);
                    }
                    else
                    {
                        heroView.Hit(Damage, HitType.FightNormal, true);
                    }
                }
            }
        }
        else
        {
            transform.position += direction * move;
        }
    }
}

/*
 * Flies a projectile toward the case given to SetDestination at Speed units per second. When the
 * next step would reach or pass the target, it snaps there, starts the end animation, plays a hit
 * sound, damages every hero in the group on that case and disables its own Update. SetDestination
 * must run before the first Update, because the target position and case come only from it.
 */
using UnityEngine;

public class BulletAreaCase : BulletBase
{
    [HideInInspector]
    public bool             ForceDamage;

    public SpriteAnimation  AliveAnim;
    public SpriteAnimation  AnimOnEnd;
    public Vector3          TargetPostionOffset;
    public bool             isConeBullet;

    public float            Speed = 10f;

    private Vector3         m_destination;
    private BoardCase       m_destinationCase;

    private void Update()
    {
        Vector3 direction = m_destination - transform.position;
        float distance = direction.magnitude;

        direction.Normalize();
        float move = Speed * Time.deltaTime;

        // This comparison prevents overshoot. At Speed 10 and a 0.02 s frame the step is 0.2, so
        // any remaining distance of 0.2 or less ends the flight in this frame.
        if (move >= distance)
        {
            if (AnimOnEnd != null)
            {
                AnimOnEnd.IsPlaying = true;
                if (AliveAnim != null)
                {
                    AliveAnim.IsPlaying = false;
                }
            }
            else
            {
                GetComponent<SpriteAnimation>().IsPlaying = true;
            }

            if (isConeBullet == false)
            {
                SoundsManager.PlaySound("event:/SFX/Enemy/gobCanon/SFX_GobelinCannon_attack_hit_01");
            }
            else
            {
                SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_02_01");
            }

            // Do not change the epsilon for randmom offset created by shooter bullet
            transform.position = m_destination;

            ApplyDamage();

            // Disabling the component stops Update, so damage and sound happen once.
            enabled = false;
        }
        else
        {
            transform.position += direction * move;
        }
    }

    private void ApplyDamage()
    {
        if (m_destinationCase.CurrentGroup == null)
        {
            return;
        }

        foreach (HeroView heroView in m_destinationCase.CurrentGroup.Units)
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

    public void SetDestination(BoardCase destinationCase)
    {
        // A null case keeps whatever destination was set before.
        if (destinationCase == null)
        {
            return;
        }

        m_destinationCase = destinationCase;
        // The offset is baked in here, so changing TargetPostionOffset later does not move the
        // current target.
        m_destination = m_destinationCase.transform.position + TargetPostionOffset;
    }
}

/*
 * Moves a slash projectile along Direction in FixedUpdate and hits every hero it touches without
 * stopping. Each hit shakes the camera, calls StopTime, spawns a slash effect drawn on top and set
 * to ignore the time scale, then deals Damage. The projectile is destroyed after 3 seconds, or
 * once it moves upward past 1.2 units above the "EnemyPosition" point.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletAssassinAttack : BulletBase
{
    public Vector3              Direction;

    public float                Speed = 10f;

    private List<HeroView>      m_unitsHit;
    private float               m_maxHeight;

    private void Awake()
    {
        Destroy(gameObject, 3f);

        m_unitsHit = new List<HeroView>();
        m_maxHeight = MainGameplay.Instance.GetPosition("EnemyPosition").y + 1.2f;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so Speed is in units per
        // second.
        float move = Speed * Time.deltaTime;
        transform.position += move * Direction;

        // Only upward motion is bounded here. A bullet moving down or sideways is removed only by
        // the 3-second timer.
        if (transform.position.y > m_maxHeight && Direction.y > 0) 
        {
            Destroy(gameObject);
            return;
        }
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        HeroView heroView = collider.GetComponent<HeroView>();
        // Heroes outside a group, or in a group that can avoid attacks, are passed through.
        if (heroView == null || heroView.GetGroup() == null || heroView.GetGroup().CanAvoidAttack == true)
        {
            return;
        }

        BaseGameEvent.ShakeCameraLittle();
        TimeManager.Instance.StopTime(0.6f);

        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SlashSource);
        go.transform.position = heroView.transform.position + new Vector3(0, 0.05f, 0);
        go.GetComponentInChildren<SpriteRenderer>().sortingOrder = 8000;
        go.GetComponentInChildren<SpriteAnimation>().IgnoreTimeScale = true;

        heroView.Hit(Damage, HitType.FightNormal, true);

        m_unitsHit.Add(heroView);
    }
}

/*
 * Moves a projectile in a straight line each frame and destroys it in one of three cases: its
 * lifetime runs out, the board case nearest to it reports that it cannot take the bullet's Damage,
 * or it touches a trigger. On touching a HeroView that is alive and whose group cannot avoid
 * attacks, it spawns a slightly jittered explosion, deals Damage through UnitView, runs the
 * DoActionOnHit hook with the case found in the last Update, then destroys itself.
 */
using UnityEngine;

public class Bullet : BulletBase, IPooledObject
{
    [HideInInspector]
    public Vector3          Direction;

    public float            Speed = 3f;
    public float            LifeTime = 3;

    /// <summary>
    /// Set when the bullet destroys itself on a trigger, so later trigger calls before Unity
    /// removes the object at the end of the frame return early.
    /// </summary>
    private bool            m_destroyed;
    private BoardCase       m_currentBoardCase;

    private void Start()
    {
        Destroy(gameObject, LifeTime);
    }

    private void Update()
    {
        float d = Speed * Time.deltaTime;
        transform.position += Direction * d;

        // Kept in a field so OnTriggerEnter2D can hand the latest case to DoActionOnHit.
        m_currentBoardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
        if (m_currentBoardCase != null && m_currentBoardCase.CanDamage(Damage) == false)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void SetSpeed(float newSpeed)
    {
        Speed = newSpeed;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (m_destroyed == true)
        {
            return;
        }

        HeroView heroView = collider.GetComponent<HeroView>();

        // Any collider without a HeroView stops the bullet without dealing damage.
        if (heroView == null)
        {
            Destroy(gameObject);
            m_destroyed = true;
            return;
        }

        // A hero whose Life is exactly 0 lets the bullet pass without destroying it.
        if (heroView.Life == 0)
        {
            return;
        }

        if (heroView.GetGroup() != null && heroView.GetGroup().CanAvoidAttack == true)
        {
            return;
        }

        GameObject newExplosion = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ExplosionBullet);
        Vector2 pos = Random.insideUnitCircle * 0.05f;
        newExplosion.transform.position = collider.transform.position + new Vector3(pos.x, pos.y);

        collider.GetComponent<UnitView>().DoDamage(Damage, HitType.FightNormal);
        
        DoActionOnHit(m_currentBoardCase);

        Destroy(gameObject);
        m_destroyed = true;
    }

    protected virtual void DoActionOnHit(BoardCase boardCase)
    {
    }

    public void ResetPooledObject()
    {
        Debug.LogError("TODO RESET on " + name);
    }
}

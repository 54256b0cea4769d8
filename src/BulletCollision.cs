/*
 * Moves a projectile straight up at Speed and destroys it after 3 seconds or on its first trigger
 * contact. If that collider belongs to an EnemyView, it first plays SoundHit, spawns ImpactPrefab
 * at a random offset and deals Damage.
 */
using UnityEngine;

public class BulletCollision : BulletBase
{
    public GameObject   ImpactPrefab;

    [FMODUnity.EventRef]
    public string       SoundHit;
    [HideInInspector]
    public Vector3      Offset;

    public float        Speed = 3f;

    private readonly Vector3 direction = new Vector3(0f, 1f, 0f);

    private void Awake()
    {
        Destroy(gameObject, 3f);
    }

    private void Update()
    {
        float d = Speed * Time.deltaTime;
        transform.position += direction * d;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        EnemyView enemyView = collider.GetComponent<EnemyView>();
        if (enemyView != null)
        {
            SoundsManager.PlaySound(SoundHit);

            Instantiate(ImpactPrefab, transform.position + OffsetHitEnemy(), Quaternion.identity);

            enemyView.DoDamage(Damage, HitType.FightNormal);
        }

        Destroy(gameObject);
    }
}

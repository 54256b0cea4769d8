/*
 * Holds what all bullets share: Damage and Target, set by whoever fires the bullet, and a
 * LateUpdate that re-sorts the sprite by its current position plus SortingOffset, so moving
 * bullets layer correctly.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
    public const float      CaseSize = 0.11f;

    public SpriteRenderer   SpriteRenderer;
    public int              SortingOffset;

    [HideInInspector]
    public int              Damage;
    [HideInInspector]
    public UnitView         Target;

    private void LateUpdate()
    {
        SpriteRenderer.sortingOrder = GraphicsTool.GetSorting(transform.position) + SortingOffset;
    }

    public static Vector3 OffsetHitEnemy()
    {
        // Gives a random hit offset with x in [-0.05, 0.05] and y in [0.03, 0.23].
        return new Vector3(Random.value * 0.1f - 0.05f, 0.03f + Random.value / 5, 0);
    }
}

using System;
using UnityEngine;

/// <summary>
/// Unit with a life that damage lowers, never under 0.
/// </summary>
public class UnitView : MonoBehaviour
{
    public int      Life;

    public virtual void DoDamage(int damage, HitType hitType)
    {
        Life = Math.Max(0, Life - damage);
    }
}

/// <summary>
/// Resources of the fight collection.
/// </summary>
public enum ResourcesFight
{
    ExplosionBullet,
    SlashSource,
    TargetNaval,
    TargetAnimation,
    CaseExplosion,
    CaseExplosionMedium,
    GroupIceBlock,
    PoisonCell,
}

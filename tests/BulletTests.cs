/*
 * Tests for the bullet types. Each bullet is built by FightTest.Bullet with a collider, a sprite
 * renderer and a damage value, and moves under Run. Board positions come from GetPositionAt. A y
 * of -1 or 3 lies off the 3x3 board. The group starts on (1,0), and Lives lists the heroes in
 * PlayerUnits order.
 */
using UnityEngine;
using Xunit;

public class BulletTests : FightTest
{
    /// <summary>
    /// 3 damage aimed down the board toward row 0, where the group stands.
    /// </summary>
    private Bullet Shoot(Vector3 position)
    {
        Bullet bullet = Bullet<Bullet>(position, 3);
        bullet.Direction = new Vector3(0, -1);
        return bullet;
    }

    [Fact]
    public void Bullet_HitsTheFirstHero_WithOneExplosionAtIt()
    {
        Bullet bullet = Shoot(Fight.Board.GetPositionAt(1, 1));
        Run(0.5f);

        Assert.False(bullet);
        // Only hero index 2 loses 3, so it is the first hero met on the way down from (1,1).
        Assert.Equal(new[] { 10, 10, 7 }, Lives());
        GameObject explosion = Assert.Single(Named("Fight/ExplosionBullet"));
        // The single explosion is spawned on the hit hero, within 0.06 units.
        Assert.True((explosion.transform.position - Fight.PlayerUnits[2].transform.position).magnitude < 0.06f);
    }

    [Fact]
    public void Bullet_PassesDeadHeroesAndGroupsThatCanAvoid()
    {
        Fight.PlayerUnits[2].Life = 0;
        Shoot(Fight.Board.GetPositionAt(1, 1));
        Run(0.5f);
        Assert.Equal(0, Fight.PlayerUnits[2].Life);
        // 17 is 10 + 7: with hero 2 dead, one of the other two takes the 3 instead.
        Assert.Equal(17, Fight.PlayerUnits[0].Life + Fight.PlayerUnits[1].Life);

        Group.CanAvoidAttack = true;
        Bullet bullet = Shoot(Fight.Board.GetPositionAt(1, 1));
        Run(0.5f);
        // An avoiding group takes no damage, and the bullet is still alive after passing it.
        Assert.True(bullet);
        Assert.Equal(17, Fight.PlayerUnits[0].Life + Fight.PlayerUnits[1].Life);
    }

    [Fact]
    public void Bullet_DiesOnOtherColliders_OverARock_AndAfterItsLifeTime()
    {
        Wall(Fight.Board.GetPositionAt(0, 1));
        Bullet walled = Shoot(Fight.Board.GetPositionAt(0, 2));
        // The rock placed by the helper has its collider disabled, yet the bullet from (2,2) still
        // dies over it.
        Rock(Case(2, 1));
        Bullet rocked = Shoot(Fight.Board.GetPositionAt(2, 2));
        Bullet idle = Shoot(new Vector3(5, 5));
        idle.Direction = new Vector3();
        // With zero direction the bullet can only die by its 1-second lifetime. It is alive at 0.5
        // seconds and gone by 1.1.
        idle.LifeTime = 1;

        Run(0.5f);
        Assert.False(walled);
        Assert.False(rocked);
        Assert.True(idle);
        Run(0.6f);
        Assert.False(idle);
    }

    [Fact]
    public void BulletArea_HitsHeroesNearItsDestinationOnce()
    {
        BulletArea area = Bullet<BulletArea>(Fight.Board.GetPositionAt(1, 2), 2);
        area.gameObject.AddComponent<SpriteAnimation>();
        // The destination is 0.12 units left of hero 0, which puts only that hero in range.
        area.Destination = Fight.PlayerUnits[0].transform.position + new Vector3(-0.12f, 0);

        Run(0.5f);
        Assert.Equal(area.Destination.x, area.transform.position.x);
        Assert.Equal(new[] { 8, 10, 10 }, Lives());
        Run(0.5f);
        // A second half-second adds no damage, so the area hits once.
        Assert.Equal(new[] { 8, 10, 10 }, Lives());
    }

    [Fact]
    public void BulletArea_ForceDamage_HitsAGroupThatCanAvoid()
    {
        Group.CanAvoidAttack = true;
        foreach (bool forceDamage in new[] { false, true })
        {
            // Two area shots are built. Only the one with ForceDamage true hurts the avoiding
            // group, giving one hit of 2 on every hero.
            BulletArea area = Bullet<BulletArea>(Fight.Board.GetPositionAt(1, 2), 2);
            area.gameObject.AddComponent<SpriteAnimation>();
            area.Destination = Group.transform.position;
            area.ForceDamage = forceDamage;
        }

        Run(0.5f);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
    }

    [Fact]
    public void BulletAreaCase_HitsTheGroupOnItsCase_NotAnEmptyCase()
    {
        // (1,0) holds the group and (0,0) is empty. The result 8,8,8 is one hit of 2, from the
        // shot on the occupied case.
        foreach (BoardCase target in new[] { Case(1, 0), Case(0, 0) })
        {
            BulletAreaCase shot = Bullet<BulletAreaCase>(Fight.Board.GetPositionAt(1, 2), 2);
            shot.gameObject.AddComponent<SpriteAnimation>();
            shot.SetDestination(target);
        }

        Run(0.5f);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
        Run(0.5f);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
    }

    [Fact]
    public void BulletAssassinAttack_HitsEachHeroWithATimeStop_AndDiesAboveTheEnemies()
    {
        // Starts below the board at y -1 and moves up through the group's column.
        BulletAssassinAttack slash = Bullet<BulletAssassinAttack>(Fight.Board.GetPositionAt(1, -1), 1);
        slash.Direction = new Vector3(0, 1);
        slash.Speed = 2;

        Run(0.2f);
        // The hit has stopped time: timeScale is 0 only 0.2 seconds in.
        Assert.Equal(0, Time.timeScale);
        Run(3.2f);
        Assert.Equal(new[] { 9, 9, 9 }, Lives());
        // One hit of 1 on each hero spawns three SlashSource objects, and timeScale is back to 1
        // once the stop ends.
        Assert.Equal(3, Named("Fight/SlashSource").Length);
        Assert.Equal(1, Time.timeScale);
        Assert.False(slash);

        BulletAssassinAttack missed = Bullet<BulletAssassinAttack>(new Vector3(5, 5), 1);
        missed.Direction = new Vector3(0, -1);
        Run(2.9f);
        // A shot that hits nothing is alive at 2.9 seconds and gone by 3.1.
        Assert.True(missed);
        Run(0.2f);
        Assert.False(missed);
    }

    [Fact]
    public void BulletCheckers_HopsDownTheBoard_HittingAndMovingTheGroup()
    {
        bool left = false;
        WaterSafeBoardItem item = new GameObject("Item").AddComponent<WaterSafeBoardItem>();
        item.Initialize(Case(1, 0));
        // Damage 0 is set here, but heroes later lose 4: the value given to Initialize is what
        // they take.
        BulletCheckers checkers = Bullet<BulletCheckers>(new Vector3(), 0);
        checkers.View = checkers.gameObject.AddComponent<ActorViewStandAlone>();
        checkers.Initialize(() => left = true, Case(1, 0), 4);

        Run(1.3f);
        Assert.False(item);
        Assert.Equal(new[] { 6, 6, 6 }, Lives());
        // The first hop lands on (1,0). It clears the item there, hits every hero and pushes the
        // group to (0,0).
        Assert.Same(Group, Case(0, 0).CurrentGroup);
        Assert.Null(Case(1, 0).CurrentGroup);
        Run(0.8f);
        // About two seconds in, at least one case beside the middle of row 1 is blocked.
        Assert.True(Case(0, 1).Blocked || Case(2, 1).Blocked);

        Run(4.2f);
        Assert.True(left);
        Assert.False(checkers);
        // After the callback and the bullet's removal, no case is still blocked and no further
        // damage was dealt.
        Assert.DoesNotContain(Fight.Board.Cases, boardCase => boardCase.Blocked);
        Assert.Equal(new[] { 6, 6, 6 }, Lives());
    }

    [Fact]
    public void BulletCollision_HitsTheFirstEnemy_AndDiesOnAnyCollider()
    {
        EnemyView enemy = new GameObject("Enemy").AddComponent<EnemyView>();
        enemy.Life = 5;
        enemy.gameObject.AddComponent<Collider2D>();
        enemy.transform.position = Fight.GetPosition("EnemyPosition");
        GameObject impact = new GameObject("Impact");
        impact.transform.position = new Vector3(9, 9);
        BulletCollision shot = Bullet<BulletCollision>(Fight.Board.GetPositionAt(1, 3), 2);
        shot.ImpactPrefab = impact;
        Wall(Fight.Board.GetPositionAt(0, 3));
        BulletCollision walled = Bullet<BulletCollision>(Fight.Board.GetPositionAt(0, 2), 2);

        Run(0.5f);
        Assert.False(shot);
        Assert.False(walled);
        // The enemy loses 2 from 5, so it was hit by one shot.
        Assert.Equal(3, enemy.Life);
        Assert.Equal(2, Named("Impact").Length);
    }

    [Fact]
    public void BulletAlquerque_SuffixesStatesAndActions()
    {
        BulletAlquerque alquerque = Bullet<BulletAlquerque>(new Vector3(), 0);
        alquerque.View = alquerque.gameObject.AddComponent<ActorViewStandAlone>();

        alquerque.SetSuffix("Red");
        // SetSuffix switches the view to Idle with the suffix straight away.
        Assert.Equal("IdleRed", alquerque.View.CurrentState);
        alquerque.SetState("Move");
        Assert.Equal("MoveRed", alquerque.View.CurrentState);
        alquerque.PlayAction("Attack");
        // Actions get the same suffix as states.
        Assert.Equal("AttackRed", alquerque.View.CurrentAction);
    }

    [Fact]
    public void BulletBase_SortingFollowsThePosition()
    {
        BulletBase bullet = Bullet<BulletBase>(new Vector3(0, 1), 0);
        bullet.SortingOffset = 5;
        Run(0.02f);
        // Sorting order is -100 times y plus SortingOffset: at y 1 that is -100 + 5 = -95. It is
        // updated by a frame, not by setting the offset.
        Assert.Equal(-95, bullet.SpriteRenderer.sortingOrder);

        bullet.transform.position = new Vector3(0, -1);
        Run(0.02f);
        // At y -1: 100 + 5 = 105.
        Assert.Equal(105, bullet.SpriteRenderer.sortingOrder);
    }
}

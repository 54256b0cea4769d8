/*
 * Tests for rules that several items share: finding cases on the 3x3 board, damaging a case, hero
 * hits, group flight, stopping time and sprite animation. Each test starts from the fight built by
 * FightTest.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : FightTest
{
    [Fact]
    public void Board_FindsCasesByIndexPositionAndFreedom()
    {
        Board board = Fight.Board;
        // Indexes outside 0 to 2 give null, not an error.
        Assert.Null(board.GetCaseAt(3, 0));
        Assert.Null(board.GetCaseAt(0, -1));
        // Cases[0] and Cases[1] are one CaseSpacing apart along y.
        Assert.Equal(board.CaseSpacing, board.Cases[1].transform.position.y - board.Cases[0].transform.position.y);
        Assert.Same(Case(2, 1), board.GetNearestCase(board.GetPositionAt(2, 1) + new Vector3(0.1f, -0.1f)));
        // A point off the board has no nearest case.
        Assert.Null(board.GetNearestCase(board.GetPositionAt(1, 3)));

        Assert.Same(Case(0, 0), board.GetFreeCase());
        Case(0, 0).Blocked = true;
        Rock(Case(0, 1));
        Group.MoveFly(Case(0, 2), 0);
        // The search treats blocked cases, rocks and the group as taken. With (0,0), (0,1) and
        // (0,2) all taken, it returns (1,0), which the group has left.
        Assert.Same(Case(1, 0), board.GetFreeCase());
    }

    [Fact]
    public void BoardCase_HitsItsGroup_UnlessARockShieldsIt()
    {
        // (0,0) is empty, so this damages nobody.
        Case(0, 0).DoDamage(5);
        Assert.True(Case(1, 0).CanDamage(2));
        Case(1, 0).DoDamage(2);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());

        RockBoardItem rock = Rock(Case(1, 0));
        Assert.False(Case(1, 0).CanDamage(2));
        Object.Destroy(rock.gameObject);
        // One frame lets the rock's destruction take effect before its shield is gone.
        Run(0.02f);
        Assert.True(Case(1, 0).CanDamage(2));
    }

    [Fact]
    public void HeroHit_SparesTheDeadAndAvoidingGroups_ForceDamageDoesNot()
    {
        HeroView hero = Fight.PlayerUnits[0];
        Group.CanAvoidAttack = true;
        // The last argument lets an avoiding group dodge. With true the hit is skipped, and with
        // false it lands.
        hero.Hit(3, HitType.FightNormal, true);
        Assert.Equal(10, hero.Life);
        hero.Hit(3, HitType.FightNormal, false);
        Assert.Equal(7, hero.Life);
        // 7 - 9 stops at 0, and a dead hero takes no more forced damage.
        hero.ForceDamage(9, HitType.Event);
        Assert.Equal(0, hero.Life);
        hero.ForceDamage(1, HitType.Event);
        Assert.Equal(0, hero.Life);

        Group.CanAvoidAttack = false;
        hero.Hit(3, HitType.FightNormal, false);
        // A dead hero is spared a normal hit even when the group cannot avoid.
        Assert.Equal(0, hero.Life);
    }

    [Fact]
    public void HeroGroup_FliesWithItsHeroesOverTheDuration()
    {
        Vector3 offset = Fight.PlayerUnits[2].transform.position - Group.transform.position;
        Group.MoveFly(Case(2, 2), 0.5f);
        Run(0.2f);
        // With a 0.5-second flight, the group is still moving 0.2 seconds in and has landed by
        // 0.6.
        Assert.NotEqual(Case(2, 2).transform.position, Group.transform.position);
        Run(0.4f);
        Assert.Equal(Case(2, 2).transform.position, Group.transform.position);
        // Heroes keep their offset from the group when it lands.
        Assert.Equal(Case(2, 2).transform.position + offset, Fight.PlayerUnits[2].transform.position);
    }

    [Fact]
    public void TimeManager_StopsTimeForRealSeconds()
    {
        TimeManager.Instance.StopTime(0.5f);
        Run(0.4f);
        // The stop lasts 0.5 seconds of real time even though timeScale is 0 throughout.
        Assert.Equal(0, Time.timeScale);
        Run(0.2f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SpriteAnimation_StepsThroughItsSpritesOnce_InUnscaledTimeWhenAsked()
    {
        GameObject placeholder = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SlashSource);
        SpriteAnimation animation = placeholder.GetComponent<SpriteAnimation>();
        List<Sprite> sprites = new List<Sprite> { new Sprite(), new Sprite() };
        animation.Sprites = sprites;
        animation.FrameRate = 10;
        animation.IgnoreTimeScale = true;
        animation.IsPlaying = true;
        Time.timeScale = 0;

        // With IgnoreTimeScale, 7 frames at 10 sprites per second pass frame 1 despite timeScale
        // 0.
        Run(0.14f);
        Assert.Same(sprites[1], placeholder.GetComponent<SpriteRenderer>().sprite);
        Run(0.1f);
        // After the last sprite it stops instead of looping.
        Assert.False(animation.IsPlaying);
    }
}

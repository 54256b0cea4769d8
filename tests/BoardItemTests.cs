/*
 * Tests for the items that sit on board cases: a moveable item, timed and instant bombs with their
 * ice, lava and poison variants, a potion, a rock and a colour switch button. Each test builds
 * components on new GameObjects and places them on cases through Case. It advances time in
 * 0.02-second frames with Run, then checks hero lives, what each case holds, view states or
 * whether an object is gone. A destroyed Unity object converts to false, so Assert.False(x) here
 * means x was destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardItemTests : FightTest
{
    /// <summary>
    /// Records the gameplay events raised on it, as the game's own events would handle them.
    /// </summary>
    private class RecordingEvent : BaseGameEvent
    {
        /// <summary>
        /// Kept in arrival order, so the fuse test can require exactly one recorded event.
        /// </summary>
        public List<BaseGameplayEvent>  Events = new List<BaseGameplayEvent>();

        public override void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
        {
            // Appends each event it receives without filtering, so any extra event raised during
            // the explosion would fail Assert.Single.
            Events.Add(gameplayEvent);
        }
    }

    /// <summary>
    /// Names the object after the bomb type and puts it on the case; the fuse test shows the bomb
    /// goes off between 4.9 and 5.2 seconds after this.
    /// </summary>
    private static T Bomb<T>(BoardCase boardCase) where T : MoveableBomb, new()
    {
        T bomb = new GameObject(typeof(T).Name).AddComponent<T>();
        bomb.SetCase(boardCase);
        return bomb;
    }

    [Fact]
    public void MoveableBoardItem_TakesTheCaseAndSlidesThere()
    {
        WaterSafeBoardItem old = new GameObject("Old").AddComponent<WaterSafeBoardItem>();
        old.Initialize(Case(2, 2));
        MoveableBoardItem item = new GameObject("Item").AddComponent<MoveableBoardItem>();
        item.SetCase(Case(0, 0));
        // Moving onto (2,2) empties (0,0) at once and removes the WaterSafeBoardItem already on
        // (2,2).
        item.SetCase(Case(2, 2));

        Assert.Null(Case(0, 0).CurrentItemOnTile);
        Assert.Same(item, Case(2, 2).CurrentItemOnTile);
        Run(0.1f);
        Assert.False(old);
        // Five frames in, the item is 0.3 units from the world origin, so the move is a slide and
        // not a jump.
        Assert.Equal(0.3f, item.transform.position.magnitude, 3);
        Run(0.4f);
        Assert.Equal(Case(2, 2).transform.position, item.transform.position);
    }

    [Fact]
    public void MoveableBomb_AfterItsFuse_DamagesTheNeighbours_AndRaisesTheTopEvent()
    {
        RecordingEvent gameEvent = new GameObject("Event").AddComponent<RecordingEvent>();
        // Makes the recorder the current event, so the explosion's top event lands in its list.
        Fight.CurrentEvent = gameEvent;
        // A duration of 0 places the group on (1,1) at once, next to the bomb on (1,2).
        Group.MoveFly(Case(1, 1), 0);
        MoveableBomb bomb = Bomb<MoveableBomb>(Case(1, 2));
        MoveableBomb destroyed = null;
        bomb.OnDestroy = destroyedBomb => destroyed = destroyedBomb;

        // 245 frames leave the fuse unburnt. The next 15 frames set it off, and each hero loses 2.
        Run(4.9f);
        Assert.Equal(new[] { 10, 10, 10 }, Lives());
        Run(0.3f);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
        Assert.IsType<ExplosionTopGameplayEvent>(Assert.Single(gameEvent.Events));
        // The OnDestroy callback receives the bomb itself.
        Assert.Same(bomb, destroyed);
        Assert.False(bomb);
    }

    [Fact]
    public void MoveableBomb_ExplodeHitsOneCaseAtOnce_ExplodeNullOnlyRemovesIt()
    {
        int raised = 0;
        MoveableBomb bomb = Bomb<MoveableBomb>(Case(0, 0));
        bomb.OnDestroy = destroyedBomb => raised++;
        // The group starts on (1,0), so an explicit target hits it right away without waiting for
        // a fuse.
        bomb.Explode(Case(1, 0));
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
        Assert.Equal(1, raised);

        MoveableBomb dud = Bomb<MoveableBomb>(Case(2, 2));
        dud.OnDestroy = destroyedBomb => raised++;
        // A null target removes the bomb without damage and without raising its OnDestroy, so
        // raised stays at 1.
        dud.Explode(null);
        // One frame is needed before either destroyed bomb reads as false.
        Run(0.02f);
        Assert.False(bomb);
        Assert.False(dud);
        Assert.Equal(new[] { 8, 8, 8 }, Lives());
        Assert.Equal(1, raised);
    }

    [Fact]
    public void GameEvent_DestroysItsObjectsWhenItGoes()
    {
        MoveableBomb bomb = Bomb<MoveableBomb>(Case(0, 0));
        // Destroying the current event's object takes the bomb with it after one frame.
        Object.Destroy(Fight.CurrentEvent.gameObject);
        Run(0.02f);
        Assert.False(bomb);
    }

    [Fact]
    public void MoveableBombIce_FreezesACaughtGroupOnce()
    {
        Bomb<MoveableBombIce>(Case(0, 0)).Explode(Case(1, 0));
        // A second ice blast on the same group must not add another block. Assert.Single below
        // enforces this.
        Bomb<MoveableBombIce>(Case(0, 0)).Explode(Case(1, 0));

        Assert.True(Group.HasGroupEffect());
        // Objects loaded from resources carry their "Fight/" path as their name.
        GameObject iceBlock = Assert.Single(Named("Fight/GroupIceBlock"));
        Assert.Same(Group.transform, iceBlock.transform.parent);
    }

    [Fact]
    public void MoveableBombLava_FracturesTheLavaInTheBlast_CentreIncluded()
    {
        LavaCaseEffect[] lava = new LavaCaseEffect[3];
        // The first case is the bomb's centre, the second is beside it and the third is diagonal
        // to the centre.
        BoardCase[] cases = new[] { Case(1, 1), Case(1, 2), Case(0, 0) };
        for (int i = 0; i < cases.Length; i++)
        {
            lava[i] = new GameObject("Lava").AddComponent<LavaCaseEffect>();
            cases[i].CurrentEffectOnTile = lava[i];
        }
        // Nothing else triggers the bomb, so its fuse alone decides when the lava changes.
        Bomb<MoveableBombLava>(Case(1, 1));

        Run(5.2f);
        Assert.Equal(LavaCaseState.Fractured, lava[0].State);
        Assert.Equal(LavaCaseState.Fractured, lava[1].State);
        // The diagonal case (0,0) lies outside the blast and stays intact.
        Assert.Equal(LavaCaseState.Intact, lava[2].State);
    }

    [Fact]
    public void MoveableBombPoison_LeavesAPoisonCellThatHurtsHeroes()
    {
        MoveableBombPoison poison = new GameObject("Poison").AddComponent<MoveableBombPoison>();
        poison.gameObject.AddComponent<ActorViewStandAlone>();
        poison.Visual = new GameObject("Visual");
        poison.BoardCase = Case(1, 0);
        poison.Damage = 3;
        // With no argument, the bomb explodes on its own BoardCase field, here the group's case
        // (1,0).
        poison.Explode();

        Run(0.1f);
        // Each hero loses the 3 set in Damage, and the bomb's Visual is hidden.
        Assert.Equal(new[] { 7, 7, 7 }, Lives());
        Assert.False(poison.Visual.activeSelf);
        Run(3.2f);
        // After about 3.3 seconds the poison cell and the bomb object are both gone.
        Assert.Empty(Named("Fight/PoisonCell"));
        Assert.False(poison);
    }

    [Fact]
    public void PotionBoardItem_IsTakenByAnEnteringGroup()
    {
        PotionBoardItem potion = new GameObject("Potion").AddComponent<PotionBoardItem>();
        potion.gameObject.AddComponent<ActorViewStandAlone>();
        new GameObject("VisualSocle").transform.SetParent(potion.transform);
        potion.Initialize(Case(0, 0));
        // The count is read before the pickup, so the check below only needs a difference of one.
        int collected = Fight.InGameBonus.CollectedItems;
        Run(0.02f);

        Group.MoveFly(Case(0, 0), 0);
        // The group entering the case frees it at once, while the potion object needs another
        // frame to be destroyed.
        Assert.Null(Case(0, 0).CurrentItemOnTile);
        Run(0.02f);
        Assert.False(potion);
        Assert.Equal(collected + 1, Fight.InGameBonus.CollectedItems);
    }

    [Fact]
    public void RockBoardItem_HidesShowsAndCrumbles()
    {
        RockBoardItem rock = Rock(Case(2, 2));
        rock.ActorView.Actions.Add(new AnimationClip { name = "Show", length = 0.4f });
        rock.ActorView.Actions.Add(new AnimationClip { name = "Destroy", length = 0.4f });
        // A freshly placed rock is hidden: collider off, view state "Hided", already at its case's
        // position.
        Assert.False(rock.Collider.enabled);
        Assert.Equal("Hided", rock.ActorView.CurrentState);
        Assert.Equal(Case(2, 2).transform.position, rock.transform.position);

        rock.Show();
        Run(0.1f);
        // The collider is still off partway through the 0.4-second Show clip and is on by 0.3
        // seconds.
        Assert.False(rock.Collider.enabled);
        Run(0.2f);
        Assert.True(rock.Collider.enabled);
        Run(0.2f);
        Assert.Equal("Idle", rock.ActorView.CurrentState);

        // DamageRock only marks the rock as hit, and the rock stays on its case.
        rock.DamageRock();
        Assert.True(rock.WasHit);
        rock.DestroyRock();
        Run(0.3f);
        Assert.Null(Case(2, 2).CurrentItemOnTile);
        // The case is freed before the Destroy clip ends, but the object lives until about its
        // 0.4-second length has run.
        Assert.True(rock);
        Run(0.2f);
        Assert.False(rock);
    }

    [Fact]
    public void SwitchColorButton_SwitchesOnEachEntry_AfterALockedFirstPress()
    {
        SwitchColorButtonBoardItem button = new GameObject("Button").AddComponent<SwitchColorButtonBoardItem>();
        button.View = button.gameObject.AddComponent<ActorViewStandAlone>();
        int switches = 0;
        button.OnSwitch = () => switches++;
        // The button is set on (1,0), where the group already stands.
        button.Initialize(Case(1, 0));

        Group.MoveFly(Case(0, 0), 0);
        Assert.Equal("IdleBlue", button.View.CurrentState);
        Group.MoveFly(Case(1, 0), 0);
        // The first entry shows the press but does not switch. This is the locked first press.
        Assert.Equal("PressedBlue", button.View.CurrentState);
        Assert.Equal(0, switches);

        Group.MoveFly(Case(0, 0), 0);
        Group.MoveFly(Case(1, 0), 0);
        // Each later entry switches colour and raises OnSwitch once.
        Assert.Equal("PressedPink", button.View.CurrentState);
        Assert.Equal(1, switches);
        Group.MoveFly(Case(0, 0), 0);
        Assert.Equal("IdlePink", button.View.CurrentState);
    }
}

/*
 * Plays one enemy kind at a time in the GamePlay scene and checks its behaviour: movement, attacks
 * on the stage, reactions to shots and thunder, death, pay and the counters a death feeds. The
 * GamePlayTest base's helpers start a level (Play), spawn a prefab (Spawn), stand in for physics
 * contact (Touch) and read health and modifier flags, while EngineHost.Run and Frame advance game
 * time. Animation ends are driven by hand with Animator.ExitState or EndState, at the point where
 * the real clip would finish. Stage health checks count down from 30.
 */
using System.Linq;
using Contracts;
using UnityEngine;
using Xunit;

// J26: each enemy kind, the host's prefab spawned into the GamePlay scene; the animations' ends and the
// physics' triggers are done by hand.
public class EnemyTests : GamePlayTest
{
    [Theory]
    [InlineData("Clown")]
    [InlineData("Hooligan")]
    [InlineData("Technofan")]
    [InlineData("Bat")]
    public void J26_WalkingKindMovesAttacksTheStageReactsToHitsStunsAndThunderThenDiesAndPays(string kind)
    {
        var prefab = Scenes.EnemyKind(kind);
        Play(() => Goals(GoalType.KillEnemies), Scenes.Wave(prefab, 1, 60), Scenes.Wave(Bunny, 1, 60));
        // Single requires the first wave's enemy to be the only one active at this point, before
        // any Bunny from the second wave.
        var enemy = EnemiesManager.instance.ActiveEnemies.Single();
        // Money and health are read before the fight so that the payout and the two hits can be
        // checked against them.
        var money = enemy.GetComponent<EnemyCore>().money;
        var health = Health(enemy);
        var x = enemy.transform.position.x;
        EngineHost.Run(1f);
        Assert.True(enemy.transform.position.x < x);

        Touch(enemy, Stage);
        EngineHost.Run(1.1f);
        // One melee hit of 7/6 lands within 1.1 s: 30 - 1.1667 = 28.833, compared to three
        // decimals.
        Assert.Equal(30 - 7 / 6f, Stage.HealthActual, 3);
        // A projectile hit of 1 takes one health, sets RedStunned and pushes the walker back, and
        // 0.6 s later the stun is over.
        enemy.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.5f, 1);
        Assert.Equal(health - 1, Health(enemy));
        Assert.True(Flag(enemy, EnemyAIBase.Modifiers.RedStunned));
        Assert.True(enemy.GetComponent<LandEnemyMovement>().isPushingBack);
        EngineHost.Run(0.6f);
        Assert.False(Flag(enemy, EnemyAIBase.Modifiers.RedStunned));
        // Thunder takes a further point, health - 2 in all, and stuns again.
        enemy.GetComponent<EnemyControllerBase>().StruckWithThunder(1, 1);
        Assert.Equal(health - 2, Health(enemy));
        Assert.True(Flag(enemy, EnemyAIBase.Modifiers.RedStunned));

        Kill(enemy);
        // The kill pays exactly the EnemyCore money read at the start and counts once for the
        // game, the kill goal and the achievement.
        Assert.Equal(money, Game.EarnedMoney);
        Assert.Equal(1, Game.CountEnemyDie);
        Assert.Equal(1, Done(GoalType.KillEnemies));
        Assert.Equal(1, SavedAchievements.instance.killedEnemies);
        // After 3 s the dead enemy is put away: inactive and out of ActiveEnemies.
        EngineHost.Run(3f);
        Assert.False(enemy.activeSelf);
        Assert.Empty(EnemiesManager.instance.ActiveEnemies);
    }

    [Fact]
    public void J26_ThunderKillsABunnyOutright()
    {
        Play(Scenes.Wave(Bunny, 2, 60));
        var bunny = EnemiesManager.instance.ActiveEnemies[0];

        // Thunder of (1, 1) kills the Bunny at once, and a Bunny pays 5.
        bunny.GetComponent<EnemyControllerBase>().StruckWithThunder(1, 1);

        Assert.False(bunny.GetComponent<EnemyCore>().IsAlive());
        Assert.Equal(5, Game.EarnedMoney);
    }

    [Fact]
    public void J26_ABunnyThePoolHandsOutAgainOnALateLevelIsNoTougherThanBefore()
    {
        Load("MainMenu");
        Data.instance.Waves = new[] { Scenes.Wave(Bunny, 1, 60) }.ToList();
        // Level 40 is played with a single Bunny wave, so the health read below is the Bunny's
        // health on that level.
        Data.instance.CurrentPlayedLevel = 40;
        Load("GamePlay", 4.6f);
        var bunny = EnemiesManager.instance.ActiveEnemies.Single();
        var health = Health(bunny);
        Kill(bunny);
        EngineHost.Run(3f);

        // Once the Bunny has been put away, the next Spawn hands back the very same object, and
        // its health must equal the first reading rather than be raised again for the level.
        Assert.Same(bunny, Spawn(Bunny).Single());
        Assert.Equal(health, Health(bunny));
    }

    [Fact]
    public void J26_HooliganBeatenWhileAttackingDropsHisBatAndHitsSofterButFaster()
    {
        Play();
        var hooligan = Spawn(Scenes.EnemyKind("Hooligan"))[0];
        var attack = hooligan.GetComponent<EnemyMeleeAttack>();
        // The hooligan touches the stage for one frame before the hits, so they land while it
        // attacks.
        Touch(hooligan, Stage);
        EngineHost.Frame();

        // A hit of 4 leaves the strength at 7/6; the next hit of 1 breaks the bat, giving strength
        // 7/6 × 0.4 ≈ 0.467 and attack speed 1.4.
        hooligan.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(4, 0.1f);
        Assert.Equal(7 / 6f, attack.AttackStrength, 3);
        hooligan.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.1f);
        Assert.Equal(7 / 6f * 0.4f, attack.AttackStrength, 3);
        Assert.Equal(1.4f, attack.AttackSpeed, 3);
        Assert.True(hooligan.GetComponent<Animator>().IsTriggerSet("batBreakEvent"));
        // Movement stops while the bat breaks and resumes at 0.7 once SMBBatBreak is exited.
        Assert.Equal(0, hooligan.GetComponent<EnemyMovementBase>().CurrentMoveSpeed);
        hooligan.GetComponent<Animator>().ExitState<SMBBatBreak>();
        Assert.Equal(0.7f, hooligan.GetComponent<EnemyMovementBase>().CurrentMoveSpeed);
    }

    [Fact]
    public void J26_HooliganWithDogTakesHisFirstHitThenLetsTheDogAndHooliganLoose()
    {
        Play();
        var prefab = Scenes.EnemyKind("HooliganWithDog");
        var pair = Spawn(prefab)[0];

        // The pair has 7 health: a hit of 1 leaves 6 and keeps it whole, and the next hit of 2
        // removes it, leaving a dog at its position and one hooligan.
        pair.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.2f, 0.5f);
        Assert.Equal(7 - 1, Health(pair));
        Assert.True(pair.activeSelf);
        pair.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(2);
        Assert.False(pair.activeSelf);
        var dog = Active<LandEnemyController>().Single(e => e.name.StartsWith("Dog"));
        Assert.Equal(pair.transform.position, dog.transform.position);
        Assert.Single(Active<EnemyHooliganController>());

        // A second pair set at x 0.9, y -2 splits within 0.1 s with no hit, giving a second dog.
        var walker = Spawn(prefab)[0];
        walker.transform.position = new Vector3(0.9f, -2);
        EngineHost.Run(0.1f);
        Assert.False(walker.activeSelf);
        Assert.Equal(2, Active<LandEnemyController>().Count(e => e.name.StartsWith("Dog")));
    }

    [Fact]
    public void J26_JugglerRunsToAPointThrowsAtTheStageAndGoesOn()
    {
        Play();
        // These are the two places a juggler may stop: the throwable trigger and the magician stop
        // trigger.
        var points = new[] { GameSetting.NAME_THROWABLE_TRIGGER, GameSetting.NAME_MAGICIAN_STOP_TRIGGER }.Select(n => GameObject.Find(n).transform).ToArray();
        var juggler = Spawn(Scenes.EnemyKind("Juggler"))[0];

        // The loop allows up to 40 steps of 0.5 s, 20 s of game time, for the juggler to start
        // throwing.
        for (int i = 0; i < 40 && !Flag(juggler, EnemyAIBase.Modifiers.Throwing); i++) EngineHost.Run(0.5f);
        // The juggler must be within 0.2 units of one point, compared squared as 0.04.
        Assert.Contains(points, p => (juggler.transform.position - p.position).sqrMagnitude < 0.04f);
        Assert.True(juggler.GetComponent<Animator>().GetBool("attack"));
        // Ending the attack state the first time releases the thrown projectile, and ending it
        // again clears Throwing.
        juggler.GetComponent<Animator>().ExitState<SMBJugglerAttack>();
        var thrown = Active<ThrowableProjectile>().Single();
        EngineHost.Run(0.2f);
        Assert.True(thrown.transform.position.x < juggler.transform.position.x);
        // The throw costs the stage 1 health, 30 to 29, and the projectile is put away.
        Touch(thrown.gameObject, Stage);
        Assert.Equal(29, Stage.HealthActual);
        Assert.False(thrown.gameObject.activeSelf);
        juggler.GetComponent<Animator>().ExitState<SMBJugglerAttack>();
        Assert.False(Flag(juggler, EnemyAIBase.Modifiers.Throwing));

        // A hit of 1 takes the juggler from 7 to 6, and killing it pays 7.
        juggler.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.5f);
        Assert.Equal(6, Health(juggler));
        Kill(juggler);
        Assert.Equal(7, Game.EarnedMoney);
    }

    [Fact]
    public void J26_GhostChargesFromItsLineHitsTheStageBacksUpAndCountsAsUndead()
    {
        Play(() => Goals(GoalType.KillUndead));
        var ghost = Spawn(Scenes.EnemyKind("Ghost"))[0];
        var ai = ghost.GetComponent<EnemyGhostAI>();
        // The ghost starts at x 0, and after 0.5 s of charging x must lie between -2.1 and -1.8.
        ghost.transform.position = new Vector3(0, -2.5f);

        // Touching the charging trigger starts the preparation and sets the "charge" bool; exiting
        // the preparation state lets the ghost charge.
        Touch(ghost, GameSetting.NAME_CHARGING_TRIGGER);
        Assert.Equal(EnemyGhostAI.GhostState.PreparingToCharge, ai.ghostState);
        Assert.True(ghost.GetComponent<Animator>().GetBool("charge"));
        ghost.GetComponent<Animator>().ExitState<SMBOnFinishedPreparingToCharge>();
        EngineHost.Run(0.5f);
        Assert.InRange(ghost.transform.position.x, -2.1f, -1.8f);
        Touch(ghost, Stage);
        // The charge hits for 3 + 1/6: 30 - 3.1667 = 26.833, and the ghost then backs up past x -2
        // within 0.5 s.
        Assert.Equal(30 - 3 - 1 / 6f, Stage.HealthActual, 3);
        Assert.Equal(EnemyGhostAI.GhostState.BackingUp, ai.ghostState);
        EngineHost.Run(0.5f);
        Assert.True(ghost.transform.position.x > -2);

        Kill(ghost);
        // The ghost counts toward the KillUndead goal and pays 7.
        Assert.Equal(1, Done(GoalType.KillUndead));
        Assert.Equal(7, Game.EarnedMoney);
    }

    [Fact]
    public void J26_GraffitiManAppearsUnhittableThenWalksAndPaintsTheWallUntilHit()
    {
        Play();
        var graffiti = GameObject.Find("Graffiti0").GetComponent<SpriteRenderer>();
        var man = Spawn(Scenes.EnemyKind("GraffitiMan"))[0];

        // While hidden, a hit of 1 leaves health at 7 and the man can't be picked up; he shows
        // after 7.1 s.
        Assert.True(man.GetComponent<EnemyGraffitiManAI>().IsHidden);
        man.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1);
        Assert.Equal(7, Health(man));
        Assert.False(man.GetComponent<LandEnemyController>().CanBePickedUp());
        EngineHost.Run(7.1f);
        Assert.False(man.GetComponent<EnemyGraffitiManAI>().IsHidden);
        // His appear animation must be exited before he walks away from where he stood.
        man.GetComponent<Animator>().ExitState<SMBGraffitiAppeared>();
        var start = man.transform.position;
        EngineHost.Run(0.5f);
        Assert.NotEqual(start, man.transform.position);

        // After 1.6 s of painting, the Graffiti0 sprite's alpha is above 0.01; a hit of 1 stops
        // the painting and takes health to 6.
        man.GetComponent<EnemyGraffitiManController>().StartPainting();
        EngineHost.Run(1.6f);
        Assert.True(graffiti.color.a > 0.01f);
        man.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.5f);
        Assert.False(man.GetComponent<Animator>().GetBool("painting"));
        Assert.Equal(6, Health(man));
    }

    [Fact]
    public void J26_AcrobatDropsASnakesPileWhoseSnakesBiteTheStageOnce()
    {
        Play();
        var acrobat = Spawn(Scenes.EnemyKind("Acrobat"))[0];
        // The acrobat starts Idle, and the two calls below put it swinging with snakes and drop
        // them at once as one SnakesPile.
        Assert.Equal(EnemyAcrobatAI.AcrobatState.Idle, acrobat.GetComponent<EnemyAcrobatAI>().acrobatState);

        acrobat.GetComponent<EnemyAcrobatMovement>().SetSwingingWithSnakes();
        acrobat.GetComponent<EnemyAcrobatMovement>().DropSnakes();
        var dropped = Active<SnakesPile>().Single();
        dropped.transform.position = new Vector3(dropped.transform.position.x, -4.6f); // its fall, by gravity
        EngineHost.Frame();
        // One frame at that height sets the "fall" trigger, and ending the fallen state lets out 3
        // to 5 snakes.
        Assert.True(dropped.GetComponent<Animator>().IsTriggerSet("fall"));
        dropped.GetComponent<Animator>().ExitState<SMBSnakesPileFallen>();
        var snakes = Active<EnemySnakeAttack>();
        Assert.InRange(snakes.Count, 3, 5);
        Touch(snakes[0].gameObject, Stage);
        // One bite costs 1 + 1/6: 30 - 1.1667 = 28.833, and the snake starts fading.
        Assert.Equal(30 - 1 - 1 / 6f, Stage.HealthActual, 3);
        Assert.True(Flag(snakes[0].gameObject, EnemyAIBase.Modifiers.Fading));
        snakes[1].gameObject.SetActive(false); // put away and handed out again by the pool
        snakes[1].gameObject.SetActive(true);
        Touch(snakes[1].gameObject, Stage);
        // A snake handed out again bites once more: 30 - 2 × 1.1667 = 27.667.
        Assert.Equal(30 - 2 * (1 + 1 / 6f), Stage.HealthActual, 3);

        // Thunder kills the acrobat, which pays 7, and one ThrowableProjectile is active
        // afterwards.
        acrobat.GetComponent<EnemyControllerBase>().StruckWithThunder(1, 1);
        Assert.False(acrobat.GetComponent<EnemyCore>().IsAlive());
        Assert.Equal(7, Game.EarnedMoney);
        Assert.Single(Active<ThrowableProjectile>());
    }

    [Fact]
    public void J26_AcrobatStartingHisSwingJustPastUprightSwingsOn()
    {
        Play();
        var acrobat = Spawn(Scenes.EnemyKind("Acrobat"))[0];
        acrobat.GetComponent<EnemyAcrobatMovement>().SetIdleSwinging();
        acrobat.transform.rotation = Quaternion.Euler(0, 0, 91.9f); // its random start, a little past upright

        EngineHost.Run(0.5f);
        Assert.Equal(EnemyAcrobatAI.AcrobatState.IdleSwinging, acrobat.GetComponent<EnemyAcrobatAI>().acrobatState);
    }

    [Fact]
    public void J26_CannonStopsAtItsLineAndFiresCannonMenAtTheStageThenDisappears()
    {
        Play();
        var cannon = Spawn(Scenes.EnemyKind("Cannon"))[0];
        var animator = cannon.GetComponent<Animator>();

        // The ignite trigger halts the cannon: its x is unchanged 1.6 s later, when "kaboom" is
        // set.
        Touch(cannon, GameSetting.NAME_CANNON_IGNITE_TRIGGER);
        var x = cannon.transform.position.x;
        EngineHost.Run(1.6f);
        Assert.Equal(x, cannon.transform.position.x);
        Assert.True(animator.IsTriggerSet("kaboom"));
        // EndState stands in for the animation's Kaboomed step, which fires one cannon man that
        // flies left and upward.
        EndState<SMBCannon>(cannon, SMBCannon.CannonAction.Kaboomed);
        var man = Active<EnemyCannonManController>().Single().gameObject;
        var start = man.transform.position;
        EngineHost.Run(0.5f);
        Assert.True(man.transform.position.x < start.x && man.transform.position.y > start.y);
        Touch(man, Stage);
        // A cannon man costs the stage 10 health, 30 to 20, and gets the "hit" trigger.
        Assert.Equal(20, Stage.HealthActual);
        Assert.True(man.GetComponent<Animator>().IsTriggerSet("hit"));

        EndState<SMBCannon>(cannon, SMBCannon.CannonAction.Kaboomed);
        // A second Kaboomed fires another man, which touches the guitarist instead, and the money
        // reaches 7.
        Touch(Active<EnemyCannonManController>().Single(m => m.gameObject != man).gameObject, GameObject.Find("Guitarist").transform);
        Assert.Equal(7, Game.EarnedMoney);
        // 2.4 s later the cannon sets "disappear", and ending that step counts one enemy death.
        EngineHost.Run(2.4f);
        Assert.True(animator.IsTriggerSet("disappear"));
        EndState<SMBCannon>(cannon, SMBCannon.CannonAction.Disappear);
        Assert.Equal(1, Game.CountEnemyDie);
    }

    [Fact]
    public void J26_ClownCarStopsToLetOutClownsWhoseDeathsAreNotCountedAgain()
    {
        Play();
        var car = Spawn(Scenes.EnemyKind("ClownCar"))[0];
        var animator = car.GetComponent<Animator>();

        // The get-off trigger halts the car within 0.5 s and sets "getoff".
        Touch(car, GameSetting.NAME_CLOWN_GET_OFF_TRIGGER);
        var x = car.transform.position.x;
        EngineHost.Run(0.5f);
        Assert.Equal(x, car.transform.position.x);
        Assert.True(animator.IsTriggerSet("getoff"));
        // The first exit of SMBClownCar leaves canRepeat true; the second clears it and sets the
        // animator's speed to 0, with two clowns out.
        animator.ExitState<SMBClownCar>();
        Assert.True(animator.GetBool("canRepeat"));
        animator.ExitState<SMBClownCar>();
        Assert.False(animator.GetBool("canRepeat"));
        Assert.Equal(0, animator.speed);
        var clowns = Active<EnemyClownController>();
        Assert.Equal(2, clowns.Count);

        // Killing a car clown pays 10 yet leaves CountEnemyDie at 0, and the car itself still
        // takes hits, 7 to 6.
        Kill(clowns[0].gameObject);
        Assert.Equal(10, Game.EarnedMoney);
        Assert.Equal(0, Game.CountEnemyDie);
        car.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.5f);
        Assert.Equal(6, Health(car));
    }

    [Fact]
    public void J26_DoveFliesToTheStageNosedivesOntoItAndFliesOn()
    {
        Play();
        var dove = Spawn(Scenes.EnemyKind("Dove"))[0];
        var ai = dove.GetComponent<EnemyDoveAI>();

        // The loop allows up to 60 steps of 0.5 s, 30 s, while the dove flies to its point, and it
        // must then be starting its nosedive.
        for (int i = 0; i < 60 && ai.doveState == EnemyDoveAI.DoveState.FlyingToPoint; i++) EngineHost.Run(0.5f);
        Assert.Equal(EnemyDoveAI.DoveState.StartingNosedive, ai.doveState);
        dove.GetComponent<Animator>().ExitState<SMBDoveNosedive>();
        var start = dove.transform.position;
        EngineHost.Run(0.2f);
        // After the nosedive state ends the dove moves left and down; hitting the stage costs 2,
        // 30 to 28, and it flies to a point again.
        Assert.True(dove.transform.position.x < start.x && dove.transform.position.y < start.y);
        Touch(dove, Stage);
        Assert.Equal(28, Stage.HealthActual);
        Assert.Equal(EnemyDoveAI.DoveState.FlyingToPoint, ai.doveState);

        dove.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1, 0.5f);
        Assert.Equal(6, Health(dove));
        // Thunder leaves the dove Dispersing and dead.
        dove.GetComponent<EnemyControllerBase>().StruckWithThunder(1, 1);
        Assert.Equal(EnemyDoveAI.DoveState.Dispersing, ai.doveState);
        Assert.False(dove.GetComponent<EnemyCore>().IsAlive());
    }

    [Fact]
    public void J26_BatsScareTheGuitaristAndBeesTheVocalistUntilTheyAreGone()
    {
        Play(() =>
        {
            // The vocalist is unlocked and saved in Play's setup, so the band has a vocalist for
            // the bee to scare.
            SavedUnlockedMusicians.instance.vocalistIsUnlocked = true;
            PlayerProgress.SaveMusicians();
        });
        var guitarist = GameObject.Find("Guitarist").GetComponent<PlayerController>();
        var vocalist = Object.FindObjectOfType<VocalistController>();
        var bee = Spawn(Scenes.EnemyKind("Bee"))[0];
        var bats = Spawn(Scenes.EnemyKind("Bat"), 2);
        // One frame lets the new bats and bee scare their musicians.
        EngineHost.Frame();

        Assert.True(guitarist.MusicianIsScared);
        Assert.True(vocalist.MusicianIsScared);
        Assert.True(vocalist.VocalistScared);
        // A finger at screen point 0, 0 and 1 s of play give no projectile while the musicians are
        // scared.
        Finger(0, 0);
        EngineHost.Run(1f);
        Assert.Empty(Active<Projectile>());

        foreach (var enemy in bats.Append(bee)) Kill(enemy);
        // 3 s after all three die the guitarist gets brave; once SMBGotBrave is exited neither
        // musician is scared, and within 1.1 s shots are fired again.
        EngineHost.Run(3f);
        Assert.True(guitarist.GetComponent<Animator>().GetBool("getsBrave"));
        guitarist.GetComponent<Animator>().ExitState<SMBGotBrave>();
        Assert.False(guitarist.MusicianIsScared);
        Assert.False(vocalist.VocalistScared);
        EngineHost.Run(1.1f);
        Assert.NotEmpty(Active<Projectile>());
    }

    [Fact]
    public void J26_BeeWhoseMusicianIsNotInTheBandScaresNobodyAndLeavesTheCountsAlone()
    {
        Play();
        var bee = Spawn(Scenes.EnemyKind("Bee"))[0];
        EngineHost.Frame();

        // With no vocalist in the band the bee has no EnemyWhoScares, and the static beesCounter
        // stays 0.
        Assert.True(bee.GetComponent<EnemyWhoScares>() == null);
        Assert.Equal(0, EnemyWhoScares.beesCounter);

        SavedUnlockedMusicians.instance.vocalistIsUnlocked = true;
        PlayerProgress.SaveMusicians();
        // After unlocking the vocalist and reloading GamePlay, one bee raises the counter to 1 and
        // scares the vocalist.
        Load("GamePlay", 4.6f);
        Spawn(Scenes.EnemyKind("Bee"));
        Assert.Equal(1, EnemyWhoScares.beesCounter);
        Assert.True(Object.FindObjectOfType<VocalistController>().MusicianIsScared);
    }

    [Fact]
    public void J26_TechnofanStopsToSendWavesThatBlockShotsAndItsDeathCountsForItsAchievements()
    {
        Play();
        var fan = Spawn(Scenes.EnemyKind("Technofan"))[0];
        // 3.1 s after spawning the fan is attacking; it then holds still, and 0.2 s later it has
        // sent one wave.
        EngineHost.Run(3.1f);
        Assert.True(fan.GetComponent<TechnoFanAI>().isAttacking);
        var x = fan.transform.position.x;
        EngineHost.Run(0.3f);
        Assert.Equal(x, fan.transform.position.x);
        EngineHost.Run(0.2f);
        Assert.Equal(1, fan.GetComponent<TechnoFanAttack>().TechnofanWavesCount);
        var wave = Active<TechnoFanProjectile>().Single();
        // The wave's height scale is at least 1, and it moves left each frame.
        Assert.True(wave.transform.localScale.y >= 1);
        var start = wave.transform.position.x;
        EngineHost.Frame();
        Assert.True(wave.transform.position.x < start);

        // A note fired from a finger at 0, 0 that touches the wave is put away.
        Finger(0, 0);
        EngineHost.Frame();
        var note = Active<Projectile>().Single();
        Touch(wave.gameObject, note.transform);
        Assert.False(note.gameObject.activeSelf);

        // The kill counts for both technofan achievements, each at 1.
        Kill(fan);
        Assert.Equal(1, SavedAchievements.instance.killedTechnofan);
        Assert.Equal(1, SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber);
    }
}

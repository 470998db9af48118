/*
 * Plays each boss fight from a fresh game. A test loads an arena with Game.Room, moves the hero,
 * lets time pass with Engine.Run, Engine.Step or Scenes.RunUntil, and checks what the boss scripts
 * did. Timings are pinned by running just short of a moment and then just past it, so changing a
 * boss's delays or speeds fails these tests. Clones are counted by their instance names, and fixed
 * Random seeds make boss choices repeat from run to run. Several tests end by checking that
 * Engine.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Puts the target gap units along +x from the hero in world space, whichever way the hero
    /// faces.
    /// </summary>
    static void Beside(CharacterController hero, GameObject target, float gap = 0.55f)
    {
        target.transform.position = hero.transform.position + new Vector3(gap, 0, 0);
    }

    [Fact]
    public void CrawlerArenaClosesWakesTheBossWhichChasesAttacksSummonsAndOnDeathOpensAndDrops()
    {
        var hero = Game.NewGame();
        hero.CurrentLife = 50;
        Game.Room("CrawlerArena", -38, -14.27f);
        var boss = GameObject.Find("CrawlerBoss(Clone)");
        var crawler = boss.GetComponent<CrawlerBoss>();
        var create = GameObject.Find("CrawlerTrigger").GetComponent<BossCreate>();
        var walls = new[] { create.WallOne, create.WallTwo };
        var starts = walls.Select(w => w.transform.position.x).ToArray();
        Game.Put(hero, -36);
        Assert.True(hero.CancelControl);
        Assert.True(walls.All(w => w.GetComponent<WallBoss>().Active));
        // Running 1.85 s and then 0.2 s more brackets the boss waking between 1.85 and 2.05 s
        // after the hero steps in.
        Engine.Run(1.85f);
        Assert.False(crawler.ActiveBoss);
        Engine.Run(0.2f);
        Assert.True(crawler.ActiveBoss);
        Assert.Same(create.WallOne, crawler.Wall1);
        Engine.Run(1);
        Assert.False(hero.CancelControl);

        crawler.AnimMonster.Play("Walk");
        float x = boss.transform.position.x;
        Engine.Run(0.5f);
        // The boss walks left 0.1 in 0.5 s, which is 0.2 units per second, checked to two
        // decimals.
        Assert.Equal(x - 0.1f, boss.transform.position.x, 2);
        Beside(hero, boss, 0.4f);
        Assert.True(Scenes.RunUntil(() => crawler.AnimMonster.GetBool("Attack"), 3));
        var claw = boss.transform.GetChild(1).GetComponent<BoxCollider2D>();
        // The claw collider turns on between 0.45 and 0.55 s after the attack flag was seen.
        Engine.Run(0.45f);
        Assert.False(claw.enabled);
        Engine.Run(0.1f);
        Assert.True(claw.enabled);
        Assert.True(Scenes.RunUntil(() => Game.Count("Bat(Clone)") == 1, 8));
        var minion = GameObject.Find("Bat(Clone)").GetComponent<MonsterScript>();
        Assert.False(minion.enabled);
        // The summoned bat is disabled when first found and enabled within the next 0.45 s.
        Engine.Run(0.45f);
        Assert.True(minion.enabled);

        // Two strikes 0.3 s apart, each from 0.55 to the boss's right, bring its life to zero or
        // below.
        Beside(hero, boss);
        Game.Strike(hero);
        Engine.Run(0.3f);
        Beside(hero, boss);
        Game.Strike(hero);
        Assert.True(crawler.MonsterLife <= 0);
        crawler.AnimMonster.Play("end");
        // After the end clip the boss is removed within 3 s, and the kill flag and at least one
        // drop follow.
        Assert.True(Scenes.RunUntil(() => GameObject.Find("CrawlerBoss(Clone)") == null, 3));
        Assert.True(hero.KilledCrawlerBoss);
        Assert.True(Game.Count("CrawlerItem(Clone)") >= 1);
        Engine.Run(3.2f);
        // starts holds the unrounded wall positions and is compared with the walls rounded to one
        // decimal. This passes only when the walls return to where they were and had started on a
        // one-decimal position.
        Assert.Equal(starts, walls.Select(w => (float)System.Math.Round(w.transform.position.x, 1)));
        WalkTo(hero, GameObject.Find("CrawlerItem(Clone)"), () => hero.ArmorPower);
    }

    /// <summary>The player walks to where a beaten boss's shell dropped its item until he has it.</summary>
    static void WalkTo(CharacterController hero, GameObject shell, System.Func<bool> taken)
    {
        Assert.False(taken());
        // The A key is chosen when the item lies left of the hero and D otherwise, with taken as
        // the condition given to Game.Walk.
        Game.Walk(shell.transform.position.x < hero.transform.position.x ? KeyCode.A : KeyCode.D, taken);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArenaReadsTheFlagItNamesAndThePlayersDeathReopensIt()
    {
        var hero = Game.NewGame();
        // With the flag set before the room loads, no boss spawns, and stepping in leaves the
        // hero's control and the walls alone.
        hero.KilledCrawlerBoss = true;
        Game.Room("CrawlerArena", -38, -14.27f);
        var create = GameObject.Find("CrawlerTrigger").GetComponent<BossCreate>();
        Assert.Null(GameObject.Find("CrawlerBoss(Clone)"));
        Game.Put(hero, -36);
        Assert.False(hero.CancelControl);
        Assert.False(create.WallOne.GetComponent<WallBoss>().Active);

        hero = Game.NewGame();
        hero.KilledCrawlerBoss = true;
        // The trigger is found on the arena the GUI keeps and is edited before Game.Room, so the
        // new flag name is in place when the room loads.
        create = Game.Gui().Fases.First(f => f.name == "CrawlerArena").GetComponentInChildren<BossCreate>();
        // Pointing the trigger at the still-false KilledShadowBoss flag spawns the crawler boss
        // even though KilledCrawlerBoss is true, which shows the arena reads the flag it names.
        create.PlayerVariavelName = "KilledShadowBoss";
        Game.Room("CrawlerArena", -38, -14.27f);
        Assert.NotNull(GameObject.Find("CrawlerBoss(Clone)"));
        Game.Put(hero, -36);
        Assert.True(hero.CancelControl);
        Assert.True(create.WallOne.GetComponent<WallBoss>().Active);
        Engine.Run(3.2f);
        Assert.False(create.WallOne.GetComponent<WallBoss>().Active);
        // With 1 life, touching a BossEnemy for two frames leaves -1, a loss of 2. After that
        // death, WallOne's Active flag is on again.
        hero.CurrentLife = 1;
        Game.Touching("BossEnemy", true);
        Engine.Run(2f / 60);
        Assert.Equal(-1f, hero.CurrentLife);
        Assert.True(create.WallOne.GetComponent<WallBoss>().Active);
    }

    [Fact]
    public void ShadowBossPicksAnAttackEveryFiveSecondsInIdleAndOnDeathExplodesOpensAndDrops()
    {
        var hero = Game.NewGame();
        hero.CurrentLife = 50;
        // Seed 2 fixes the random attack choice, which with this seed spawns 12 tentacles.
        Random.seed = 2;
        Game.Room("ShadowArena", 869.45f, 0.3f);
        var body = GameObject.Find("ShadowBoss");
        var boss = body.GetComponent<ShadowBoss>();
        var walls = new[] { GameObject.Find("ShadowWall1"), GameObject.Find("ShadowWall2") };
        boss.AnimMonster.Play("Idle");
        // Running 4.9 s and then 0.2 s more brackets the attack at about five seconds of Idle.
        Engine.Run(4.9f);
        Assert.Equal(0, Game.Count("BossTentacle(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(12, Game.Count("BossTentacle(Clone)"));

        boss.AnimMonster.Play("Down");
        Engine.Run(2f / 60);
        // A strike during Down leaves the boss at 1 life. The next strike, in Idle, sets Dead.
        Game.Strike(hero);
        Assert.Equal(1f, boss.MonsterLife);
        boss.AnimMonster.Play("Idle");
        Engine.Run(2f / 60);
        Game.Strike(hero);
        Assert.True(boss.AnimMonster.GetBool("Dead"));
        Engine.Run(0.5f);
        Assert.True(Game.Count("ShadowExplosion(Clone)") >= 2);
        Assert.True(Scenes.RunUntil(() => GameObject.Find("ShadowBoss") == null, 3));
        Assert.Empty(GameObject.FindGameObjectsWithTag("BossEnemy"));
        Assert.True(walls[0].GetComponent<WallBoss>().Active);
        Assert.True(hero.KilledShadowBoss);
        Assert.Equal(1, Game.Count("ShadowItem(Clone)"));
        Engine.Run(3.2f);
        // The walls end at x 860 and 880, rounded to one decimal, 3.2 s after the death.
        Assert.Equal(new[] { 860f, 880f }, walls.Select(w => (float)System.Math.Round(w.transform.position.x, 1)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HarpyEventBreaksTheStatueAndTheHarpyAttacksAndOnDeathDropsAndRestoresTheRoom()
    {
        var hero = Game.NewGame();
        hero.CurrentLife = 50;
        // Seed 7 keeps the harpy's random choices, and with them the feather count, the same on
        // each run.
        Random.seed = 7;
        Game.Room("HarpyArena", -50.5f, 3.875f);
        var harpyEvent = GameObject.Find("HarpyEvent").GetComponent<BossHarpiaEvento>();
        var view = Camera.main.GetComponent<CameraBehavior>();
        Assert.False(harpyEvent.Pilar1.activeSelf);
        // Stepping in at -48.8 starts the event: control is taken, the pillar shows and the
        // camera's left limit moves to -48.52905.
        Game.Put(hero, -48.8f);
        Assert.True(hero.CancelControl);
        Assert.True(harpyEvent.Pilar1.activeSelf);
        Assert.Equal(-48.52905f, view.CameraMaxLeft);
        // Timeline from the trigger: the eyes show by 2 s, the statue bursts by 5 s, control
        // returns by 6.7 s, the harpy attacks by 10 s and three feathers exist by 12.2 s.
        Engine.Run(2);
        Assert.True(harpyEvent.Eyes.activeSelf);
        Engine.Run(3);
        Assert.Equal(1, Game.Count("StatueBurst(Clone)"));
        var harpy = GameObject.Find("Harpy(Clone)").GetComponent<HarpiaBoss>();
        Assert.Same(harpyEvent.EstatuaBroken, harpyEvent.Estatua.GetComponent<SpriteRenderer>().sprite);
        Assert.True(hero.CancelControl);
        Engine.Run(1.7f);
        Assert.False(hero.CancelControl);
        Assert.True(harpy.AnimMonster.enabled);
        Engine.Run(3.3f);
        Assert.True(harpy.attacking);
        Engine.Run(2.2f);
        Assert.Equal(3, Game.Count("Feather(Clone)"));

        // Two strikes 0.4 s apart kill the harpy and set its flag at once.
        Beside(hero, harpy.gameObject);
        Game.Strike(hero);
        Engine.Run(0.4f);
        Beside(hero, harpy.gameObject);
        Game.Strike(hero);
        Assert.True(harpy.HarpiaLife <= 0);
        Assert.True(hero.KilledHarpiaBoss);
        // Five feather bursts exist 1.1 s after the kill, and the item exists after 2.2 s, while
        // the pillar is still up.
        Engine.Run(1.1f);
        Assert.Equal(5, Game.Count("FeatherBurst(Clone)"));
        Engine.Run(1.1f);
        Assert.Equal(1, Game.Count("HarpyItem(Clone)"));
        Assert.True(harpyEvent.Pilar1.activeSelf);
        // Walking left past x -50 restores the room: music starts within 3 s, the harpy is gone,
        // the pillar hides and the left limit goes back to -66.87563.
        Game.Walk(KeyCode.A, () => hero.transform.position.x < -50);
        var music = Camera.main.audio;
        Assert.True(Scenes.RunUntil(() => music.isPlaying, 3));
        Assert.Null(GameObject.Find("Harpy(Clone)"));
        Assert.False(harpyEvent.Pilar1.activeSelf);
        Assert.Equal(-66.87563f, view.CameraMaxLeft);
        // The track plays once and has stopped 0.1 s past its clip length.
        Engine.Run(music.clip.length + 0.1f);
        Assert.False(music.isPlaying);
        WalkTo(hero, GameObject.Find("HarpyItem(Clone)"), () => hero.KnowShieldSpell);
    }

    /// <summary>The player stands in front of the dragon, turns to it and strikes with his sword.</summary>
    static void Slash(CharacterController hero, GameObject dragon)
    {
        // A positive x scale counts as facing left, so the hero goes 0.55 to the left and 0.1 up
        // and turns right. A negative scale mirrors all three.
        bool facesLeft = dragon.transform.localScale.x > 0;
        hero.transform.position = dragon.transform.position + new Vector3(facesLeft ? -0.55f : 0.55f, 0.1f, 0);
        hero.SendMessage(facesLeft ? "MoveRight" : "MoveLeft");
        Game.Strike(hero);
    }

    [Fact]
    public void DragonRoarsPatrolsLosesFiveAHitHeatsAndBreathesFireAtFortyFiveOrLess()
    {
        var hero = Game.NewGame();
        hero.CurrentLife = 50;
        Game.Room("DragonArena", 922, 0.3f);
        var body = GameObject.Find("Dragon");
        var dragon = body.GetComponent<BossDragon>();
        var animator = dragon.AnimMonster;
        // The dragon holds x 930 for 1.9 s and is walking left, with roar cleared, by 2.2 s.
        Engine.Run(1.9f);
        Assert.Equal(930f, body.transform.position.x);
        Engine.Run(0.3f);
        Assert.False(dragon.roar);
        Assert.True(body.transform.position.x < 930);
        animator.Play("Walk");

        // One slash costs 5 life, leaving 55, and sets Hit. At 55, the next step from the Hit clip
        // swaps Hit for Heat.
        Slash(hero, body);
        Assert.Equal(55f, dragon.MonsterLife);
        Assert.True(hero.KidForm != null);
        Assert.True(animator.GetBool("Hit"));
        animator.Play("Hit");
        Engine.Step();
        Assert.True(animator.GetBool("Heat"));
        Assert.False(animator.GetBool("Hit"));
        animator.Play("Heat");
        // Half a second into Heat the body collider is a trigger, and the hero placed 0.45 above
        // it does no damage.
        Engine.Run(0.5f);
        Assert.True(body.GetComponent<BoxCollider2D>().isTrigger);
        hero.transform.position = body.transform.position + new Vector3(0, 0.45f, 0);
        Engine.Step();
        Assert.Equal(55f, dragon.MonsterLife);

        animator.Play("Walk");
        // In Walk, moving the hero 3 away for a step and then onto the dragon's top costs the
        // dragon 5 more and throws the hero upward.
        hero.transform.position = body.transform.position + new Vector3(-3, 0.1f, 0);
        Engine.Step();
        hero.transform.position = body.transform.position + new Vector3(0, 0.45f, 0);
        Engine.Step();
        Assert.Equal(50f, dragon.MonsterLife);
        Assert.True(hero.rigidbody2D.velocity.y > 0);
        // With the hero out of reach at (930, 5), the dragon is still hot after 5 s and cools
        // within 60 s.
        hero.transform.position = new Vector3(930, 5, 0);
        Engine.Run(5);
        Assert.True(animator.GetBool("Heat"));
        Assert.True(Scenes.RunUntil(() => !animator.GetBool("Heat"), 60));

        // At 45 the Hit clip leads to AttackFire instead of Heat. After 1.6 s of Idle, three fires
        // exist.
        Slash(hero, body);
        Assert.Equal(45f, dragon.MonsterLife);
        animator.Play("Hit");
        Engine.Step();
        Assert.True(animator.GetBool("AttackFire"));
        animator.Play("AttackFireBall");
        Engine.Step();
        animator.Play("Idle");
        Engine.Run(1.6f);
        Assert.Equal(3, Game.Count("DragonFire(Clone)"));
        var fire = GameObject.Find("DragonFire(Clone)").GetComponent<BossDragonFire>();
        Assert.True(Scenes.RunUntil(() => fire.AnimMonster.GetBool("Fire"), 3));
        // The fire sits no more than 0.05 right of the hero, and its collider size equals
        // FireScale.
        Assert.True(fire.transform.position.x < hero.transform.position.x + 0.05f);
        Assert.Equal(fire.FireScale, fire.GetComponent<BoxCollider2D>().size);

        Engine.Run(2);
        animator.Play("Walk");
        // The loop slashes every 0.45 s until life is zero or below, whatever state the dragon is
        // in.
        while (dragon.MonsterLife > 0) { Slash(hero, body); Engine.Run(0.45f); }
        Assert.True(animator.GetBool("Die"));
        Assert.True(dragon.DeadEffect.activeSelf);
        Assert.False(dragon.enabled);
        Engine.Run(2);
        Assert.Null(GameObject.Find("Dragon"));
        // After the dragon is gone the hero can still walk 0.5 right and attack, with no engine
        // errors.
        float x = hero.transform.position.x;
        Game.Walk(KeyCode.D, () => hero.transform.position.x > x + 0.5f);
        hero.SendMessage("Attack");
        Assert.True(hero.animatorPlayer.GetBool("Attack"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FinalBossTalksSendsWavesChangesPhaseAtAThousandAndOnDeathLoadsTheEnding()
    {
        var hero = Game.NewGame();
        // 500 life and seed 7 keep the long fight and its random waves the same on each run.
        hero.CurrentLife = 500;
        Random.seed = 7;
        Game.Room("FinalArena", 956, 0.3f);
        var boss = GameObject.Find("FinalBoss").GetComponent<FinalBossBehavior>();
        Assert.True(hero.CancelControl);
        // The dialog opens by 2.1 s with the first conversation sprite and closes by 4.2 s, when
        // control returns in phase one.
        Engine.Run(2.1f);
        Assert.True(boss.BossDialog.activeSelf);
        Assert.Same(boss.BossConversation[0], boss.BossDialog.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(2.1f);
        Assert.False(boss.BossDialog.activeSelf);
        Assert.False(hero.CancelControl);
        Assert.True(boss.Fase1);
        // Two seconds into phase one there are 8 bats and 8 ghouls. By 10.5 s later, more bats
        // have come.
        Engine.Run(2);
        Assert.Equal(8, Game.Count("Bat(Clone)"));
        Assert.Equal(8, Game.Count("Ghoul(Clone)"));
        Engine.Run(10.5f);
        Assert.True(Game.Count("Bat(Clone)") > 8);

        // Three strikes 0.3 s apart leave 3 life and switch to phase two, which takes control for
        // up to 4 s.
        for (int hit = 0; hit < 3; hit++) { Game.Strike(hero); Engine.Run(0.3f); }
        Assert.Equal(3f, boss.MonsterLife);
        Assert.True(boss.Fase2);
        Assert.False(boss.Fase1);
        Assert.True(hero.CancelControl);
        Engine.Run(4);
        Assert.False(hero.CancelControl);
        Assert.True(boss.AnimMonster.GetBool("NewStage"));
        // The first shot spawns within 4 s at ShotPosition[0], matched to one decimal, and every
        // bat and ghoul is gone.
        Assert.True(Scenes.RunUntil(() => Game.Count("BossShot(Clone)") == 1, 4));
        Assert.Equal(boss.ShotPosition[0].transform.position.x, GameObject.Find("BossShot(Clone)").transform.position.x, 1);
        Assert.Same(GameObject.Find("ground"), boss.StageBoss);
        Assert.Equal(0, Game.Count("Bat(Clone)") + Game.Count("Ghoul(Clone)"));

        // One more strike ends the fight: explosions appear within 0.2 s, the hero's body is
        // kinematic by 3 s, and level 2 with EndGame loads within 9 s more.
        Game.Strike(hero);
        Assert.True(boss.MonsterLife <= 0);
        Assert.False(boss.Fase2);
        Engine.Run(0.2f);
        Assert.True(Game.Count("BossExplosion(Clone)") >= 1);
        Engine.Run(2.8f);
        Assert.True(hero.rigidbody2D.isKinematic);
        Assert.True(Scenes.RunUntil(() => Application.loadedLevel == 2, 9));
        Assert.NotNull(GameObject.Find("EndGame"));
    }
}

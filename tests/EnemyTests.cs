/*
 * Plays each ordinary enemy type in its own room and checks its patrol, sight, attack timing,
 * reset on disable and death. A test loads a room with Game.Room, lets time pass with Engine.Run,
 * Engine.Step or Scenes.RunUntil, and reads positions, animator flags and colliders. Turning a
 * room off and on again checks that an enemy returns to its start position and state. Most tests
 * end with StrikeDown, which kills the enemy with one strike.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static float Distance(GameObject a, CharacterController b) { return Vector3.Distance(a.transform.position, b.transform.position); }

    /// <summary>The enemy brought next to the player, who strikes it; it dies and is removed.</summary>
    static void StrikeDown(CharacterController hero, GameObject enemy, Animator animator, string dead = "Die")
    {
        // The enemy is put 0.55 ahead of the hero along his x scale: +0.55 when he faces right
        // (scale 1) and -0.55 after MoveLeft (scale -1).
        enemy.transform.position = hero.transform.position + new Vector3(0.55f * hero.transform.localScale.x, 0, 0);
        Game.Strike(hero);
        Assert.True(animator.GetBool(dead));
        Assert.True(Game.Count("MagicFlare(Clone)") >= 1);
        Engine.Run(0.6f);
        // The lookup is by name, so any object still carrying the enemy's name 0.6 s after the
        // strike fails the test.
        Assert.Null(GameObject.Find(enemy.name));
    }

    [Fact]
    public void FlyingMonsterWakesInSightChasesSlowsAfterTouchingAndDiesFromAHit()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Bats", 208.5f, 0.5f);
        var bat = GameObject.Find("Bat");
        var monster = bat.GetComponent<MonsterScript>();
        // The bat holds its start x of 210 for 1.1 s while the hero is away. With the hero at
        // 209.2 it sees him and closes in on the next step.
        Engine.Run(1.1f);
        Assert.Equal(210f, bat.transform.position.x);
        Game.Put(hero, 209.2f);
        float before = Distance(bat, hero);
        Engine.Step();
        Assert.True(Distance(bat, hero) < before);
        Assert.True(monster.AnimMonster.GetBool("Walk"));
        // Deactivating the room puts the bat straight back at 210.
        room.SetActive(false);
        Assert.Equal(210f, bat.transform.position.x);
        room.SetActive(true);
        // Touching the hero costs him life within 2 s, and on the step after the touch the bat's
        // speed is 0.5.
        Assert.True(Scenes.RunUntil(() => hero.CurrentLife < 3, 2));
        Engine.Step();
        Assert.Equal(0.5f, monster.MoveSpeed);
        StrikeDown(hero, bat, monster.AnimMonster);
        // The single strike deals 999 to a bat with 1 life, leaving 1 - 999.
        Assert.Equal(1 - 999f, monster.MonsterLife);
    }

    [Fact]
    public void GroundMonsterPatrolsTurnsAtFinishAndSwingsItsHitboxAtAPlayerInFront()
    {
        var hero = Game.NewGame();
        Game.Room("GroundMonsters", 496, 0.3f);
        var body = GameObject.Find("GroundMonster");
        var monster = body.GetComponent<MonsterScriptGround>();
        var hitbox = body.transform.GetChild(0).GetComponent<BoxCollider2D>();
        // After 1 s the monster is at 489 to one decimal. It turns right within 8 s and attacks
        // within 15 s, with the hero inside DistanceToSee and its x scale at -1.
        Engine.Run(1);
        Assert.Equal(489f, body.transform.position.x, 1);
        Assert.True(Scenes.RunUntil(() => monster.MoveRight, 8));
        Assert.True(Scenes.RunUntil(() => monster.AnimMonster.GetBool("Attack"), 15));
        Assert.True(Distance(body, hero) < monster.DistanceToSee);
        Assert.Equal(-1f, body.transform.localScale.x);
        monster.AnimMonster.Play("Attack");
        // The hitbox is on between 0.16 and 0.33 s into the Attack clip and off again after that.
        Engine.Run(0.16f);
        Assert.True(hitbox.enabled);
        Engine.Run(0.17f);
        Assert.False(hitbox.enabled);
        monster.AnimMonster.Play("Walk");
        // Turning the hero left makes StrikeDown put the monster 0.55 to his left.
        hero.SendMessage("MoveLeft");
        StrikeDown(hero, body, monster.AnimMonster);
    }

    [Fact]
    public void SwordEnemyIsTheGroundMonster()
    {
        var hero = Game.NewGame();
        Game.Room("Swords", 526, 0.3f);
        var body = GameObject.Find("SwordEnemy");
        Engine.Run(1);
        // After 1 s the sword enemy is at 519 to one decimal, and one strike kills it.
        Assert.Equal(519f, body.transform.position.x, 1);
        StrikeDown(hero, body, body.GetComponent<SwordEnemyBehavior>().AnimMonster);
    }

    [Fact]
    public void GhostChasesAttacksAfterThreeSecondsAndShootsAndResetsWhenDisabled()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Ghosts", 546, 0.5f);
        var body = GameObject.Find("Ghost");
        var ghost = body.GetComponent<GhostBehavior>();
        Engine.Run(1);
        Assert.Equal(549f, body.transform.position.x, 1);
        // Within 2.5 s the ghost sets Attack. The shot appears between 0.25 and 0.35 s into the
        // Attack clip.
        Assert.True(Scenes.RunUntil(() => ghost.AnimMonster.GetBool("Attack"), 2.5f));
        ghost.AnimMonster.Play("Attack");
        Engine.Run(0.25f);
        Assert.Equal(0, Game.Count("GhostShot(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(1, Game.Count("GhostShot(Clone)"));
        ghost.AnimMonster.Play("Walk");
        // Lowering life to 0.5 and deactivating the room resets the ghost to x 550 and life 1, so
        // the later strike meets full life.
        ghost.MonsterLife = 0.5f;
        room.SetActive(false);
        Assert.Equal(550f, body.transform.position.x);
        Assert.Equal(1f, ghost.MonsterLife);
        room.SetActive(true);
        StrikeDown(hero, body, ghost.AnimMonster);
    }

    [Fact]
    public void DCGhostFollowsAlongXOnceSeen()
    {
        var hero = Game.NewGame();
        Game.Room("DCGhosts", 578, 1);
        var body = GameObject.Find("DCGhost");
        var ghost = body.GetComponent<DCGhost>();
        // The DC ghost sets Walk on the first step. 1.1 s into its walk clip it is at x 579.4 to
        // one decimal, with y at 0.5.
        Engine.Step();
        Assert.True(ghost.AnimMonster.GetBool("Walk"));
        ghost.AnimMonster.Play("WalkDCGhost");
        Engine.Run(1.1f);
        Assert.Equal(579.4f, body.transform.position.x, 1);
        Assert.Equal(0.5f, body.transform.position.y);
        StrikeDown(hero, body, ghost.AnimMonster);
    }

    [Fact]
    public void SlimesAttackOnlyTheSideTheyFaceWithinTheirDifficultysRangeAndCooldown()
    {
        // Each case holds the slime's name, a hero x out of range, a hero x in range, the seconds
        // waited first, the attack flag, the collider center and width expected during the attack,
        // and the SlimeShot count.
        var cases = new[]
        {
            ("NormalSlime", 610.7f, 609.3f, 1.2f, "Attack1", new Vector2(0, 0.26f), 0.18f, 0),
            ("MediumSlime", 627.5f, 628.5f, 1.2f, "Attack2", new Vector2(-0.16f, 0.1f), 0.4f, 0),
            ("HardSlime", 645.5f, 646.5f, 2.2f, "Attack3", new Vector2(0, 0.1f), 0.18f, 1),
        };
        // Each case starts over with Game.NewGame and Game.Room. The name goes in as the assertion
        // message, so a failure shows which slime it was.
        foreach (var (name, away, near, cooldown, attack, center, width, shots) in cases)
        {
            var hero = Game.NewGame();
            Game.Room("Slimes", away, 0.3f);
            var body = GameObject.Find(name);
            var slime = body.GetComponent<GosmaBehavior>();
            // Waiting the cooldown with the hero away shows no attack, and Game.Put in range then
            // sets the flag at once.
            Engine.Run(cooldown);
            Assert.False(slime.AnimMonster.GetBool(attack), name);
            Game.Put(hero, near);
            Assert.True(slime.AnimMonster.GetBool(attack), name);
            slime.AnimMonster.Play(attack);
            // Two frames into the attack clip the flag is cleared and the collider has changed;
            // for example, MediumSlime's center becomes (-0.16, 0.1) with width 0.4. Only
            // HardSlime fires a shot.
            Engine.Run(2f / 60);
            Assert.False(slime.AnimMonster.GetBool(attack), name);
            Assert.Equal(center, body.GetComponent<BoxCollider2D>().center);
            Assert.Equal(width, body.GetComponent<BoxCollider2D>().size.x);
            Assert.Equal(shots, Game.Count("SlimeShot(Clone)"));
        }
    }

    [Fact]
    public void SlimeHopsTurnsAtFinishResetsWhenDisabledAndDiesFromAHit()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Slimes", 612, 0.3f);
        var body = GameObject.Find("NormalSlime");
        var slime = body.GetComponent<GosmaBehavior>();
        // The slime waits at 610 for 1.4 s, then hops left past 609.8 within 0.5 s and turns right
        // within 20 s.
        Engine.Run(1.4f);
        Assert.Equal(610f, body.transform.position.x);
        Engine.Run(0.5f);
        Assert.True(body.transform.position.x < 609.8f);
        Assert.True(Scenes.RunUntil(() => slime.MoveRight, 20));
        // Deactivating the room returns the slime to 610.
        room.SetActive(false);
        Assert.Equal(610f, body.transform.position.x);
        room.SetActive(true);
        // The hero faces left, so StrikeDown puts the slime on his left.
        hero.SendMessage("MoveLeft");
        StrikeDown(hero, body, slime.AnimMonster);
    }

    [Fact]
    public void WolfFacesThePlayerHowlsWhenItSeesHimThenWalksAndTurnsAtFinish()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Wolves", 676, 0.3f);
        var body = GameObject.Find("Wolf");
        var wolf = body.GetComponent<WolfBehavior>();
        // On the first step the wolf has x scale 1 and has not seen the hero. With the hero at
        // 677.5 it sees him and howls.
        Engine.Step();
        Assert.Equal(1f, body.transform.localScale.x);
        Assert.False(wolf.SeeActive);
        Game.Put(hero, 677.5f);
        Assert.True(wolf.SeeActive);
        Assert.True(wolf.AnimMonster.GetBool("Howl"));
        // The wolf holds 680 for 1 s of howling and by 1.3 s has stopped howling and moved left.
        Engine.Run(1);
        Assert.Equal(680f, body.transform.position.x);
        Engine.Run(0.3f);
        Assert.False(wolf.AnimMonster.GetBool("Howl"));
        Assert.True(body.transform.position.x < 680);
        // Deactivating the room resets both the wolf's position and SeeActive.
        room.SetActive(false);
        Assert.Equal(680f, body.transform.position.x);
        Assert.False(wolf.SeeActive);
        room.SetActive(true);
        Game.Put(hero, 677.5f);
        // Walking right shows as an x scale of -1 on this wolf.
        Assert.True(Scenes.RunUntil(() => wolf.MoveRight, 12));
        Assert.Equal(-1f, body.transform.localScale.x);
        hero.SendMessage("MoveRight");
        // Each strike first places the wolf 0.4 right of the hero, who faces right.
        System.Action strike = () =>
        {
            body.transform.position = hero.transform.position + new Vector3(0.4f, 0, 0);
            Game.Strike(hero);
        };
        strike();
        Assert.True(wolf.AnimMonster.GetBool("Pain"));
        // Toggling the room clears Pain. The next strike leaves 1 life, and a third strike 0.45 s
        // later sets Die.
        room.SetActive(false);
        room.SetActive(true);
        Assert.False(wolf.AnimMonster.GetBool("Pain"));
        strike();
        Assert.Equal(1f, wolf.MonsterLife);
        Engine.Run(0.45f);
        strike();
        Assert.True(wolf.AnimMonster.GetBool("Die"));
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("Wolf"));
    }

    [Fact]
    public void SkullBouncesReversesAtWallsAndShowsOnlyToAllSee()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Skulls", 702, 0.3f);
        var body = GameObject.Find("Skull");
        var skull = body.GetComponent<SkullBehavior>();
        Engine.Step();
        // The skull stays hidden until the hero's AllSee is on. Once shown, it jumps with positive
        // y velocity.
        Assert.False(skull.Skull.activeInHierarchy);
        hero.AllSee = true;
        Engine.Step();
        Assert.True(skull.Skull.activeInHierarchy);
        var rise = body.GetComponent<Rigidbody2D>();
        float jump = rise.velocity.y;
        Assert.True(jump > 0);
        Engine.Run(0.5f);
        Assert.Equal(709.5f, body.transform.position.x, 1);
        // Half the jump speed, set in the air, is kept for three frames.
        rise.velocity = new Vector2(0, jump / 2);
        Engine.Run(3f / 60);
        Assert.Equal(jump / 2, rise.velocity.y);
        // Lifting the body 2 for a step and then putting it back restores the full jump speed on
        // the following step.
        body.transform.position += new Vector3(0, 2, 0);
        Engine.Step();
        body.transform.position -= new Vector3(0, 2, 0);
        Engine.Step();
        Assert.Equal(jump, rise.velocity.y);
        // The skull reverses (MovLeftRight < 0) within 5 s and is past 708.2 0.5 s later.
        // Deactivating the room returns it to 710.
        Assert.True(Scenes.RunUntil(() => skull.MovLeftRight < 0, 5));
        Engine.Run(0.5f);
        Assert.True(body.transform.position.x > 708.2f);
        room.SetActive(false);
        Assert.Equal(710f, body.transform.position.x);
        room.SetActive(true);
        hero.SendMessage("MoveRight");
        body.transform.position = hero.transform.position + new Vector3(0.4f, 0, 0);
        Game.Strike(hero);
        Assert.True(skull.AnimMonster.GetBool("Die"));
        // The Skull reference reads as null right after the killing strike, before the body is
        // removed.
        Assert.True(skull.Skull == null);
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("Skull"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TentaclesRiseNearThePlayerOrOnTheirTimerAndAreHitOnlyInIdle()
    {
        var hero = Game.NewGame();
        Game.Room("Tentacles", 736, 0.3f);
        var tentacle = GameObject.Find("Tentacle").GetComponent<ShadowTentacles>();
        var timed = GameObject.Find("TimedTentacle").GetComponent<ShadowTentacles>();
        Engine.Step();
        Assert.False(tentacle.AnimMonster.GetBool("Start"));
        // The near tentacle starts when the hero is put at 739.6, and a strike during Start leaves
        // its life at 1.
        Game.Put(hero, 739.6f);
        Assert.True(tentacle.AnimMonster.GetBool("Start"));
        Game.Strike(hero);
        Assert.Equal(1f, tentacle.MonsterLife);
        tentacle.AnimMonster.Play("Idle");
        // Two frames into Idle its collider is enabled, and a strike sends it to Exit. It is gone
        // 0.6 s later.
        Engine.Run(2f / 60);
        Assert.True(tentacle.GetComponent<BoxCollider2D>().enabled);
        Game.Strike(hero);
        Assert.True(tentacle.AnimMonster.GetBool("Exit"));
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("Tentacle"));

        Assert.False(timed.AnimMonster.GetBool("Start"));
        // The timed tentacle starts by itself within 1 s and exits within 2.1 s after that.
        Assert.True(Scenes.RunUntil(() => timed.AnimMonster.GetBool("Start"), 1));
        Assert.True(Scenes.RunUntil(() => timed.AnimMonster.GetBool("Exit"), 2.1f));
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("TimedTentacle"));
    }

    [Fact]
    public void BouncingBallMovesDiagonallyTurnsAtGroundHurtsThePlayerAndGoesHomeWhenDisabled()
    {
        var hero = Game.NewGame();
        var room = Game.Room("Balls", 770, 0.3f);
        var ball = GameObject.Find("BounceBall").GetComponent<BouceBall>();
        // After 1 s the ball is at (766, 3). It turns down (MovUpDown < 0) within 2 s, from above
        // y 3.4.
        Engine.Run(1);
        Assert.Equal(766f, ball.transform.position.x, 1);
        Assert.Equal(3f, ball.transform.position.y, 1);
        Assert.True(Scenes.RunUntil(() => ball.MovUpDown < 0, 2));
        Assert.True(ball.transform.position.y > 3.4f);
        // One step touching the hero from 0.4 away leaves him 1 life. Deactivating the room sends
        // the ball to (765, 2, 0).
        hero.transform.position = ball.transform.position + new Vector3(0.4f, 0, 0);
        Engine.Step();
        Assert.Equal(1f, hero.CurrentLife);
        room.SetActive(false);
        Assert.Equal(new Vector3(765, 2, 0), ball.transform.position);
    }

    [Fact]
    public void EagleStatueShootsAfterItsWarmUpEveryFewSecondsAndTheFireExplodesOnContact()
    {
        Game.NewGame();
        Game.Room("Eagles", 790, 0.3f);
        var eagle = GameObject.Find("EagleStatue").GetComponent<EagleStatue>();
        // The first fireball appears between 5.9 and 6.1 s, with Shot set.
        Engine.Run(5.9f);
        Assert.Equal(0, Game.Count("EagleFireball(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(1, Game.Count("EagleFireball(Clone)"));
        Assert.True(eagle.AnimMonster.GetBool("Shot"));
        var fire = GameObject.Find("EagleFireball(Clone)");
        // One second later the fireball is between x 798.8 and 799.05. It explodes and is removed
        // within 5 s, and the next fireball follows within 1 s.
        Engine.Run(1);
        Assert.InRange(fire.transform.position.x, 798.8f, 799.05f);
        Assert.True(Scenes.RunUntil(() => Game.Count("Explosion(Clone)") == 1, 5));
        Assert.Null(GameObject.Find("EagleFireball(Clone)"));
        Assert.True(Scenes.RunUntil(() => Game.Count("EagleFireball(Clone)") == 1, 1));
    }

    [Fact]
    public void ThrownShotFliesStraightAtWhereThePlayerWas()
    {
        var hero = Game.NewGame();
        Game.Room("Ghosts", 546, 0.5f);
        var ghost = GameObject.Find("Ghost").GetComponent<GhostBehavior>();
        Assert.True(Scenes.RunUntil(() => ghost.AnimMonster.GetBool("Attack"), 4));
        ghost.AnimMonster.Play("Attack");
        Assert.True(Scenes.RunUntil(() => Game.Count("GhostShot(Clone)") == 1, 1));
        Engine.Step();
        var shot = GameObject.Find("GhostShot(Clone)").transform;
        // The start point and the unit aim at the hero are taken, then the hero is moved 3 up.
        // After 0.25 s the shot is within 0.01 of start + aim × 0.5, so it flies 2 units per
        // second along the old aim.
        var start = shot.position;
        var aim = (hero.transform.position - start).normalized;
        hero.transform.position += new Vector3(0, 3, 0);
        Engine.Run(0.25f);
        Assert.True(Vector3.Distance(start + aim * 0.5f, shot.position) < 0.01f);
    }
}

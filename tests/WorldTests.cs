/*
 * Exercises the level's interactive pieces one at a time: doors, boss walls, the elevator,
 * platforms, illusion walls, orbs, triggers and short-lived effects. Each test starts a new game,
 * moves to a named room, places the hero with Game.Put and advances time with Engine. Putting the
 * hero back at a smaller x steps out of a trigger, so entering and leaving test both halves of a
 * behaviour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Children are taken by index, so the tests depend on child order; for the key door, child 0
    /// is the hint and child 1 holds the blocking collider.
    /// </summary>
    static GameObject Child(GameObject g, int index) { return g.transform.GetChild(index).gameObject; }

    [Fact]
    public void KeyDoorShowsTheHintWithoutTheStoneAndOpensWithIt()
    {
        var hero = Game.NewGame();
        Game.Room("DoorHall", 308, 0.3f);
        var door = GameObject.Find("KeyDoor");
        var block = Child(door, 1).GetComponent<BoxCollider2D>();
        var animator = door.GetComponent<Animator>();
        Game.Put(hero, 309.5f);
        Assert.True(Child(door, 0).activeSelf);
        Assert.True(block.enabled);
        Assert.False(animator.GetBool("Open"));
        Engine.Run(3);
        Assert.False(Child(door, 0).activeSelf);

        // Stepping back to 308 leaves the door's range and sets Exit. Entering again with the
        // stone opens the door and clears Exit.
        Game.Put(hero, 308);
        Assert.True(animator.GetBool("Exit"));
        hero.KeyStone = true;
        Game.Put(hero, 309.5f);
        Assert.False(block.enabled);
        Assert.True(animator.GetBool("Open"));
        Assert.False(animator.GetBool("Exit"));
        Game.Put(hero, 308);
        Assert.True(block.enabled);
        Assert.True(animator.GetBool("Exit"));
    }

    [Fact]
    public void LastBossDoorShowsTheBeatenBossesAndOpensWithAllThree()
    {
        var hero = Game.NewGame();
        hero.KilledShadowBoss = true;
        hero.KilledCrawlerBoss = true;
        var room = Game.Room("LastBossDoor", 335, 0.3f);
        var door = room.GetComponent<DoorLastBoss>();
        // With two bosses beaten, statues 1 and 2 show boss sprites 1 and 2, statue 3 keeps sprite
        // 0, and the walls stay shut.
        Assert.Equal(new[] { door.SpritesBoss[1], door.SpritesBoss[2], door.SpritesBoss[0] },
            new[] { door.Statue1, door.Statue2, door.Statue3 }.Select(s => s.GetComponent<SpriteRenderer>().sprite));
        Assert.False(door.Wall1.GetComponent<WallBoss>().Active);

        // Disabling the room resets the statues to sprite 0. Enabling it again re-reads the kill
        // flags, which is how the third kill shows on statue 3 and starts both walls.
        room.SetActive(false);
        Assert.Same(door.SpritesBoss[0], door.Statue1.GetComponent<SpriteRenderer>().sprite);
        hero.KilledHarpiaBoss = true;
        room.SetActive(true);
        Assert.Same(door.SpritesBoss[3], door.Statue3.GetComponent<SpriteRenderer>().sprite);
        Assert.True(door.Wall1.GetComponent<WallBoss>().Active);
        Assert.True(door.Wall2.GetComponent<WallBoss>().Active);
    }

    [Fact]
    public void BossWallSlidesForTimeToChangeThenFlipsItsStatus()
    {
        Game.NewGame();
        Game.Room("LastBossDoor", 335, 0.3f);
        var wall = GameObject.Find("LastWall1").GetComponent<WallBoss>();
        float start = wall.transform.position.x;
        wall.Active = true;
        // A 3.1 s run covers one slide, which flips the status from Closed to Opened or back and
        // clears Active.
        Engine.Run(3.1f);
        Assert.False(wall.Active);
        Assert.Equal(StatusWall.Opened, wall.CurrentStatus);
        // The last argument is the number of decimal places compared, so positions only need to
        // match to one place.
        Assert.Equal(wall.DestinyPosition, wall.transform.position.x, 1);
        wall.Active = true;
        Engine.Run(3.1f);
        Assert.Equal(StatusWall.Closed, wall.CurrentStatus);
        Assert.Equal(start, wall.transform.position.x, 1);
    }

    [Fact]
    public void ElevatorCarriesThePlayerToTheOtherEndAndStopsWhenHeWalksOff()
    {
        var hero = Game.NewGame();
        Game.Room("Shaft", 362, 0.3f);
        var lift = GameObject.Find("Elevator").GetComponent<ElevatorBehavior>();
        Assert.Equal(0.04f, lift.transform.position.y, 3);
        // Standing at 365 starts the lift and takes control. After 3 s the lift is above 7.5, the
        // hero rides 0.26 above it, and control is back.
        Game.Put(hero, 365);
        Assert.True(lift.ActiveElevator);
        Assert.True(hero.CancelControl);
        Engine.Run(3);
        Assert.True(lift.transform.position.y > 7.5f);
        Assert.Equal(lift.transform.position.y + 0.26f, hero.transform.position.y, 1);
        Assert.False(hero.CancelControl);

        // Walking off to 367 stops the lift, detaches the hero and leaves the lift at the top, y
        // 8.
        Game.Put(hero, 367);
        Assert.False(lift.ActiveElevator);
        Assert.Null(hero.transform.parent);
        Assert.Equal(ElevatorStatus.Up, lift.CurrentStatus);
        Assert.Equal(8f, lift.transform.position.y);
    }

    [Fact]
    public void MovingPlatformCarriesAPlayerStandingOnIt()
    {
        var hero = Game.NewGame();
        Game.Room("Platforms", 400, 0.89f);
        var platform = GameObject.Find("MovingPlatform");
        float x = hero.transform.position.x;
        Engine.Run(1);
        // The hero's shift over 1 s must match the platform's x minus 400, and be more than 0.8
        // leftward.
        Assert.Equal(platform.transform.position.x - 400, hero.transform.position.x - x, 1);
        Assert.True(hero.transform.position.x < x - 0.8f);
    }

    [Fact]
    public void FallingPlatformDropsAfterTimeToDownAndGoesAndTheHiddenOneShowsOnlyToAllSee()
    {
        var hero = Game.NewGame();
        Game.Room("Platforms", 393, 0.89f);
        var falling = GameObject.Find("FallingPlatform");
        // The collider is still on at 0.9 s and off by 1.1 s. The platform then falls with gravity
        // scale 3 and is gone within another second.
        Engine.Run(0.9f);
        Assert.True(falling.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.2f);
        Assert.False(falling.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(3f, falling.GetComponent<Rigidbody2D>().gravityScale);
        Engine.Run(1);
        Assert.Null(GameObject.Find("FallingPlatform"));

        var mesh = GameObject.Find("HiddenPlatform").transform.GetChild(0).gameObject;
        Assert.False(mesh.activeSelf);
        hero.AllSee = true;
        Engine.Step();
        Assert.True(mesh.activeSelf);
    }

    [Fact]
    public void IllusionWallShowsRedToAllSeeBreaksToTheRingAndRebuildsWhenCleared()
    {
        var hero = Game.NewGame();
        Game.Room("Castle", 54.45f, 0.3f);
        var wall = Game.Gui().IllusionWalls[0].GetComponent<IllusionWall>();
        hero.AllSee = true;
        Engine.Step();
        Assert.Equal(Color.red, Child(wall.gameObject, 2).GetComponent<SpriteRenderer>().color);
        // The first strike, made before WeaponBrokenRock is set, must leave the wall standing.
        Game.Strike(hero);
        Assert.False(wall.Dead);
        hero.WeaponBrokenRock = true;
        Game.Strike(hero);
        Assert.True(wall.Dead);
        Assert.False(wall.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Child(wall.gameObject, 0).activeSelf);
        // Clearing Dead by hand is enough for the next step to restore the collider and child 0
        // and to set Restart.
        wall.Dead = false;
        Engine.Step();
        Assert.True(wall.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Child(wall.gameObject, 0).activeSelf);
        Assert.True(wall.AnimMonster.GetBool("Restart"));
    }

    [Fact]
    public void RingHitsLightTheOrbOpenTheWallsAndGiveSightInTheDark()
    {
        var hero = Game.NewGame();
        hero.WeaponBrokenRock = true;
        var room = Game.Room("Orbs", 424.45f, 0.3f);
        var darkness = GameObject.Find("Darkness");
        Assert.True(darkness.activeSelf);
        Assert.Equal(hero.transform.position, darkness.transform.position);
        Game.Strike(hero);
        var orb = Game.Gui().OrbsActived[0];
        Assert.True(orb.GetComponent<OrbActivation>().Actived);
        Assert.Equal(Color.white, orb.GetComponent<SpriteRenderer>().color);
        Assert.True(GameObject.Find("StatueOrb").GetComponent<StatueActive>().EyeOne.activeSelf);
        // The wall starts to open some time after the orb is lit, and 2.6 s is past that.
        Engine.Run(2.6f);
        Assert.True(GameObject.Find("OrbWall1").GetComponent<WallBoss>().Active);

        Game.Put(hero, 434.45f);
        Assert.False(GameObject.Find("StatueDark").GetComponent<StatueActive>().EyeOne.activeSelf);
        Game.Strike(hero);
        Assert.True(hero.SeeInDarkness);
        Assert.True(GameObject.Find("StatueDark").GetComponent<StatueActive>().EyeOne.activeSelf);
        // Turning the room off and on again re-checks SeeInDarkness, and that is when the darkness
        // turns off.
        room.SetActive(false);
        room.SetActive(true);
        Assert.False(darkness.activeSelf);
    }

    [Fact]
    public void TriggersMoveTheirObjectAndRelayTheirMessage()
    {
        var hero = Game.NewGame();
        var gameOver = Camera.main.GetComponent<CameraBehavior>().GameOver;
        // GameOver is switched on by hand so the trigger at 460 can be seen to switch it off.
        gameOver.SetActive(true);
        Game.Room("Triggers", 452, 0.3f);
        var stone = GameObject.Find("Stone");
        Game.Put(hero, 455);
        var lever = GameObject.Find("MoveTrigger");
        Assert.True(lever.GetComponent<GatilhoMove>().ActiveEvent);
        Engine.Run(0.5f);
        // Half a second in, the lever sits one unit below the stone, and by 4 s the stone has
        // settled at y 0.5.
        Assert.Equal(stone.transform.position.y - 1, lever.transform.position.y, 3);
        Engine.Run(3.5f);
        Assert.Equal(0.5f, stone.transform.position.y, 1);
        Assert.True(gameOver.activeSelf);
        Game.Put(hero, 460);
        Assert.False(gameOver.activeSelf);
    }

    [Fact]
    public void EffectsFadeAndGoAfterTheirTimeAndSpellGlowsTurnOffAfterTwoSeconds()
    {
        var hero = Game.NewGame();
        Game.Gui().ManaBar.SetActive(true);
        hero.KnowHasteSpell = true;
        Game.Send(hero.gameObject, "MoveRight", "Attack", "Jump", "Attack", "Jump");
        Assert.True(Scenes.RunUntil(() => Game.Count("KidForm(Clone)") == 1, 2));
        var copy = GameObject.Find("KidForm(Clone)").GetComponent<SpriteRenderer>();
        Engine.Run(0.45f);
        // At 0.45 s the copy's alpha has faded to 139/255, and 0.1 s later the copy is gone.
        Assert.Equal(1f, copy.color.r);
        Assert.Equal(139 / 255f, copy.color.a, 4);
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("KidForm(Clone)"));

        Game.Room("Triggers", 452, 0.3f);
        var glow = GameObject.Find("SpellGlow");
        Engine.Run(2.05f);
        Assert.False(glow.activeSelf);
        glow.SetActive(true);
        // Re-enabling the glow restarts its two-second timer: it is still on at 1.9 s and off by
        // 2.1 s.
        Engine.Run(1.9f);
        Assert.True(glow.activeSelf);
        Engine.Run(0.2f);
        Assert.False(glow.activeSelf);
    }
}

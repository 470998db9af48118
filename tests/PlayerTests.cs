/*
 * Drives the player of a new game with held keys, on-screen button messages and colliders placed
 * on the player. It then checks movement, jumps, attacks, damage, pickups, items and spell combos
 * through the CharacterController's fields and its animator. Keys go through Engine.SetKey and
 * stay down until they are set back, so each press has a matching release. Hits and pickups use
 * Game.Touching, which puts a small tagged box at the player's place: the tag picks the effect,
 * and whether the box is a trigger is part of each case. Combos are message sequences that
 * Game.Send sends one per frame.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Presses a key for the given time, releases it, and runs one more frame so the release is
    /// seen.
    /// </summary>
    static void Hold(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        Engine.Run(seconds);
        Engine.SetKey(key, false);
        Engine.Step();
    }

    [Fact]
    public void WalkMovesAtMoveSpeedFacingTheWayAndStopsAtWallsAndWhileLocked()
    {
        var hero = Game.NewGame();
        // Walking starts from x -20.
        Game.Put(hero, -20);
        float x = hero.transform.position.x;
        Engine.SetKey(KeyCode.A, true);
        Engine.Run(1);
        // After one second of A held, the player is MoveSpeed units further left and faces left,
        // with scale x -1.
        Assert.Equal(x - hero.MoveSpeed, hero.transform.position.x, 3);
        Assert.Equal(-1f, hero.transform.localScale.x);
        Assert.True(hero.animatorPlayer.GetBool("Walk"));

        // A box 0.6 to the left stops the walk while the key stays held.
        var wall = new GameObject("Wall");
        wall.transform.position = hero.transform.position + new Vector3(-0.6f, 0, 0);
        wall.AddComponent<BoxCollider2D>();
        Engine.Step();
        x = hero.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, hero.transform.position.x);
        // A box named Mesh does not block, so after the rename the player walks on.
        wall.name = "Mesh";
        Engine.Run(0.5f);
        Assert.True(hero.transform.position.x < x);

        Object.Destroy(wall);
        // Locked control stops walking, and so does the Attack animator state.
        hero.CancelControl = true;
        x = hero.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, hero.transform.position.x);
        hero.CancelControl = false;
        hero.animatorPlayer.Play("Attack");
        Engine.Run(0.5f);
        Assert.Equal(x, hero.transform.position.x);
        Engine.SetKey(KeyCode.A, false);
    }

    [Fact]
    public void JumpPushesUpFromTheGroundAndOnceMoreInTheAirOnlyWithTheBoots()
    {
        var hero = Game.NewGame();
        // A single frame of Space on the ground sets the upward velocity to JumpHigh times
        // fixedDeltaTime.
        Hold(KeyCode.Space, 1f / 60);
        Assert.True(hero.animatorPlayer.GetBool("Jump"));
        Assert.Equal(hero.JumpHigh * Time.fixedDeltaTime, hero.rigidbody2D.velocity.y, 4);

        var ground = hero.transform.position;
        // In the air and falling, without the boots, Space leaves the velocity at -1.
        hero.transform.position = ground + new Vector3(0, 2, 0);
        hero.rigidbody2D.velocity = new Vector2(0, -1);
        Engine.Step();
        Hold(KeyCode.Space, 1f / 60);
        Assert.Equal(-1f, hero.rigidbody2D.velocity.y);

        // With the boots, Space held from the ground into the air uses no second jump: no
        // SJumpEffect clone appears.
        hero.DoubleJump = true;
        hero.transform.position = ground;
        Engine.Run(0.1f);
        Engine.SetKey(KeyCode.Space, true);
        Engine.Step();
        hero.transform.position = ground + new Vector3(0, 2, 0);
        Engine.Run(0.1f);
        Assert.Equal(0, Game.Count("SJumpEffect(Clone)"));
        Engine.SetKey(KeyCode.Space, false);
        Engine.Step();
        // A fresh press in the air jumps again and spawns one SJumpEffect. A third press does
        // nothing, so there is one air jump per flight.
        Hold(KeyCode.Space, 1f / 60);
        Assert.Equal(hero.JumpHigh * Time.fixedDeltaTime, hero.rigidbody2D.velocity.y, 4);
        Assert.Equal(1, Game.Count("SJumpEffect(Clone)"));
        hero.rigidbody2D.velocity = new Vector2(0, -1);
        Hold(KeyCode.Space, 1f / 60);
        Assert.Equal(-1f, hero.rigidbody2D.velocity.y);
    }

    [Fact]
    public void AttackOpensTheWeaponInTheAttackStateAndAHitCostsTheEnemyWeaponDamage()
    {
        var hero = Game.NewGame();
        // Turns on the Bats room with the player placed beside its bat.
        Game.Room("Bats", 209.6f, 0.5f);
        var bat = GameObject.Find("Bat").GetComponent<MonsterScript>();
        // Key 0 sets the Attack flag. Entering the Attack state clears it on the next frame and
        // disables KidForm's BoxCollider2D.
        Hold(KeyCode.Alpha0, 1f / 60);
        Assert.True(hero.animatorPlayer.GetBool("Attack"));
        hero.animatorPlayer.Play("Attack");
        Engine.Step();
        Assert.False(hero.animatorPlayer.GetBool("Attack"));
        Assert.False(hero.KidForm.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.1f);
        // The hit costs the bat WeaponDamage: 1 - 999 leaves -998, and the player loses no life.
        Assert.Equal(999, hero.WeaponDamage);
        Assert.Equal(1 - 999f, bat.MonsterLife);
        Assert.Equal(3f, hero.CurrentLife);

        // ArmorPower and weapon level 2 each double the damage: 999 × 2 × 2 = 3996.
        hero.ArmorPower = true;
        Game.Gui().WeaponLevel = 2;
        Engine.Step();
        Assert.Equal(999 * 2 * 2, hero.WeaponDamage);
    }

    [Fact]
    public void DamageByTagWithFortifiedHeartsShieldImmunityAndDeath()
    {
        var hero = Game.NewGame();
        hero.CurrentLife = 9;
        // Places a hit, lets one frame see it, removes it, then waits 0.6 s before the next hit.
        System.Action<string, bool> hit = (tag, trigger) =>
        {
            var thing = Game.Touching(tag, trigger);
            Engine.Step();
            Object.Destroy(thing);
            Engine.Run(0.6f);
        };
        // A touching Enemy trigger costs 1 life within 0.4 s (9 to 8).
        var enemy = Game.Touching("Enemy", true);
        Engine.Run(0.4f);
        Assert.Equal(8f, hero.CurrentLife);
        Object.Destroy(enemy);
        Engine.Run(0.6f);

        // EnemyStrong costs 2: with one fortified heart it takes that heart and 1 life (8 to 7),
        // and without one it takes 2 life (7 to 5).
        hero.CurrentFortifiedLife = 1;
        hit("EnemyStrong", true);
        Assert.Equal(0f, hero.CurrentFortifiedLife);
        Assert.Equal(7f, hero.CurrentLife);
        hit("EnemyStrong", false);
        Assert.Equal(5f, hero.CurrentLife);

        // While the shield is on, a BossEnemy hit costs 1.
        hero.ShieldSpell.SetActive(true);
        hit("BossEnemy", true);
        Assert.Equal(4f, hero.CurrentLife);
        hero.ShieldSpell.SetActive(false);

        // In the Attack state a Spike does no damage.
        hero.animatorPlayer.Play("Attack");
        hit("Spike", true);
        Assert.Equal(4f, hero.CurrentLife);
        // A BossWeapon just to the right costs 2 life, pushes the player left and locks control.
        // Control comes back about 0.55 s after the weapon is gone.
        var weapon = Game.Touching("BossWeapon", true);
        weapon.transform.position += new Vector3(0.05f, 0, 0);
        Engine.Step();
        Assert.Equal(2f, hero.CurrentLife);
        Assert.True(hero.rigidbody2D.velocity.x < 0);
        Assert.True(hero.CancelControl);
        Object.Destroy(weapon);
        Engine.Run(0.55f);
        Assert.False(hero.CancelControl);

        // The dead zone sets the Dead flag. The player object is gone about 1.55 s later and
        // respawns within 3 s, with no engine errors logged.
        Object.Destroy(Game.Touching("DeadZone", false));
        Engine.Step();
        Assert.True(hero.animatorPlayer.GetBool("Dead"));
        Engine.Run(1.55f);
        Assert.Null(Game.Player());
        Assert.True(Scenes.RunUntil(() => Game.Player() != null, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PickupsRaiseLifeManaCoinsAndWeaponAndMarkTheirPieces()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // Places a pickup under the player and checks, two frames later, that the object count is
        // back to what it was, so the pickup was used up.
        System.Action<string, bool, string> pick = (tag, trigger, name) =>
        {
            int placed = Game.Count(name);
            Game.Touching(tag, trigger, name);
            Engine.Step();
            Engine.Step();
            Assert.Equal(placed, Game.Count(name));
        };
        // A heart raises life from 2 to 3.
        hero.CurrentLife = 2;
        pick("LifeHeart", false, "Heart");
        Assert.Equal(3f, hero.CurrentLife);
        // With FortifiedLife 1 and life full, a heart fills the fortified heart instead.
        hero.FortifiedLife = 1;
        pick("LifeHeart", true, "Heart");
        Assert.Equal(1f, hero.CurrentFortifiedLife);
        // A potion raises mana from 35 to 40.
        hero.CurrentMana = 35;
        pick("ManaPotion", false, "Potion");
        Assert.Equal(40f, hero.CurrentMana);
        // Two coins and a bag together bring the count to 27.
        pick("Coin", true, "Coin");
        pick("Coin", false, "Coin");
        pick("CoinBag", false, "Bag");
        Assert.Equal(27f, gui.TotalCoin);
        // A heart piece named "3" raises PlayerLife to 4 and marks Heartscollect[3]. A gold piece
        // named "4" raises FortifiedLife to 2 and marks Heartscollect[4].
        pick("PHeart", false, "3");
        Assert.Equal(4f, hero.PlayerLife);
        Assert.Equal(1, gui.Heartscollect[3]);
        pick("PHeartGold", false, "4");
        Assert.Equal(2f, hero.FortifiedLife);
        Assert.Equal(1, gui.Heartscollect[4]);
        // ManaAdd named "11" raises PlayerMana to 60, fills the mana and marks ManaADDCollect[1].
        // WeaponUpdate named "21" raises the level to 2 and marks WeaponUPCollect[1].
        pick("ManaAdd", false, "11");
        Assert.Equal(60f, hero.PlayerMana);
        Assert.Equal(60f, hero.CurrentMana);
        Assert.Equal(1, gui.ManaADDCollect[1]);
        pick("WeaponUpdate", true, "21");
        Assert.Equal(2, gui.WeaponLevel);
        Assert.Equal(1, gui.WeaponUPCollect[1]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ItemsGiveTheirAbilityShowTheirTextAndLockControlForFiveSeconds()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // The item text is the first child of the main camera.
        var text = GameObject.Find("Main Camera").transform.GetChild(0).gameObject;
        // Moves the player onto a placed item and checks, two frames later, that it is gone.
        System.Action<string> pick = name =>
        {
            hero.transform.position = GameObject.Find(name).transform.position;
            Engine.Step();
            Engine.Step();
            Assert.Equal(0, Game.Count(name));
        };
        // The KeyStone gives its flag with no text and no lock.
        pick("KeyStone(Clone)");
        Assert.True(hero.KeyStone);
        Assert.False(hero.CancelControl);
        Assert.False(text.activeSelf);

        // RingRock gives WeaponBrokenRock only. It shows ItensDesc[1] and locks control for 5 s,
        // after which the text hides.
        pick("RingRock(Clone)");
        Assert.True(hero.WeaponBrokenRock);
        Assert.False(hero.DoubleJump);
        Assert.True(text.activeSelf);
        Assert.Same(gui.ItensDesc[1], text.GetComponent<SpriteRenderer>().sprite);
        Assert.True(hero.CancelControl);
        Engine.Run(5);
        Assert.False(hero.CancelControl);
        Assert.False(text.activeSelf);

        // The boots give DoubleJump. StaffOfMana turns on the mana bar and shows ItensDesc[2].
        pick("BootsJump(Clone)");
        Assert.True(hero.DoubleJump);
        pick("StaffOfMana(Clone)");
        Assert.True(gui.ManaBar.activeSelf);
        Assert.Same(gui.ItensDesc[2], text.GetComponent<SpriteRenderer>().sprite);
        // An Item-tagged object with no known name clears the text sprite.
        Game.Touching("Item", true, "Rock");
        Engine.Step();
        Assert.Null(text.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void HealComboHealsWithTheSpellManaAndTheBarAndNotWithoutThem()
    {
        var hero = Game.NewGame();
        Game.Gui().ManaBar.SetActive(true);
        // Without KnowHealSpell the combo changes neither life nor mana.
        hero.CurrentLife = 2;
        Game.Send(hero.gameObject, "MoveLeft", "MoveRight", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(2f, hero.CurrentLife);
        Assert.Equal(40f, hero.CurrentMana);

        // With the spell known, the combo heals 1 (2 to 3) for 30 mana (40 to 10) and shows
        // HealSpell for under 1.4 s.
        hero.KnowHealSpell = true;
        Engine.Run(0.4f);
        Game.Send(hero.gameObject, "MoveLeft", "MoveRight", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(3f, hero.CurrentLife);
        Assert.Equal(10f, hero.CurrentMana);
        Assert.True(hero.HealSpell.activeSelf);
        Engine.Run(1.4f);
        Assert.False(hero.HealSpell.activeSelf);

        // With 10 mana left, the same combo does nothing.
        hero.CurrentLife = 2;
        Game.Send(hero.gameObject, "MoveLeft", "MoveRight", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(2f, hero.CurrentLife);
        Assert.Equal(10f, hero.CurrentMana);
    }

    [Fact]
    public void HolyShieldAndHasteCombosCastWhenEachStepComesInTime()
    {
        var hero = Game.NewGame();
        Game.Gui().ManaBar.SetActive(true);
        // Enough mana for three casts.
        hero.CurrentMana = 200;
        hero.KnowHolySpell = hero.KnowShieldSpell = hero.KnowHasteSpell = true;
        // The Holy combo costs 60 (200 to 140). HolySpell shows at once, and ActiveHoly is set
        // about 1.1 s later.
        Game.Send(hero.gameObject, "Attack", "Jump", "MoveLeft", "MoveRight", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(140f, hero.CurrentMana);
        Assert.True(hero.HolySpell.activeSelf);
        Engine.Run(1.1f);
        Assert.True(hero.ActiveHoly);

        // The shield combo costs 40 (140 to 100).
        Game.Send(hero.gameObject, "MoveRight", "Attack", "MoveLeft", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(100f, hero.CurrentMana);
        Assert.True(hero.ShieldSpell.activeSelf);
        Engine.Run(0.4f);

        // The haste combo costs 20 (100 to 80). It turns on trailing and raises MoveSpeed from 3
        // to 4.5, and within 1.1 s KidForm clones appear.
        Game.Send(hero.gameObject, "MoveRight", "Attack", "Jump", "Attack", "Jump");
        Engine.Step();
        Assert.Equal(80f, hero.CurrentMana);
        Assert.True(hero.isTrailing);
        Assert.Equal(4.5f, hero.MoveSpeed);
        Engine.Run(1.1f);
        Assert.True(Game.Count("KidForm(Clone)") >= 1);

        // The haste steps spread out with 0.4 s gaps cast nothing, so mana stays at 80.
        Engine.Run(0.4f);
        Game.Send(hero.gameObject, "MoveRight", "Attack");
        Engine.Run(0.4f);
        Game.Send(hero.gameObject, "Jump", "Attack", "Jump");
        Assert.Equal(80f, hero.CurrentMana);
        Engine.Step(hero.WeaponDamage);
        // Afterwards haste has worn off: trailing stops and MoveSpeed is back at 3.
        Assert.False(hero.isTrailing);
        Assert.Equal(3f, hero.MoveSpeed);
    }

    [Fact]
    public void AmuletGivesOneManaASecondUpToTheMaximum()
    {
        var hero = Game.NewGame();
        Game.Gui().ManaBar.SetActive(true);
        // The amulet adds 1 mana a second (37 to 39 in 2.1 s) and stops at the maximum of 40.
        hero.AmuletOfMage = true;
        hero.CurrentMana = 37;
        Engine.Run(2.1f);
        Assert.Equal(39f, hero.CurrentMana);
        Engine.Run(3);
        Assert.Equal(40f, hero.CurrentMana);
    }

    [Fact]
    public void ShieldColourHoldsForTimeChangeColorSeconds()
    {
        var hero = Game.NewGame();
        // The shield turns blue within 1.05 s, keeps that colour 0.9 s longer, and is cyan 0.2 s
        // after that.
        hero.ShieldSpell.SetActive(true);
        var sprite = hero.ShieldSpell.GetComponent<SpriteRenderer>();
        Engine.Run(1.05f);
        var first = sprite.color;
        Assert.Equal((Color)Color.blue, first);
        Engine.Run(0.9f);
        Assert.Equal(first, sprite.color);
        Engine.Run(0.2f);
        Assert.Equal(Color.cyan, sprite.color);
    }
}

/*
 * Plays a new or saved game through the Game helpers and checks the heads-up display and the menus
 * that GameGUI drives, reading sprites, active flags and scales. Values are set straight on
 * CharacterController and GameGUI fields, then Engine.Step lets a frame run so the display catches
 * up before the asserts. The respawn test writes the save keys to PlayerPrefs first and checks the
 * same restored state twice: once after Continue loads the save and once after Die respawns from
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
    /// <summary>
    /// The sprite a display object shows. The object must carry a SpriteRenderer.
    /// </summary>
    static Sprite Shown(GameObject g) { return g.GetComponent<SpriteRenderer>().sprite; }

    [Fact]
    public void HudShowsCoinDigitsWeaponLevelHeartsManaAndStones()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // 47 splits into digits: Unidade shows 7, Dezena shows 4, and Centena is hidden because
        // there is no hundreds digit.
        gui.TotalCoin = 47;
        Engine.Step();
        Assert.Same(gui.SpritesNumbers[7], Shown(gui.Unidade));
        Assert.Same(gui.SpritesNumbers[4], Shown(gui.Dezena));
        Assert.False(gui.Centena.activeSelf);
        Assert.Equal("X47", gui.Contador.text);
        // 1500 is more than the display holds, so the text stops at X999 and Centena shows 9.
        gui.TotalCoin = 1500;
        Engine.Step();
        Assert.Equal("X999", gui.Contador.text);
        Assert.Same(gui.SpritesNumbers[9], Shown(gui.Centena));
        // With 5 the tens digit is hidden as well. A new game is at weapon level 1, which
        // WeaponLevelGame shows with SpritesNumbers[1].
        gui.TotalCoin = 5;
        Engine.Step();
        Assert.False(gui.Dezena.activeSelf);
        Assert.Same(gui.SpritesNumbers[5], Shown(gui.Unidade));
        Assert.Same(gui.SpritesNumbers[1], Shown(gui.WeaponLevelGame));

        // With 2 life and 1 fortified, the first heart shows GoldHeart, the second FullHeart and
        // the third EmptyHeart. Only three hearts are active in a new game.
        hero.CurrentLife = 2;
        hero.CurrentFortifiedLife = 1;
        Engine.Step();
        Assert.Equal(new[] { gui.GoldHeart, gui.FullHeart, gui.EmptyHeart }, gui.Hearts.Take(3).Select(Shown));
        Assert.Equal(3, gui.Hearts.Count(h => h.activeSelf));

        // ManaBar's width follows PlayerMana (60 gives 0.6), and CurrentManaSize follows the share
        // that is left (30 of 60 gives 0.5). KeyStone turns on KeyStoneGUI, while BloodStoneGUI
        // stays off.
        gui.ManaBar.SetActive(true);
        hero.PlayerMana = 60;
        hero.CurrentMana = 30;
        hero.KeyStone = true;
        Engine.Step();
        Assert.Equal(0.6f, gui.ManaBar.transform.localScale.x, 4);
        Assert.Equal(0.5f, gui.CurrentManaSize.transform.localScale.x, 4);
        Assert.True(gui.KeyStoneGUI.activeSelf);
        Assert.False(gui.BloodStoneGUI.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeOpensTheMenuAndTurnsTheControlsOffUntilResumed()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        var pause = GameObject.Find("ButtonPause");
        // The tap stops time and opens the menu at once, but the button colliders go off only
        // after the next frame.
        Game.Tap(pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.GameMenusOpen.activeSelf);
        Engine.Step();
        Assert.False(pause.GetComponent<BoxCollider>().enabled);
        Assert.False(GameObject.Find("ButtonLeft").GetComponent<BoxCollider>().enabled);
        // While time is stopped, a MoveRight message moves the player nowhere.
        float x = hero.transform.position.x;
        hero.SendMessage("MoveRight");
        Assert.Equal(x, hero.transform.position.x);

        // Resume sets time back to 1 and closes the menu. The pause collider comes back a frame
        // later.
        Game.Tap(GameObject.Find("ResumeButton"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gui.GameMenusOpen.activeSelf);
        Engine.Step();
        Assert.True(pause.GetComponent<BoxCollider>().enabled);

        // While the status screen is open, PauseGame neither stops time nor opens the menu, and
        // ResumeGame closes the status screen.
        gui.StatusChar.SetActive(true);
        gui.SendMessage("PauseGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gui.GameMenusOpen.activeSelf);
        gui.SendMessage("ResumeGame");
        Assert.False(gui.StatusChar.activeSelf);
        Engine.Step();
        // Pause again, then the quit button sets the engine's quit request.
        Game.Tap(pause);
        Engine.Step();
        Game.Tap(GameObject.Find("QuitGameButton"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void StatusScreenMirrorsTheAbilitiesAndShowsTheChosenDescription()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // With these two abilities set, exactly slots 1 and 7 of the status screen turn active.
        hero.WeaponBrokenRock = true;
        hero.AllSee = true;
        Game.Tap(GameObject.Find("ButtonPause"));
        Engine.Step();
        Game.Tap(GameObject.Find("StatusButton"));
        Assert.True(gui.StatusChar.activeSelf);
        Assert.False(gui.GameMenusOpen.activeSelf);
        Assert.Equal(new[] { false, true, false, false, false, false, false, true, false, false },
            gui.Slotsmenu.Select(s => s.activeSelf));

        Engine.Step();
        // A tapped slot shows its description. Slot 1 shows ItensDesc[1], but slot 7 shows
        // ItensDesc[6].
        Game.Tap(gui.Slotsmenu[1]);
        Assert.True(gui.ItensDescObj.activeSelf);
        Assert.Same(gui.ItensDesc[1], Shown(gui.ItensDescObj));
        Engine.Step();
        Game.Tap(gui.Slotsmenu[7]);
        Assert.Same(gui.ItensDesc[6], Shown(gui.ItensDescObj));
        // A name that matches no slot leaves the shown description as it was.
        gui.SendMessage("CallItensDesc", "Unknown");
        Assert.Same(gui.ItensDesc[6], Shown(gui.ItensDescObj));
        Game.Tap(GameObject.Find("CloseDescriptionButton"));
        Assert.False(gui.ItensDescObj.activeSelf);
        // MenuMask sets the ButtonMenuMask flag and HideMenuMask clears it.
        gui.SendMessage("MenuMask");
        Assert.True(gui.ButtonMenuMask);
        gui.SendMessage("HideMenuMask");
        Assert.False(gui.ButtonMenuMask);
    }

    [Fact]
    public void RespawnFromASavedGameRestoresTheRoomStatsShopPortalsPiecesAndWalls()
    {
        // Writes the save a player would leave: place, map, stats, coins, abilities, shop stock,
        // one portal, one heart piece and one broken wall. KeyStone is not saved.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("LocalX", 25);
        PlayerPrefs.SetFloat("LocalY", 0.05f);
        PlayerPrefs.SetString("LocalMap", "Forest");
        PlayerPrefs.SetFloat("Hearts", 5);
        PlayerPrefs.SetFloat("HeartsGold", 1);
        PlayerPrefs.SetFloat("Mana", 60);
        PlayerPrefs.SetFloat("Coins", 123);
        PlayerPrefs.SetInt("WeaponLevel", 2);
        PlayerPrefs.SetInt("ManaBar", 1);
        PlayerPrefs.SetInt("InicialEvent", 1);
        PlayerPrefs.SetInt("BootsJump", 1);
        PlayerPrefs.SetInt("RingStr", 1);
        PlayerPrefs.SetInt("HealSpell", 1);
        PlayerPrefs.SetInt("CrawlerBoss", 1);
        PlayerPrefs.SetInt("ShopWeapon", 0);
        PlayerPrefs.SetInt("ShopHaste", 1);
        PlayerPrefs.SetInt("ShopHeart", 1);
        PlayerPrefs.SetInt("Teleport2", 1);
        PlayerPrefs.SetInt("HeartCollect3", 1);
        PlayerPrefs.SetInt("IllusionWalls0", 1);
        // The first pass loads the save through Continue and the second respawns through Die. Both
        // passes must restore the same state.
        for (int death = 0; death < 2; death++)
        {
            var hero = death == 0 ? Game.Continue() : Game.Die();
            var gui = Game.Gui();
            var shop = GameObject.Find("Shopping").GetComponent<Shopping>();
            var view = Camera.main.GetComponent<CameraBehavior>();
            // The saved map picks the active room, the camera bound and the music: Forest gives
            // CameraMaxLeft 12 and ForestMusic.
            Assert.Equal(new[] { "Forest" }, gui.Fases.Where(f => f.activeSelf).Select(f => f.name));
            Assert.Equal(12f, view.CameraMaxLeft);
            Assert.Equal("ForestMusic", Camera.main.GetComponent<AudioSource>().clip.name);
            Assert.Equal(new Vector3(25, 0.05f, 0), hero.transform.position);
            // Hearts 5 fills both PlayerLife and CurrentLife, HeartsGold 1 gives one fortified
            // heart, and Mana 60 sets both mana values.
            Assert.Equal(new[] { 5f, 5f, 1f, 60f, 60f }, new[] { hero.PlayerLife, hero.CurrentLife, hero.CurrentFortifiedLife, hero.PlayerMana, hero.CurrentMana });
            Assert.Equal(123f, gui.TotalCoin);
            Assert.Equal(2, gui.WeaponLevel);
            Assert.True(hero.DoubleJump && hero.WeaponBrokenRock && hero.KnowHealSpell && hero.KilledCrawlerBoss);
            Assert.False(hero.KeyStone);
            // Shop stock comes from the three Shop keys. Teleport2 shows up as Portals[1] being
            // active, and IllusionWalls0 marks wall 0 dead.
            Assert.Equal(new[] { 0, 1, 1 }, new[] { shop.WeaponAmount, shop.HasteAmount, shop.HeartAmount });
            Assert.Equal(new[] { false, true, false, false }, gui.Portals.Select(p => p.GetComponent<TeleportBehavior>().ActivedPortal));
            Assert.True(gui.IllusionWalls[0].GetComponent<IllusionWall>().Dead);
            // Saved flags remove their objects: there is no InicialEvent clone, heart piece "3" is
            // gone while "2" stays, and none of the four item clones is left. The unsaved KeyStone
            // is still placed.
            Assert.Equal(0, Game.Count("InicialEvent(Clone)"));
            Assert.Equal(0, Game.Count("3"));
            Assert.Equal(1, Game.Count("2"));
            Assert.Equal(0, Game.Count("RingRock(Clone)") + Game.Count("BootsJump(Clone)") + Game.Count("StaffOfMana(Clone)") + Game.Count("HealSpell(Clone)"));
            Assert.Equal(1, Game.Count("KeyStone(Clone)"));
        }
        Assert.Empty(Engine.Errors);
    }
}

/*
 * Covers the title scene, scene 0. The logo plays for about 4.3 s and the buttons and banner are
 * up by 5.3 s. Each button is then tapped to check what it writes to PlayerPrefs and where it
 * leads. Tests clear PlayerPrefs first because which buttons show and what the start button writes
 * depend on keys already stored.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// The menu is looked up on each call rather than cached, so it follows whichever title scene
    /// is currently loaded.
    /// </summary>
    static MenuInicial Menu() { return GameObject.Find("Main Camera").GetComponent<MenuInicial>(); }

    /// <summary>The title, played until its buttons show.</summary>
    static MenuInicial Buttons()
    {
        Scenes.Play(0);
        // The 5.3 s wait is the 4.3 s logo plus the 1 s after which every button shows.
        Engine.Run(5.3f);
        return Menu();
    }

    [Fact]
    public void TitleShowsTheLogoThenTheButtonsAndTheAdButtonOnlyWithoutAPurchase()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Play(0);
        var menu = Menu();
        var banner = menu.GetComponent<Menu>();
        Assert.True(menu.LogoAnimation.activeSelf);
        Assert.False(menu.button3.activeSelf);
        Assert.False(banner.ActiveBanner);
        Engine.Run(4.3f);
        Assert.False(menu.LogoAnimation.activeSelf);
        Assert.False(menu.button3.activeSelf);
        Engine.Run(1f);
        foreach (var shown in new[] { menu.button1, menu.button2, menu.button3, menu.button4, menu.Loading, menu.GameName, menu.Background })
            Assert.True(shown.activeSelf, shown.name);
        Assert.False(menu.KoreanGameName.activeSelf);
        Assert.True(banner.ActiveBanner);

        // With no_ads set, a replayed title still shows button3 but hides button4, which showed
        // without a purchase.
        PlayerPrefs.SetInt("no_ads", 1);
        Assert.True(Buttons().button3.activeSelf);
        Assert.False(Menu().button4.activeSelf);
    }

    [Fact]
    public void TitleUnderKoreanShowsTheKoreanNameAndLabels()
    {
        PlayerPrefs.DeleteAll();
        Game.InKorean(() =>
        {
            var menu = Buttons();
            Assert.True(menu.KoreanGameName.activeSelf);
            Assert.False(menu.GameName.activeSelf);
            Assert.True(menu.button3.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(menu.button3.transform.GetChild(1).gameObject.activeSelf);
        });
    }

    [Fact]
    public void StartButtonWritesANewGameMovesTheCameraAndLoadsLevelOne()
    {
        PlayerPrefs.DeleteAll();
        var menu = Buttons();
        Game.Tap(menu.button3);
        Assert.False(menu.button1.activeSelf);
        Assert.False(menu.GameName.activeSelf);
        Assert.Equal(-12.36796f, PlayerPrefs.GetFloat("LocalX"));
        Assert.Equal(1.517669f, PlayerPrefs.GetFloat("LocalY"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("Hearts"));
        Assert.Equal(40f, PlayerPrefs.GetFloat("Mana"));
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponLevel"));
        Assert.Equal("StartGame", PlayerPrefs.GetString("LocalMap"));
        // The three shop values must add up to 3. The check fixes their sum, not how that sum is
        // split among them.
        Assert.Equal(1, PlayerPrefs.GetInt("ShopWeapon") + PlayerPrefs.GetInt("ShopHaste") + PlayerPrefs.GetInt("ShopHeart") - 2);
        // The -1 default tells a missing key from a stored 0, so this proves KeyStone was written
        // as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("KeyStone", -1));
        Engine.Run(2f);
        Assert.InRange(Camera.main.transform.position.z, -8.5f, -8.45f);
        Assert.True(menu.GetComponent<Menu>().ActiveBanner);
        // Level 1 loads between 4.9 and 5.1 s after the tap: the level is still 0 after 2 + 2.9 s
        // and 1 after 0.2 s more.
        Engine.Run(2.9f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void StartButtonKeepsAnExistingSave()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("LocalX", 3);
        PlayerPrefs.SetFloat("Hearts", 7);
        Game.Tap(Buttons().button3);
        Assert.Equal(3f, PlayerPrefs.GetFloat("LocalX"));
        Assert.Equal(7f, PlayerPrefs.GetFloat("Hearts"));
        // Mana being absent shows that the start button wrote none of the new-game keys once a
        // save existed, not only the two keys set here.
        Assert.False(PlayerPrefs.HasKey("Mana"));
    }

    [Fact]
    public void EraseSaveAsksFirstThenConfirmingDeletesThePrefsAndCancellingKeepsThem()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("LocalX", 3);
        var menu = Buttons();
        Game.Tap(menu.button1);
        Assert.True(menu.EraseData.activeSelf);
        Assert.False(menu.button3.activeSelf);
        // The tapped button's label turns blue, then returns to white within 0.5 s.
        Assert.Equal(Color.blue, menu.button1.transform.GetChild(1).GetComponent<SpriteRenderer>().color);
        Engine.Run(0.5f);
        Assert.Equal(Color.white, menu.button1.transform.GetChild(1).GetComponent<SpriteRenderer>().color);
        Game.Tap(GameObject.Find("CancelButton"));
        Assert.False(menu.EraseData.activeSelf);
        Assert.True(menu.button3.activeSelf);
        Assert.Equal(3f, PlayerPrefs.GetFloat("LocalX"));

        Game.Tap(menu.button1);
        Engine.Step();
        Game.Tap(GameObject.Find("ConfirmResetButton"));
        Assert.False(menu.EraseData.activeSelf);
        Assert.True(menu.button1.activeSelf);
        Assert.False(PlayerPrefs.HasKey("LocalX"));
    }

    [Fact]
    public void QuitButtonQuitsAndTheCreditsShortcutLoadsLevelTwo()
    {
        PlayerPrefs.DeleteAll();
        Game.Tap(Buttons().button2);
        Assert.True(Engine.QuitRequested);
        Assert.Equal(Color.blue, Menu().button2.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        // Requesting a quit leaves the scene up, so its credits shortcut can still be tapped.
        Game.Tap(GameObject.Find("CreditsButton"));
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("EndGame"));
    }
}

/*
 * Walks or puts the player of a new game into the save point, the shop and a portal, then checks
 * the dialogue each one opens, what each answer does and how long control stays locked.
 * CancelControl on the CharacterController marks that a place has taken the player. The helpers
 * walk or move the player until it turns true, and answers are tapped one frame later. The last
 * test moves the player around and checks how CameraBehavior follows within its bounds and where
 * it keeps the pause button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlacesTests
{
    [Fact]
    public void SavePointAsksAndYesRefillsAndSavesTheRoomAndPlace()
    {
        var hero = Game.NewGame();
        var save = GameObject.Find("SavePoint").GetComponent<SaveBehavior>();
        // Life, mana and coins are lowered first, so the refill and the saved coin count can be
        // seen.
        hero.CurrentLife = 1;
        hero.CurrentMana = 5;
        Game.Gui().TotalCoin = 12;
        // The save point lies to the left of the start. Walking left ends once it locks control.
        Game.Walk(KeyCode.A, () => hero.CancelControl);
        Assert.True(save.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(save.yes.activeSelf && save.no.activeSelf);
        float x = hero.transform.position.x;
        Engine.Step();
        // Yes refills life to 3 and mana to 40. It saves the map name, the place where the player
        // stood when the prompt opened, the coins and the shop stock.
        Game.Tap(save.yes);
        Assert.Equal(3f, hero.CurrentLife);
        Assert.Equal(40f, hero.CurrentMana);
        Assert.Equal("StartGame", PlayerPrefs.GetString("LocalMap"));
        Assert.Equal(x, PlayerPrefs.GetFloat("LocalX"));
        Assert.Equal(hero.transform.position.y, PlayerPrefs.GetFloat("LocalY"));
        Assert.Equal(12f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShopHaste"));
        // Control stays locked after saving and comes back about 1.15 s later, when the prompt's
        // first child is hidden.
        Assert.True(hero.CancelControl);
        Engine.Run(1.15f);
        Assert.False(hero.CancelControl);
        Assert.False(save.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void SavePointNoClosesAndReopensOnlyAfterThePlayerWasOneUnitAway()
    {
        var hero = Game.NewGame();
        var save = GameObject.Find("SavePoint").GetComponent<SaveBehavior>();
        Game.Walk(KeyCode.A, () => hero.CancelControl);
        float inside = hero.transform.position.x;
        Engine.Step();
        // No unlocks at once, hides the prompt and writes no save keys.
        Game.Tap(save.no);
        Assert.False(hero.CancelControl);
        Assert.False(save.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(save.yes.activeInHierarchy || save.no.activeInHierarchy);
        Assert.False(PlayerPrefs.HasKey("HeartCollect0"));

        // Going 0.4 past the spot where the prompt opened and then back does not reopen it. Going
        // 0.8 past and back does.
        Game.Put(hero, inside + 0.4f);
        Game.Put(hero, inside);
        Assert.False(hero.CancelControl);
        Game.Put(hero, inside + 0.8f);
        Game.Put(hero, inside);
        Assert.True(hero.CancelControl);
        Assert.True(save.transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// Starts 2.5 to the right of the shop and walks left until the shop locks control.
    /// </summary>
    static Shopping EnterShop(CharacterController hero)
    {
        var shop = GameObject.Find("Shopping").GetComponent<Shopping>();
        Game.Put(hero, shop.transform.position.x + 2.5f);
        Game.Walk(KeyCode.A, () => hero.CancelControl);
        return shop;
    }

    [Fact]
    public void ShopGreetsOnceThenSellsAHeartForAHundredCoins()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // Exactly the heart's price of 100 coins, so buying it leaves 0.
        gui.TotalCoin = 100;
        var shop = EnterShop(hero);
        Assert.True(hero.CancelControl);
        // On a first visit the greeting starts with Mensagens[0]. After about 3 s one PlayerAnswer
        // clone appears, and 6 s later Mensagens[3] asks with ButtonYes and SaraConversation is
        // set.
        Assert.True(shop.MensagensObj.activeSelf);
        Assert.Same(shop.Mensagens[0], shop.MensagensObj.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(3.1f);
        Assert.Equal(1, Game.Count("PlayerAnswer(Clone)"));
        Engine.Run(6);
        Assert.Same(shop.Mensagens[3], shop.MensagensObj.GetComponent<SpriteRenderer>().sprite);
        Assert.True(shop.ButtonYes.activeSelf);
        Assert.True(gui.SaraConversation);

        Game.Tap(shop.ButtonYes);
        Assert.True(shop.MenuItens.activeSelf);
        // The heart costs 100 coins and raises both PlayerLife and CurrentLife from 3 to 4.
        Game.Tap(shop.Heartbutton);
        Assert.Equal(0f, gui.TotalCoin);
        Assert.Equal(4f, hero.PlayerLife);
        Assert.Equal(4f, hero.CurrentLife);
        Engine.Step();
        // On the next frame the heart button turns gray. A second tap with 100 coins then charges
        // nothing.
        Assert.Equal(Color.gray, shop.Heartbutton.GetComponent<SpriteRenderer>().color);
        gui.TotalCoin = 100;
        Game.Tap(shop.Heartbutton);
        Assert.Equal(100f, gui.TotalCoin);
        Game.Tap(GameObject.Find("CloseShopButton"));
        Assert.False(shop.MenuItens.activeSelf);
        Assert.False(hero.CancelControl);
    }

    [Fact]
    public void ShopAsksAtOnceLaterAndShowsNoMoneyWhenCoinsAreShort()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        // With SaraConversation already set, the greeting is skipped and the question Mensagens[2]
        // shows at once.
        gui.SaraConversation = true;
        var shop = EnterShop(hero);
        Assert.Same(shop.Mensagens[2], shop.MensagensObj.GetComponent<SpriteRenderer>().sprite);
        Assert.True(shop.ButtonNo.activeSelf);
        Engine.Step();
        Game.Tap(shop.ButtonNo);
        Assert.False(hero.CancelControl);

        EnterShop(hero);
        Engine.Step();
        Game.Tap(shop.ButtonYes);
        gui.TotalCoin = 250;
        // With 250 coins the weapon is not sold. Coins and WeaponLevel stay the same, and a
        // NoMoney clone shows for about 3 s.
        Game.Tap(shop.WeaponButton);
        Assert.Equal(250f, gui.TotalCoin);
        Assert.Equal(1, gui.WeaponLevel);
        Assert.Equal(1, Game.Count("NoMoney(Clone)"));
        Engine.Run(3.1f);
        Assert.Equal(0, Game.Count("NoMoney(Clone)"));

        // Haste costs 100 (250 gives 150), teaches KnowHasteSpell and drops HasteAmount to 0. A
        // second tap charges nothing.
        Game.Tap(shop.HasteButton);
        Assert.Equal(150f, gui.TotalCoin);
        Assert.True(hero.KnowHasteSpell);
        Assert.Equal(0, shop.HasteAmount);
        Game.Tap(shop.HasteButton);
        Assert.Equal(150f, gui.TotalCoin);
    }

    [Fact]
    public void PortalActivatesThenAsksAndTakesThePlayerToTheNextActivePortal()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        var portal = gui.Portals[0].GetComponent<TeleportBehavior>();
        var castle = gui.Portals[2].GetComponent<TeleportBehavior>();
        // Marks the castle portal active beforehand, so the yes answer has somewhere to send the
        // player.
        castle.ActivedPortal = true;
        // The player is first put at -7 and then at -5.3, where the portal reacts.
        Game.Put(hero, -7);
        Game.Put(hero, -5.3f);
        // The first visit activates the portal and locks control. It shows mensagensSprite[0],
        // then [1] after about 3 s, then hides the text about 1 s later and unlocks.
        Assert.True(portal.ActivedPortal);
        Assert.True(hero.CancelControl);
        Assert.Same(portal.mensagensSprite[0], portal.TextSprite.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(3.05f);
        Assert.Same(portal.mensagensSprite[1], portal.TextSprite.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(1);
        Assert.False(portal.TextSprite.activeSelf);
        Assert.False(hero.CancelControl);

        Game.Put(hero, -7);
        Game.Put(hero, -5.3f);
        // A later visit asks with mensagensSprite[2]. No hides the text and unlocks.
        Assert.Same(portal.mensagensSprite[2], portal.TextSprite.GetComponent<SpriteRenderer>().sprite);
        Engine.Step();
        Game.Tap(portal.noButton);
        Assert.False(portal.TextSprite.activeSelf);
        Assert.False(hero.CancelControl);

        Game.Put(hero, -7);
        Game.Put(hero, -5.3f);
        Engine.Step();
        // After yes, KidForm is hidden within 4.5 s while the player is still at -5.3. About 0.15
        // s later the player stands on the castle portal.
        Game.Tap(portal.yesButton);
        Engine.Run(4.5f);
        Assert.False(hero.KidForm.activeSelf);
        Assert.Equal(-5.3f, hero.transform.position.x, 3);
        Engine.Run(0.15f);
        Assert.Equal(castle.transform.position, hero.transform.position);
        // Arrival turns on the castle's parent room and copies the castle portal's camera bound
        // and background colour to the camera.
        Assert.True(castle.transform.parent.gameObject.activeSelf);
        var view = GameObject.Find("Main Camera");
        Assert.Equal(castle.CameraMaxLeft, view.GetComponent<CameraBehavior>().CameraMaxLeft);
        Assert.Equal(castle.CameraColor, view.GetComponent<Camera>().backgroundColor);
        Assert.True(castle.Cancel);
        // KidForm shows again about 4.4 s after arrival, and control is released about 0.2 s after
        // that.
        Engine.Run(4.4f);
        Assert.True(hero.KidForm.activeSelf);
        Assert.True(hero.CancelControl);
        Engine.Run(0.2f);
        Assert.False(hero.CancelControl);
        Assert.False(castle.TextSprite.activeSelf);
    }

    [Fact]
    public void CameraFollowsWithinItsBoundsSmoothlyAndKeepsTheControlsInTheirCorners()
    {
        var hero = Game.NewGame();
        var view = Camera.main.GetComponent<CameraBehavior>();
        var camera = view.transform;
        // A new game starts with the camera at its left bound, at CameraMaxUp plus
        // CameraAdjustHigh in height, and at z -0.5.
        Assert.Equal(view.CameraMaxLeft, camera.position.x, 2);
        Assert.Equal(view.CameraMaxUp + view.CameraAdjustHigh, camera.position.y, 2);
        Assert.Equal(-0.5f, camera.position.z, 3);
        Game.Put(hero, -10);
        // The camera follows with smoothing: right after the move it is still short of -10, and 2
        // s later it has reached -10.
        Assert.True(camera.position.x < -10.2f);
        Engine.Run(2);
        Assert.Equal(-10f, camera.position.x, 2);
        Game.Put(hero, 20);
        Engine.Run(2);
        // At x 20 the camera stops at CameraMaxRight.
        Assert.Equal(view.CameraMaxRight, camera.position.x, 2);
        // With crossed bounds (left 0, right -5) and the player at -3, the camera ends at -5.
        view.CameraMaxLeft = 0;
        view.CameraMaxRight = -5;
        Game.Put(hero, -3);
        Engine.Run(2);
        Assert.Equal(-5f, camera.position.x, 2);
        // Once BossActive is set, the camera goes to BossPosition (-7) whatever the player does.
        view.BossActive = true;
        view.BossPosition = -7;
        Engine.Run(2);
        Assert.Equal(-7f, camera.position.x, 2);

        // Half the visible width is aspect times orthographicSize. The pause button sits 0.15
        // inside the right edge and 5/1.15 above the camera's centre.
        float horizontal = Camera.main.aspect * Camera.main.orthographicSize;
        var pause = GameObject.Find("ButtonPause").transform.position - camera.position;
        Assert.Equal(horizontal - 0.15f, pause.x, 3);
        Assert.Equal(5 / 1.15f, pause.y, 3);
        // CastlePlace, once shown, is still on at 2.9 s and off by 3.1 s.
        view.CastlePlace.SetActive(true);
        Engine.Run(2.9f);
        Assert.True(view.CastlePlace.activeSelf);
        Engine.Run(0.2f);
        Assert.False(view.CastlePlace.activeSelf);
    }
}

/*
 * Checks that a fresh game puts the hero in the StartGame room with 3 life and 40 mana and sets
 * the camera bounds, intro music and banner. It checks that each one-off object exists exactly
 * once, that a death keeps that count at one, and that the banner turns off after twenty more
 * seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RespawnTests
{
    [Fact]
    public void NewGameRespawnsThePlayerInTheStartRoomWithTheSavedStatsAndPlacesEachItemOnce()
    {
        var hero = Game.NewGame();
        var gui = Game.Gui();
        var view = Camera.main.GetComponent<CameraBehavior>();
        Assert.Equal(new[] { "StartGame" }, gui.Fases.Where(f => f.activeSelf).Select(f => f.name));
        Assert.Equal(new Vector3(-12.36796f, 1.517669f, 0), hero.transform.position);
        Assert.Equal(3f, hero.CurrentLife);
        Assert.Equal(40f, hero.CurrentMana);
        Assert.Equal(-12.1323f, view.CameraMaxLeft);
        Assert.Equal(-9.31f, view.CameraMaxRight);
        Assert.Same(gui.SoundInicial, Camera.main.GetComponent<AudioSource>().clip);
        Assert.True(Camera.main.GetComponent<Menu>().ActiveBanner);
        Assert.Equal(1, Game.Count("InicialEvent(Clone)"));
        Assert.Equal(1, Game.Count("RingRock(Clone)"));
        Assert.Equal(1, Game.Count("6"));
        Assert.Equal(1, Game.Count("22"));
        Assert.Empty(Engine.Errors);

        // Dying must not spawn a second ring rock or a second object named 6.
        Game.Die();
        Assert.Equal(1, Game.Count("RingRock(Clone)"));
        Assert.Equal(1, Game.Count("6"));
        Engine.Run(20f);
        Assert.False(Camera.main.GetComponent<Menu>().ActiveBanner);
    }
}

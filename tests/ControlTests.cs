/*
 * Checks the on-screen buttons by tapping them with Game.Tap and reading the hero's movement,
 * animator and physics, and the pause state.
 */
using UnityEngine;
using Xunit;

public class ControlTests
{
    [Fact]
    public void MoveButtonsMoveThePlayerInEveryPhaseAndLeftWinsOverRight()
    {
        var hero = Game.NewGame();
        var right = GameObject.Find("ButtonRight");
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended, TouchPhase.Canceled })
        {
            float x = hero.transform.position.x;
            Game.Tap(right, phase);
            // Each tap moves the hero MoveSpeed/60, one 1/60 s step, in every touch phase, checked
            // to four decimals. A MoveSpeed of 3 gives 0.05.
            Assert.Equal(x + hero.MoveSpeed / 60, hero.transform.position.x, 4);
            Assert.Equal(1f, hero.transform.localScale.x);
        }
        float before = hero.transform.position.x;
        // Tapping the hero itself, rather than a button, moves nothing.
        Game.Tap(hero.gameObject);
        Assert.Equal(before, hero.transform.position.x);

        // Setting MoveLeft makes the right-hand button move the hero left and flip his x scale to
        // -1.
        right.GetComponent<ButtonMove>().MoveLeft = true;
        Game.Tap(right);
        Assert.True(hero.transform.position.x < before);
        Assert.Equal(-1f, hero.transform.localScale.x);
    }

    [Fact]
    public void PressButtonsSendTheirMessageToThePlayerOrTheGameOption()
    {
        var hero = Game.NewGame();
        Game.Tap(GameObject.Find("ButtonJump"));
        Assert.True(hero.animatorPlayer.GetBool("Jump"));
        Assert.True(hero.rigidbody2D.velocity.y > 0);
        Game.Tap(GameObject.Find("ButtonAttack"));
        Assert.True(hero.animatorPlayer.GetBool("Attack"));
        Game.Tap(GameObject.Find("ButtonPause"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Gui().GameMenusOpen.activeSelf);
    }

    [Fact]
    public void PressButtonsWithNoPlayerSendNothing()
    {
        Game.NewGame();
        // In scene 1 the jump button has a null target, so the tap must raise no error.
        Scenes.Play(1);
        var jump = GameObject.Find("ButtonJump");
        Assert.Null(jump.GetComponent<ButtonControll>().target);
        Game.Tap(jump);
        Assert.Empty(Engine.Errors);
    }
}

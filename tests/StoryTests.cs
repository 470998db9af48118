/*
 * Drives the story scenes by simulated time: the opening cutscene, the troll meeting once the
 * shadow boss is dead, and the end credits in scene 2 in both languages. Each test advances Engine
 * by fixed amounts and asserts which dialogue objects and sprites show at that moment, so the
 * waits encode each scene's timing.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
    [Fact]
    public void OpeningCutscenePlaysItsDialogueThenGivesControlBackAndIsNotSeenAgain()
    {
        var hero = Game.NewGame();
        var opening = GameObject.Find("InicialEvent(Clone)").GetComponent<StartDialogBehavior>();
        var music = Camera.main.GetComponent<AudioSource>();
        // D is held only until the cutscene takes control, then released so it does not carry into
        // the scene.
        Engine.SetKey(KeyCode.D, true);
        Assert.True(Scenes.RunUntil(() => hero.CancelControl, 3));
        Engine.SetKey(KeyCode.D, false);
        Assert.False(music.isPlaying);
        // The waits add up from the moment control is taken: 0.6 s brings the boss line, 2.5 s
        // more switches to the player's line, and 5 s more reaches the third boss sprite.
        Engine.Run(0.6f);
        Assert.True(opening.DialogBoss.activeSelf);
        Engine.Run(2.5f);
        Assert.True(opening.PlayerDialog.activeSelf);
        Assert.False(opening.DialogBoss.activeSelf);
        Engine.Run(5);
        Assert.Same(opening.BossDialog[2], opening.DialogBoss.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(3.6f);
        Assert.True(opening.AnimMonster.GetBool("Smile"));
        Assert.True(hero.CancelControl);
        // The save flag stays 0 while the scene runs and becomes 1 only at its end, and the
        // scene's object is not there again after Die.
        Assert.Equal(0, PlayerPrefs.GetInt("InicialEvent"));
        Engine.Run(6.5f);
        Assert.False(hero.CancelControl);
        Assert.True(music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("InicialEvent"));
        Assert.Null(GameObject.Find("InicialEvent(Clone)"));
        Game.Die();
        Assert.Null(GameObject.Find("InicialEvent(Clone)"));
    }

    [Fact]
    public void TrollShowsAfterTheShadowBossAndHisTalkGivesTheBloodStoneOnce()
    {
        var hero = Game.NewGame();
        Game.Room("TrollRoom", 990, 0.3f);
        var troll = GameObject.Find("TrollEvent").GetComponent<TrollEvent>();
        Assert.False(troll.Troll.activeSelf);
        Assert.False(hero.CancelControl);
        hero.KilledShadowBoss = true;
        // A wait of 2/60 s is enough for the troll to react to the flag set just above.
        Engine.Run(2f / 60);
        Assert.True(troll.Troll.activeSelf);
        Assert.True(hero.CancelControl);
        Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1.05f);
        Assert.True(troll.TrollTalk.enabled);
        Assert.Same(troll.Conversation[0], troll.TrollTalk.sprite);
        Engine.Run(6);
        Assert.True(troll.AnyaTalk.enabled);
        Assert.False(troll.TrollTalk.enabled);
        Assert.False(hero.BloodStone);
        Engine.Run(39.2f);
        Assert.True(hero.BloodStone);
        Assert.False(hero.CancelControl);
        // Stepping out to 985 and back to 990 re-enters the room, and control staying with the
        // hero shows the talk does not start again.
        Game.Put(hero, 985);
        Game.Put(hero, 990);
        Assert.False(hero.CancelControl);
    }

    [Fact]
    public void CreditsPlayTheDialogueScrollToTheEndAndReturnToTheTitle()
    {
        Scenes.Play(2);
        var end = GameObject.Find("EndGame").GetComponent<EndGameCredits>();
        Engine.Run(1.05f);
        Assert.True(end.DialogBoss.activeSelf);
        Assert.Same(end.dialog[0], end.DialogBoss.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(2.5f);
        Assert.True(end.DialogPlayer.activeSelf);
        Assert.Same(end.dialog[1], end.DialogPlayer.GetComponent<SpriteRenderer>().sprite);
        // CreditsStart must turn on within 32 s, and one more step is needed before the credits
        // object and their music are active.
        Assert.True(Scenes.RunUntil(() => end.CreditsStart, 32));
        Assert.True(end.AnimMonster.GetBool("Smile"));
        Engine.Step();
        Assert.True(end.Creditos.activeSelf);
        Assert.True(end.GetComponent<AudioSource>().isPlaying);
        Assert.True(Scenes.RunUntil(() => end.TheEnd.activeSelf, 16));
        Assert.False(end.Creditos.activeSelf);
        Assert.True(Scenes.RunUntil(() => Application.loadedLevel == 0, 15.2f));
        Assert.NotNull(GameObject.Find("Main Camera").GetComponent<MenuInicial>());
    }

    [Fact]
    public void CreditsUnderKoreanShowTheKoreanDialogue()
    {
        Game.InKorean(() =>
        {
            Scenes.Play(2);
            var end = GameObject.Find("EndGame").GetComponent<EndGameCredits>();
            Engine.Run(1.05f);
            Assert.Same(end.dialogKorean[0], end.DialogBoss.GetComponent<SpriteRenderer>().sprite);
        });
    }
}

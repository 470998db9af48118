// The host's part: loads the title, touches the start button, and plays until the player has
// respawned in the game, printing what a player would see on the way.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        // Level 0 is the title builder that Scenes.Register stores, and Play also steps two frames
        // before returning, so the title's objects exist for the Find below.
        Scenes.Play(0);
        var menu = GameObject.Find("Main Camera").GetComponent<MenuInicial>();
        // This waits at most 600 frames for the start button to be active; RunUntil's result is
        // ignored, so on a timeout the run simply goes on.
        Scenes.RunUntil(() => menu.button3.activeSelf, 10);
        var shown = new[] { menu.button1, menu.button2, menu.button3, menu.button4, menu.Loading, menu.GameName,
            menu.KoreanGameName, menu.Background }.Where(g => g.activeSelf);
        Console.WriteLine("Title: " + string.Join(", ", shown.Select(g => g.name)));

        Scenes.Touch(menu.button3);
        Scenes.RunUntil(() => Application.loadedLevel == 1, 10);
        var gui = GameObject.Find("GameOption").GetComponent<GameGUI>();
        // The lines below need both the object tagged Player and a main camera, so the wait covers
        // both.
        Scenes.RunUntil(() => GameObject.FindGameObjectWithTag("Player") && Camera.main != null, 10);

        var player = GameObject.FindGameObjectWithTag("Player");
        var hero = player.GetComponent<CharacterController>();
        // First throws if no room in Fases is active, so at least one room must be switched on by
        // this point.
        var room = gui.Fases.First(f => f.activeSelf);
        Console.WriteLine("Room: " + room.name);
        Console.WriteLine("Player at " + player.transform.position.x + ", " + player.transform.position.y);
        Console.WriteLine("Hearts: " + hero.CurrentLife + " of " + hero.PlayerLife);
        Console.WriteLine("Mana: " + hero.CurrentMana + " of " + hero.PlayerMana);
        Console.WriteLine("Coins: " + gui.Contador.text);
        Console.WriteLine("Script errors: " + Engine.Errors.Count);
        // A zero exit code means no script errors were recorded during the run.
        return Engine.Errors.Count == 0 ? 0 : 1;
    }
}

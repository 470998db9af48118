// Shared steps of the tests: the engine holds one scene, so the tests run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>A new game from the title, played until the player has respawned in level 1.</summary>
    public static CharacterController NewGame()
    {
        PlayerPrefs.DeleteAll();
        return Continue();
    }

    /// <summary>The title's start, then level 1 until the player has respawned from the save.</summary>
    public static CharacterController Continue()
    {
        Scenes.Play(0);
        GameObject.Find("Main Camera").SendMessage("StartGame");
        Assert.True(Scenes.RunUntil(() => Application.loadedLevel == 1 && Player() != null && Camera.main != null, 10));
        Engine.Run(0.5f);
        return Player().GetComponent<CharacterController>();
    }

    /// <summary>The player runs into a dead zone, goes, and respawns from the save.</summary>
    public static CharacterController Die()
    {
        Object.Destroy(Touching("DeadZone", false));
        Engine.Run(1.6f);
        Assert.Null(Player());
        Assert.True(Scenes.RunUntil(() => Player() != null && Camera.main != null, 3));
        Engine.Run(0.5f);
        return Player().GetComponent<CharacterController>();
    }

    /// <summary>Runs the steps with LANG set to Korean, as a Korean system would.</summary>
    public static void InKorean(System.Action steps)
    {
        var lang = System.Environment.GetEnvironmentVariable("LANG");
        System.Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
        try { steps(); }
        finally { System.Environment.SetEnvironmentVariable("LANG", lang); }
    }

    /// <summary>A finger on the object, which must show on the main camera's screen.</summary>
    public static void Tap(GameObject target, TouchPhase phase = TouchPhase.Began)
    {
        var point = Scenes.ScreenPoint(target);
        Assert.InRange(point.x, 0, Screen.width);
        Assert.InRange(point.y, 0, Screen.height);
        Scenes.Touch(target, phase);
    }

    /// <summary>Holds a key until the condition holds (3 s at the most), then lets it go.</summary>
    public static void Walk(KeyCode key, System.Func<bool> until)
    {
        Engine.SetKey(key, true);
        Assert.True(Scenes.RunUntil(until, 3));
        Engine.SetKey(key, false);
        Engine.Step();
    }

    public static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }

    public static GameGUI Gui() { return GameObject.Find("GameOption").GetComponent<GameGUI>(); }

    /// <summary>An object the player runs into: a collider at the player's place.</summary>
    public static GameObject Touching(string tag, bool trigger, string name = "Thing")
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.position = Player().transform.position;
        var box = thing.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.2f);
        box.isTrigger = trigger;
        return thing;
    }

    /// <summary>Turns a room on and puts the player at a spot in it.</summary>
    public static GameObject Room(string name, float x, float y)
    {
        var room = Gui().Fases.First(f => f.name == name);
        Player().transform.position = new Vector3(x, y, 0);
        room.SetActive(true);
        Engine.Step();
        return room;
    }

    /// <summary>Moves the player to x and lets a few frames pass.</summary>
    public static void Put(CharacterController hero, float x)
    {
        hero.transform.position = new Vector3(x, hero.transform.position.y, 0);
        Engine.Run(0.1f);
    }

    /// <summary>Sends the messages of the on-screen buttons to the player, one a frame.</summary>
    public static void Send(GameObject target, params string[] messages)
    {
        foreach (var message in messages) { target.SendMessage(message); Engine.Step(); }
    }

    /// <summary>An attack, with the Attack state played as the controller enters it, then Idle.</summary>
    public static void Strike(CharacterController hero)
    {
        hero.SendMessage("Attack");
        hero.animatorPlayer.Play("Attack");
        Engine.Run(0.1f);
        hero.animatorPlayer.Play("Idle");
        Engine.Run(0.1f);
    }

    public static int Count(string name)
    {
        return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);
    }
}

// The host's part: the game's three levels built in code, as Unity would load them from the scene
// files, which are not in this project. Each holds only the objects, children, tags, layers and field
// values that the scripts look up; art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using UnityEngine;

/// <summary>
/// Static helpers that store the three level builders in Engine.Levels and drive frames and
/// touches; the rooms list is static state that only Game fills, and it is cleared at each run.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Only the builder methods are stored here; none of them runs until a level is loaded.
        Engine.Levels[0] = Title;
        Engine.Levels[1] = Game;
        Engine.Levels[2] = Credits;
    }

    /// <summary>Empties the engine, loads a level and plays its first frame.</summary>
    public static void Play(int level)
    {
        // Register runs after Reset, which empties the engine, so the level table is filled again
        // before LoadLevel needs it.
        Engine.Reset();
        Register();
        Application.LoadLevel(level);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Steps frames of 1/60 s until the condition holds or the seconds run out.</summary>
    public static bool RunUntil(System.Func<bool> condition, float seconds)
    {
        // The loop runs seconds * 60 frames at most; for example, 10 s gives at most 600 steps
        // with a check before each one. A zero or negative time makes no steps at all.
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        // One last check after the final step, so a condition that turns true on the last frame
        // still returns true; a timeout returns false.
        return condition();
    }

    /// <summary>Where the object shows on the screen of the main camera.</summary>
    public static Vector2 ScreenPoint(GameObject target)
    {
        var camera = Camera.main;
        var offset = target.transform.position - camera.transform.position;
        // This maps the camera-relative offset onto pixels for an orthographic view whose
        // half-width is orthographicSize * aspect. For example, with size 5, aspect 16/9 (a
        // half-width of 8.889) and a 1920-pixel width, an offset of 4 gives (0.45 + 1) / 2 * 1920
        // = 1392. Z is ignored.
        float x = (offset.x / (camera.orthographicSize * camera.aspect) + 1) / 2 * Screen.width;
        // An offset of 0 gives the middle row, Screen.height / 2, and an offset equal to
        // orthographicSize gives the top edge.
        float y = (offset.y / camera.orthographicSize + 1) / 2 * Screen.height;
        return new Vector2(x, y);
    }

    /// <summary>A finger on the object for one frame in the given phase, then lifted.</summary>
    public static void Touch(GameObject target, TouchPhase phase = TouchPhase.Began)
    {
        // The point comes from the camera's position before the step. The finger lasts for exactly
        // one Engine.Step, and the empty SetTouches afterwards means later frames see no touch.
        Engine.SetTouches(new UnityEngine.Touch { position = ScreenPoint(target), phase = phase });
        Engine.Step();
        Engine.SetTouches();
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        // Parenting happens before the position is set, and position is in world space, so x and y
        // are world coordinates, not offsets from the parent; z is always 0.
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, 0);
        // Objects are deactivated only after parenting, so a child made inactive here stays
        // inactive even if its parent is active.
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Like Obj, but with a SpriteRenderer whose sprite is a new blank named after the object.
    /// </summary>
    static GameObject Art(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = Obj(name, parent, x, y, active);
        g.AddComponent<SpriteRenderer>().sprite = Blank(name);
        return g;
    }

    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Names are numbered from 0: Blanks("Dialog", 3) gives Dialog0, Dialog1 and Dialog2. A count
    /// of 0 gives an empty array.
    /// </summary>
    static Sprite[] Blanks(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Blank(name + i)).ToArray();
    }

    static AudioClip Sound(string name, float seconds = 1)
    {
        // This is a mono clip at 8000 samples per second. The int cast truncates, so 1 s gives
        // 8000 samples, 30 s gives 240000 and 0.5 s gives 4000.
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }

    static AudioClip[] Sounds(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Sound(name + i)).ToArray();
    }

    /// <summary>
    /// The collider is returned so that callers can change its centre, enabled state or material
    /// afterwards. It is solid unless trigger is true.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Floors, walls and ceilings get the Ground tag, the layer named Ground and a solid box of the
    /// given full width and height, centred on x, y.
    /// </summary>
    static GameObject Ground(string name, GameObject parent, float x, float y, float width, float height)
    {
        var g = Obj(name, parent, x, y);
        g.tag = "Ground";
        g.layer = LayerMask.NameToLayer("Ground");
        Box(g, width, height);
        return g;
    }

    /// <summary>A touch button: a 3D box for the ray, a press gesture, and the message it sends.</summary>
    static GameObject Button(string name, GameObject parent, float x, float y, string message, GameObject target,
        bool findPlayer = false, bool active = true)
    {
        var g = Art(name, parent, x, y, active);
        // Layer 5 is the bit that Game sets in touchInputMask (1 << 5 = 32), so these buttons fall
        // inside that mask; the box is a 3D BoxCollider, not a 2D one.
        g.layer = 5;
        g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.5f, 1);
        g.AddComponent<PressGesture>();
        // The target may be null, as for Attack and Jump, which pass findPlayer true instead.
        var control = g.AddComponent<ButtonControll>();
        control.message = message;
        control.target = target;
        control.FindPlayer = findPlayer;
        return g;
    }

    // ---- level 0: the title ----

    static GameObject MainCamera(Vector3 position)
    {
        // Program.Main finds this camera by the name "Main Camera", and the MainCamera tag is what
        // Unity's Camera.main looks for.
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = position;
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    static void Title()
    {
        // At z -10 the camera stands in front of the z = 0 plane where Obj puts everything.
        var camera = MainCamera(new Vector3(0, 0, -10));
        camera.AddComponent<Menu>();
        var menu = camera.AddComponent<MenuInicial>();
        menu.Audios = Sounds("MenuSound", 2);

        // With Labelled, ResetSave gets three children (KoreanLabel, Label1, Label2), while Quit
        // and Start get two (KoreanLabel, Label1).
        menu.button1 = Labelled(Button("ResetSaveButton", null, -4, -3, "ResetSave", camera), 3);
        menu.button2 = Labelled(Button("QuitButton", null, 0, -3, "QuitGame", camera), 2);
        menu.button3 = Labelled(Button("StartButton", null, 4, -3, "StartGame", camera), 2);
        // RemoveAdsButton is only art, without a collider or gesture. CreditsButton is a working
        // button but is not stored on the menu.
        menu.button4 = Art("RemoveAdsButton", null, 7, 4);
        Button("CreditsButton", null, -7, 4, "testecredit", camera);
        menu.GameName = Art("GameName", null, 0, 2);
        menu.KoreanGameName = Art("KoreanGameName", null, 0, 2);
        menu.LogoAnimation = Art("LogoAnimation");
        menu.Loading = Labelled(Art("Loading", null, 0, -4.5f), 2);
        menu.Background = Art("Background");
        // EraseData starts inactive, so its confirm and cancel children, though active themselves,
        // stay hidden until it is switched on.
        menu.EraseData = Art("EraseData", null, 0, 0, false);
        Button("ConfirmResetButton", menu.EraseData, -2, 0, "ConfirmReset", camera);
        Button("CancelButton", menu.EraseData, 2, 0, "Cancel", camera);
    }

    /// <summary>Label children: 0 the Korean text (hidden), the others the default text.</summary>
    static GameObject Labelled(GameObject button, int labels)
    {
        // Labels sit at the button's own world position. Child 0 is always the inactive Korean
        // label.
        var p = button.transform.position;
        Art("KoreanLabel", button, p.x, p.y, false);
        // The count includes the Korean label, which is why the loop starts at 1; a count of 1
        // makes no default labels.
        for (int i = 1; i < labels; i++) Art("Label" + i, button, p.x, p.y);
        return button;
    }

    // ---- level 2: the credits ----

    static void Credits()
    {
        // The credits camera is not kept in a variable; EndGameCredits gets its own AudioSource on
        // the EndGame object.
        MainCamera(new Vector3(0, 0, -10));
        var credits = Obj("EndGame");
        credits.AddComponent<AudioSource>();
        var end = credits.AddComponent<EndGameCredits>();
        end.AudiosEffect = Sounds("CreditsMusic", 1);
        end.Fundo = Art("Fundo");
        // Creditos starts 10 units below the centre, unlike the other credits art at the origin.
        end.Creditos = Art("Creditos", null, 0, -10);
        end.TheEnd = Art("TheEnd");
        end.dialog = Blanks("Dialog", 10);
        end.dialogKorean = Blanks("DialogKorean", 10);
        end.DialogBoss = Art("DialogBoss", null, 1, 2, false);
        end.DialogPlayer = Art("DialogPlayer", null, -1, 2, false);
        end.Boss = Art("Boss", null, 2, 0);
        end.Boss.AddComponent<Animator>();
    }

    // ---- level 1: the game ----

    public static readonly Vector2 NewGameSpot = new Vector2(-12.36796f, 1.517669f);

    static void Game()
    {
        // Built at the origin, so that its children (notices and menus) are laid out around it; it
        // starts beside the spawn once they are.
        var camera = MainCamera(new Vector3(0, 0, -0.5f));
        camera.AddComponent<Menu>();
        var input = camera.AddComponent<TouchInputControll>();
        // 1 << 5 = 32 selects layer 5 alone, the layer that Button and MoveButton give every touch
        // button.
        input.touchInputMask = 1 << 5;
        foreach (var notice in new[] { "GetItensText", "weaponInscreted", "heartInscreted", "manaInscreted", "heartfortified" })
            Art(notice, camera, 0, 0, false);

        var option = Obj("GameOption");
        option.AddComponent<AudioSource>();
        // The player is a prefab, not a scene object. It is built before GameGUI so that
        // gui.Player can point at it.
        var player = PlayerPrefab();

        var view = camera.AddComponent<CameraBehavior>();
        view.CameraAdjustHigh = 0.2f;
        view.GameOver = Art("GameOver", null, 0, 0, false);
        view.CastlePlace = Art("CastlePlace", null, 0, 0, false);
        // Pause sends PauseGame to GameOption. The move buttons use ButtonMove instead of a
        // message.
        view.ButtonPauseAdjust = Button("ButtonPause", camera, 7, 4, "PauseGame", option);
        view.ButtonLeftAdjust = MoveButton("ButtonLeft", camera, -7, true);
        view.ButtonRightAdjust = MoveButton("ButtonRight", camera, -6, false);
        view.ButtonAttackAdjust = Button("ButtonAttack", camera, 6, -3.5f, "Attack", null, true);
        view.ButtonJumpAdjust = Button("ButtonJump", camera, 7, -3.5f, "Jump", null, true);

        var gui = option.AddComponent<GameGUI>();
        gui.FoundPlayer = false;
        gui.Player = player;
        // Contador is its own top-level object; Program.Main prints its text as the coin count.
        gui.Contador = Obj("Contador").AddComponent<TextMesh>();
        gui.FullHeart = Blank("FullHeart");
        gui.EmptyHeart = Blank("EmptyHeart");
        gui.GoldHeart = Blank("GoldHeart");
        view.HeartToAdjust = Obj("HeartsHUD");
        // Ten hearts sit 0.2 apart under HeartsHUD: Heart1 at x 0 and Heart10 at x 1.8.
        gui.Hearts = Enumerable.Range(0, 10).Select(i => Art("Heart" + (i + 1), view.HeartToAdjust, 0.2f * i, 0)).ToArray();
        view.ManaBarAdjust = Obj("ManaHUD");
        // ManaBar starts inactive, and CurrentMana, being its child, is hidden with it.
        gui.ManaBar = Art("ManaBar", view.ManaBarAdjust, 0, 0, false);
        gui.CurrentManaSize = Art("CurrentMana", gui.ManaBar);
        gui.SpritesNumbers = Enumerable.Range(0, 10).Select(i => Blank("Number" + i)).ToArray();
        gui.WeaponLevelGame = Art("WeaponLevel");
        gui.KeyStoneGUI = Art("KeyStoneIcon", null, 0, 0, false);
        gui.BloodStoneGUI = Art("BloodStoneIcon", null, 0, 0, false);
        gui.Unidade = Art("Units");
        gui.Dezena = Art("Tens");
        gui.Centena = Art("Hundreds");
        gui.ButtonSoundEffect = Sound("Button");
        gui.SoundInicial = Sound("StartMusic");
        gui.ItensDesc = Blanks("ItemText", 10);
        gui.ItensDescKorean = Blanks("ItemTextKorean", 10);

        gui.GameMenusOpen = Art("GameMenus", camera, 0, 0, false);
        Button("ResumeButton", gui.GameMenusOpen, -2, 0, "ResumeGame", option);
        Button("StatusButton", gui.GameMenusOpen, 0, 0, "StatusOpen", option);
        Button("QuitGameButton", gui.GameMenusOpen, 2, 0, "QuitGame", option);
        gui.StatusChar = Art("StatusChar", camera, 0, 0, false);
        // Ten slot buttons are placed one unit apart from x -4 to 5, in the order of the name
        // list. Each sends CallItensDesc to GameOption.
        gui.Slotsmenu = new[] { "Boots_Jump", "ring_str", "holy_Spell", "StaffofMana", "Heal_Spell", "Haste_Spell",
            "ArmorPower", "HelmetTrue", "Amulet of mage", "Shield_spell" }
            .Select((slot, i) => Button(slot, gui.StatusChar, -4 + i, 1, "CallItensDesc", option)).ToArray();
        gui.ItensDescObj = Art("ItemDescription", gui.StatusChar, 0, -1, false);
        Button("CloseDescriptionButton", gui.StatusChar, 0, -3, "CloseItensDesc", option);
        Button("CloseStatusButton", gui.StatusChar, 2, -3, "ResumeGame", option);

        gui.InicialEventBoss = OpeningEventPrefab();
        gui.RingStr = ItemPrefab("RingRock");
        gui.BootsJump = ItemPrefab("BootsJump");
        gui.KeyStone = ItemPrefab("KeyStone");
        gui.StaffOfMana = ItemPrefab("StaffOfMana");
        gui.HealSpell = ItemPrefab("HealSpell");
        gui.ShieldSpell = ItemPrefab("ShieldSpell");
        gui.HolySpell = ItemPrefab("HolySpell");
        gui.HelmetTrue = ItemPrefab("HelmetOfTrue");
        gui.ArmorPower = ItemPrefab("ArmorOfPower");
        gui.AmuletOfMage = ItemPrefab("AmuletOfMage");
        // PieceHeart and ManaAdd have their own tags and solid boxes; WeaponUp has its own tag and
        // a trigger box; every other pickup keeps the Item tag and a trigger.
        gui.PieceHeart = ItemPrefab("PieceHeart", "PHeart", false);
        gui.ManaADD = ItemPrefab("ManaAdd", "ManaAdd", false);
        gui.WeaponUP = ItemPrefab("WeaponUp", "WeaponUpdate");
        // Each position array has the same length as its collect array below: 7 heart spots from
        // (100, 50) to (130, 50), 4 mana spots and 3 weapon spots, 5 apart. The collect arrays
        // start at 0.
        gui.HeartPosition = Enumerable.Range(0, 7).Select(i => new Vector2(100 + 5 * i, 50)).ToArray();
        gui.ManaADDPosotion = Enumerable.Range(0, 4).Select(i => new Vector2(100 + 5 * i, 60)).ToArray();
        gui.WeaponUPPosition = Enumerable.Range(0, 3).Select(i => new Vector2(100 + 5 * i, 70)).ToArray();
        gui.Heartscollect = new int[7];
        gui.ManaADDCollect = new int[4];
        gui.WeaponUPCollect = new int[3];

        // The shop belongs to no room and is active from the start, beside the spawn.
        ShopAt(-8, 1.5f);

        // StartGame is the only room built active; Forest, Castle and Cave start off, like every
        // Room.
        var start = Obj("StartGame");
        Ground("Floor", start, -11, 0.967669f, 40, 0.5f);
        // The Vector4 is handed to SaveBehavior unchanged as RoomPositionCamera.
        SavePointIn(start, -14, 1.517669f, new Vector4(-12.1323f, -9.31f, 1.680435f, 1.680435f));
        var forest = Obj("Forest", null, 0, 0, false);
        Ground("Floor", forest, 20, -0.5f, 20, 0.5f);
        SavePointIn(forest, 25, 0.05f, new Vector4(12, 28, 0.5f, 0.5f));
        var castle = Obj("Castle", null, 0, 0, false);
        Ground("Floor", castle, 50, -0.5f, 20, 0.5f);
        var cave = Obj("Cave", null, 0, 0, false);
        Ground("Floor", cave, 80, -0.5f, 20, 0.5f);
        // rooms is static, so it is cleared before refilling; replaying the game level would
        // otherwise keep the old rooms. The four hand-built rooms come first, then each Room call
        // appends its own.
        rooms.Clear();
        rooms.AddRange(new[] { start, forest, castle, cave });
        // The Bats room's floor spans x 200 to 220 with its top at 0, and the bat flies at 210.
        FlyingMonster(Room("Bats", 200), 210, 0.5f);
        // Only the two rooms that get a SavePointIn are respawn rooms.
        gui.RespawnRoom = new[] { start, forest };
        gui.Portals = new[] { PortalIn(start, -5, 1.517669f), PortalIn(forest, 15, 0.05f), PortalIn(castle, 45, 0.05f), PortalIn(cave, 75, 0.05f) };
        gui.IllusionWalls = new[] { IllusionWallIn(castle, 55, 0.5f) };
        // With the default width, each Room floor runs 20 units from the given x, with its top at
        // 0.
        KeyDoorIn(Room("DoorHall", 300), 310);
        LastBossDoorIn(Room("LastBossDoor", 330), 340);
        ElevatorIn(Room("Shaft", 360), 365);
        PlatformsIn(Room("Platforms", 390));
        // Only one orb exists, and the same object is also in the OrbDoor controller's Orbs.
        gui.OrbsActived = new[] { OrbsIn(Room("Orbs", 420)) };
        TriggersIn(Room("Triggers", 450), option);
        var grounds = Room("GroundMonsters", 480);
        GroundMonster<MonsterScriptGround>("GroundMonster", grounds, 490);
        Posts(grounds, 483, 497);
        var swords = Room("Swords", 510);
        GroundMonster<SwordEnemyBehavior>("SwordEnemy", swords, 520);
        Posts(swords, 513, 527);
        Ghosts(Room("Ghosts", 540), 550);
        DCGhosts(Room("DCGhosts", 570), 580);
        // This room is 60 wide (600 to 660) to fit three slimes 20 apart; each slime adds its own
        // posts 5 units to either side.
        var slimes = Room("Slimes", 600, 60);
        Slime(slimes, "NormalSlime", 610, EnemyDificult.Normal);
        Slime(slimes, "MediumSlime", 630, EnemyDificult.Medium);
        Slime(slimes, "HardSlime", 650, EnemyDificult.Hard);
        Wolves(Room("Wolves", 670), 680);
        Skulls(Room("Skulls", 700), 710);
        Tentacles(Room("Tentacles", 730), 740);
        Balls(Room("Balls", 760), 765);
        Eagles(Room("Eagles", 790), 800);
        // This arena's floor top is at -14.57, far below the start floor, and it starts at x -40.
        CrawlerArena(Room("CrawlerArena", -40, 20, -14.57f), -36, -14.57f);
        ShadowArena(Room("ShadowArena", 860), 860);
        HarpyArena(Room("HarpyArena", -58.5f, 20, 3.575f), -58.5f, 3.575f);
        DragonArena(Room("DragonArena", 920), 920);
        FinalArena(Room("FinalArena", 950), 950);
        TrollIn(Room("TrollRoom", 980), 990);
        // Fases is read only after the last Room call, so it lists every room in the order built;
        // Program.Main picks the first active one.
        gui.Fases = rooms.ToArray();
        // The camera moves only after its children are laid out at the origin, to a spot near
        // NewGameSpot; z stays -0.5.
        camera.transform.position = new Vector3(-12f, 1.68f, -0.5f);
    }

    /// <summary>
    /// A wall tagged BossWall with a solid 0.3 × 3 box. DestinyPosition is a single x value, given
    /// by each caller one unit from the wall.
    /// </summary>
    static GameObject BossWall(string name, GameObject parent, float x, float y, float destiny)
    {
        var wall = Art(name, parent, x, y);
        wall.tag = "BossWall";
        Box(wall, 0.3f, 3);
        wall.AddComponent<AudioSource>();
        var slide = wall.AddComponent<WallBoss>();
        slide.DestinyPosition = destiny;
        slide.SoundEffect = Sound("WallMove");
        return wall;
    }

    static void KeyDoorIn(GameObject room, float x)
    {
        var door = Obj("KeyDoor", room, x, 0.5f);
        Box(door, 1, 1, true);
        door.AddComponent<AudioSource>();
        door.AddComponent<Animator>();
        Art("Hint", door, x, 1.5f, false);
        // DoorBlock is a solid child 0.4 right of the door's trigger; Hint hangs hidden 1 above at
        // y 1.5.
        Box(Obj("DoorBlock", door, x + 0.4f, 0.5f), 0.2f, 1);
        door.AddComponent<Doors>().AudioEffect = Sound("DoorOpen");
    }

    static void LastBossDoorIn(GameObject room, float x)
    {
        // DoorLastBoss lives on the room object itself. Its walls stand 2 units to either side,
        // with destinations one unit further out.
        var door = room.AddComponent<DoorLastBoss>();
        door.Wall1 = BossWall("LastWall1", room, x - 2, 1.5f, x - 3);
        door.Wall2 = BossWall("LastWall2", room, x + 2, 1.5f, x + 3);
        door.SpritesBoss = Blanks("Statue", 4);
        door.Statue1 = Art("Statue1", room, x - 1, 2);
        door.Statue2 = Art("Statue2", room, x, 2);
        door.Statue3 = Art("Statue3", room, x + 1, 2);
    }

    static void ElevatorIn(GameObject room, float x)
    {
        var lift = Art("Elevator", room, x, 0.04f);
        Box(lift, 1, 0.5f, true);
        lift.AddComponent<AudioSource>();
        var ride = lift.AddComponent<ElevatorBehavior>();
        ride.SoundEffect = Sound("Elevator");
        // PositionUp 8 matches UpperFloor, whose top is at 7.75 + 0.25 = 8.
        ride.SpeedControl = 3;
        ride.PositionDown = 0;
        ride.PositionUp = 8;
        Ground("UpperFloor", room, x + 3, 7.75f, 4, 0.5f);
    }

    static void PlatformsIn(GameObject room)
    {
        var moving = Art("MovingPlatform", room, 400, 0.5f);
        Box(moving, 2, 0.2f);
        var move = moving.AddComponent<PlataformBehavior>();
        move.MoveLeftRight = true;
        // The limits lie 4 units to either side of the platform's start at 400.
        move.MoveLeftMax = 396;
        move.MoveRightMax = 404;
        move.MoveSpeedLeftRight = 1;

        var falling = Art("FallingPlatform", room, 393, 0.5f);
        Box(falling, 1, 0.2f);
        falling.AddComponent<AudioSource>();
        falling.AddComponent<PlataformDown>().DownSound = Sound("PlatformDown");
        // The self-destruct timer is added disabled, with 2 s set in advance.
        var remove = falling.AddComponent<DestroyHimself>();
        remove.timeToDestroy = 2;
        remove.enabled = false;

        var hidden = Obj("HiddenPlatform", room, 407, 0.5f);
        // HiddenPlatform has no collider of its own; its PlataformHide gets the HiddenMesh art
        // child at the same spot.
        hidden.AddComponent<PlataformHide>().mesh = Art("HiddenMesh", hidden, 407, 0.5f);
    }

    static GameObject Statue(string name, GameObject room, float x, GameObject orb)
    {
        var statue = Art(name, room, x, 0.5f);
        Box(statue, 0.5f, 1, true);
        statue.AddComponent<AudioSource>();
        var active = statue.AddComponent<StatueActive>();
        // Both eyes start hidden, 0.1 to either side of the statue and 0.3 above its centre.
        active.EyeOne = Art("EyeOne", statue, x - 0.1f, 0.8f, false);
        active.EyeTwo = Art("EyeTwo", statue, x + 0.1f, 0.8f, false);
        active.OrbActive = orb;
        active.SoundEffect = Sound("StatueLight");
        return statue;
    }

    static GameObject OrbsIn(GameObject room)
    {
        var orb = Art("Orb", room, 425, 2);
        orb.AddComponent<OrbActivation>();
        Statue("StatueOrb", room, 425, orb);
        // StatueDark gets a null OrbActive, so only StatueOrb is tied to the orb.
        Statue("StatueDark", room, 435, null);
        var controller = Obj("OrbDoor", room, 430, 0.5f).AddComponent<OrbActivedController>();
        controller.Orbs = new[] { orb };
        // These walls at 438 and 439 slide outward by one unit, to 437 and 440.
        controller.Wall1 = BossWall("OrbWall1", room, 438, 1.5f, 437);
        controller.Wall2 = BossWall("OrbWall2", room, 439, 1.5f, 440);
        // DarknessRoom sits on the room object, and its darkness art starts hidden.
        room.AddComponent<DarknessRoom>().darkeffect = Art("Darkness", room, 430, 0, false);
        return orb;
    }

    static void TriggersIn(GameObject room, GameObject option)
    {
        var lever = Obj("MoveTrigger", room, 455, 0.5f);
        Box(lever, 0.5f, 1, true);
        lever.AddComponent<AudioSource>();
        var move = lever.AddComponent<GatilhoMove>();
        move.ObjectToMove = Art("Stone", room, 457, 1.5f);
        // The stone starts at y 1.5 and its destiny is 1 lower; destination is a separate point
        // under the lever.
        move.ObjectDestiny = new Vector3(457, 0.5f, 0);
        move.destination = new Vector3(455, -0.5f, 0);
        move.SoundEffect = Sound("StoneMove");

        var relay = Obj("GameOverClear", room, 460, 0.5f);
        Box(relay, 0.5f, 1, true);
        // When an object tagged Player enters, this relay sends RespawnGameOver to GameOption.
        var send = relay.AddComponent<SendOnTrigger>();
        send.target = option;
        send.message = "RespawnGameOver";
        send.TagCollider = "Player";

        Art("SpellGlow", room, 465, 1).AddComponent<AutoDisableSpell>();
    }

    /// <summary>
    /// Filled by Room and cleared by Game; nothing else touches it.
    /// </summary>
    static readonly List<GameObject> rooms = new List<GameObject>();

    /// <summary>A room, off until the player reaches it: a floor from x whose top is at y.</summary>
    static GameObject Room(string name, float x, float width = 20, float y = 0)
    {
        // The room object sits inactive at the origin. Its floor is centred at x + width / 2 and y
        // - 0.25, so its top is at y. For example, Room("Bats", 200) gets a floor centred at (210,
        // -0.25), 20 × 0.5.
        var room = Obj(name, null, 0, 0, false);
        Ground("Floor", room, x + width / 2, y - 0.25f, width, 0.5f);
        rooms.Add(room);
        return room;
    }

    static GameObject Flare()
    {
        // A flare prefab that removes itself after 0.3 s.
        var flare = Engine.Prefab("MagicFlare");
        flare.AddComponent<SpriteRenderer>();
        flare.AddComponent<DestroyHimself>().timeToDestroy = 0.3f;
        return flare;
    }

    /// <summary>An enemy's body: tagged, a trigger box, a rigidbody, a sound source and an animated sprite child.</summary>
    static GameObject Enemy(string name, GameObject parent, float x, float y, string tag = "Enemy", bool hitbox = false)
    {
        // With a null parent the body is an Engine prefab named after the enemy, and x, y then
        // only place its children.
        var enemy = parent != null ? Obj(name, parent, x, y) : Engine.Prefab(name);
        enemy.tag = tag;
        Box(enemy, 0.3f, 0.3f, true);
        // A gravity scale of 0 stops the bodies from falling; ground monsters still stand at y 0.3
        // above the floor top.
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        enemy.AddComponent<AudioSource>();
        if (hitbox)
        {
            // The hitbox child is 0.25 to the left of the body, tagged Enemy, with its trigger box
            // disabled.
            var weapon = Obj("Hitbox", enemy, x - 0.25f, y);
            weapon.tag = "Enemy";
            Box(weapon, 0.3f, 0.3f, true).enabled = false;
        }
        // With a hitbox, Hitbox is child 0 and Sprite is child 1; without one, Sprite is child 0,
        // which Skulls relies on.
        Art("Sprite", enemy, x, y).AddComponent<Animator>();
        return enemy;
    }

    /// <summary>A post tagged Finish, where patrolling enemies turn.</summary>
    static void Posts(GameObject room, params float[] xs)
    {
        // Each post is a solid 0.2 × 1 box tagged Finish, standing on the floor with its centre at
        // y 0.5.
        foreach (var x in xs)
        {
            var post = Obj("Finish", room, x, 0.5f);
            post.tag = "Finish";
            Box(post, 0.2f, 1);
        }
    }

    /// <summary>A thrown shot: flies at where the player was and goes after a while.</summary>
    static GameObject Shot(string name)
    {
        // A shot prefab with a 0.15 trigger box, no gravity, speed 2, removed after 4 s.
        var shot = Engine.Prefab(name);
        shot.tag = "Enemy";
        shot.AddComponent<SpriteRenderer>();
        Box(shot, 0.15f, 0.15f, true);
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<ThrowObject>().Speed = 2;
        shot.AddComponent<DestroyHimself>().timeToDestroy = 4;
        return shot;
    }

    /// <summary>A ground monster in a room, or as a prefab when the room is null.</summary>
    static T GroundMonster<T>(string name, GameObject room, float x) where T : MonsterScriptGround, new()
    {
        // The constraint means T, including SwordEnemyBehavior, derives from MonsterScriptGround.
        // Ground monsters are the only enemies built with a hitbox child.
        var monster = Enemy(name, room, x, 0.3f, "Enemy", true).AddComponent<T>();
        // Sound names follow the monster, for example GroundMonsterSound0 and GroundMonsterSound1.
        monster.MonsterSounds = Sounds(name + "Sound", 2);
        monster.MagicFlare = Flare();
        return monster;
    }

    static void Ghosts(GameObject room, float x)
    {
        var ghost = Enemy("Ghost", room, x, 0.5f);
        var chase = ghost.AddComponent<GhostBehavior>();
        chase.MonsterSounds = Sounds("GhostSound", 3);
        chase.DistanceToSee = 5;
        chase.GhostShot = Shot("GhostShot");
        // ShotPoint is a child 0.2 to the left of the ghost's centre; GhostShot is a separate
        // prefab.
        chase.Shot = Obj("ShotPoint", ghost, x - 0.2f, 0.5f);
        chase.MagicFlare = Flare();
    }

    static void DCGhosts(GameObject room, float x)
    {
        var ghost = Enemy("DCGhost", room, x, 0.5f).AddComponent<DCGhost>();
        ghost.MonsterSounds = Sounds("DCGhostSound", 3);
        ghost.DistanceToSee = 3;
        ghost.MagicFlare = Flare();
    }

    static void Slime(GameObject room, string name, float x, EnemyDificult level)
    {
        var body = Enemy(name, room, x, 0.05f);
        // The box shrinks to 0.18 and is raised 0.1. Its centre at 0.05 + 0.1 = 0.15, minus a
        // half-height of 0.09, puts its bottom at 0.06, just above the floor top.
        var box = body.GetComponent<BoxCollider2D>();
        box.size = new Vector2(0.18f, 0.18f);
        box.center = new Vector2(0, 0.1f);
        var slime = body.AddComponent<GosmaBehavior>();
        slime.CurrentDificult = level;
        slime.MonsterSounds = Sounds("SlimeSound", 3);
        slime.Shot = Shot("SlimeShot");
        slime.MagicFlare = Flare();
        Posts(room, x - 5, x + 5);
    }

    static void Wolves(GameObject room, float x)
    {
        var wolf = Enemy("Wolf", room, x, 0.3f).AddComponent<WolfBehavior>();
        wolf.MonsterSounds = Sounds("WolfSound", 5);
        wolf.DistanceToSee = 3;
        // Posts at x ± 8 (672 and 688) mark where the wolf turns.
        wolf.MonsterLife = 1000;
        wolf.MagicFlare = Flare();
        Posts(room, x - 8, x + 8);
    }

    static void Skulls(GameObject room, float x)
    {
        var body = Enemy("Skull", room, x, 0.5f);
        var skull = body.AddComponent<SkullBehavior>();
        // Enemy was called without a hitbox, so child 0 is the Sprite, and SkullSprite hangs under
        // it.
        skull.Skull = Art("SkullSprite", body.transform.GetChild(0).gameObject, x, 0.5f);
        skull.Invisibility = true;
        skull.MonsterSounds = Sounds("SkullSound", 3);
        skull.MoveSpeed = 1;
        skull.MovLeftRight = 1;
        skull.MonsterLife = 1;
        skull.MagicFlare = Flare();
        // These walls are plain solid boxes at x ± 3, with no Finish or Ground tag.
        foreach (var wall in new[] { x - 3, x + 3 }) Box(Obj("Wall", room, wall, 1), 0.2f, 2);
    }

    static void Tentacles(GameObject room, float x)
    {
        Tentacle("Tentacle", room, x);
        // The second tentacle is 6 units to the right, with BossTentacle set.
        Tentacle("TimedTentacle", room, x + 6).BossTentacle = true;
    }

    /// <summary>A tentacle in a room, or as a prefab when the room is null.</summary>
    static ShadowTentacles Tentacle(string name, GameObject room, float x)
    {
        // With a null room this gives a tentacle prefab, which ShadowArena uses to spawn
        // tentacles.
        var tentacle = Enemy(name, room, x, 0.3f).AddComponent<ShadowTentacles>();
        tentacle.MonsterSounds = Sounds("TentacleSound", 2);
        tentacle.DistanceToSee = 2;
        tentacle.MagicFlare = Flare();
        return tentacle;
    }

    static GameObject Effect(string name, float seconds)
    {
        // An effect prefab that removes itself after the given number of seconds.
        var effect = Engine.Prefab(name);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<DestroyHimself>().timeToDestroy = seconds;
        return effect;
    }

    /// <summary>The shell a beaten boss leaves: it shrinks, then drops the item inside.</summary>
    static GameObject BossItemPrefab(string name, string item)
    {
        var shell = Engine.Prefab(name);
        shell.AddComponent<AudioSource>();
        Art("Shell", shell);
        var drop = shell.AddComponent<BossItem>();
        // The item inside is a normal pickup prefab tagged Item with a trigger box.
        drop.ItemInside = ItemPrefab(item);
        drop.AudioEffects = Sounds("BossItemSound", 1);
        return shell;
    }

    /// <summary>Pieces that burst apart: each with a rigidbody.</summary>
    static GameObject Burst(string name)
    {
        var burst = Engine.Prefab(name);
        var pieces = Enumerable.Range(0, 3).Select(i => Art("Piece" + i, burst)).ToArray();
        // Each of the three pieces gets a kinematic rigidbody, and all are passed to
        // StatuaEventoExplo as Objetos.
        foreach (var piece in pieces) piece.AddComponent<Rigidbody2D>().isKinematic = true;
        burst.AddComponent<StatuaEventoExplo>().Objetos = pieces;
        return burst;
    }

    static void CrawlerArena(GameObject room, float x, float y)
    {
        var boss = Enemy("CrawlerBoss", room, x + 6, y + 0.3f, "BossEnemy");
        // The square box is replaced by a polygon trigger, and the Claw child tagged BossWeapon
        // carries its own trigger.
        Object.Destroy(boss.GetComponent<BoxCollider2D>());
        boss.AddComponent<PolygonCollider2D>().isTrigger = true;
        var claw = Obj("Claw", boss, x + 5.5f, y + 0.3f);
        claw.tag = "BossWeapon";
        Box(claw, 0.5f, 0.5f, true);
        var crawler = boss.AddComponent<CrawlerBoss>();
        crawler.MonsterLife = 1500;
        crawler.BossItem = BossItemPrefab("CrawlerItem", "ArmorOfPower");
        crawler.MagicFlare = Flare();
        crawler.HolyFlare = Effect("HolyFlare", 0.3f);
        crawler.MonsterSounds = Sounds("CrawlerSound", 8);
        // Spawn is a bat prefab, and SpawnPoint is placed 8 right of and 1.5 above the arena
        // start.
        crawler.Spawn = FlyingMonster(null, 0, 0);
        crawler.SpawnPosition = Obj("SpawnPoint", room, x + 8, y + 1.5f);
        // The boss starts inactive, and BossCreate gets both it and its position, (x + 6, y +
        // 0.3).
        boss.SetActive(false);

        var trigger = Obj("CrawlerTrigger", room, x, y + 0.5f);
        Box(trigger, 0.5f, 1, true);
        var create = trigger.AddComponent<BossCreate>();
        create.PlayerVariavelName = "KilledCrawlerBoss";
        create.BossScriptName = "CrawlerBoss";
        create.Boss = boss;
        create.BossPosition = boss.transform.position;
        create.IntroductionTime = 3;
        create.WallOne = BossWall("CrawlerWall1", room, x - 2, y + 1.5f, x - 1);
        // The walls at x - 2 and x + 12 slide inward by one unit, to x - 1 and x + 11.
        create.WallTwo = BossWall("CrawlerWall2", room, x + 12, y + 1.5f, x + 11);
    }

    static void ShadowArena(GameObject room, float x)
    {
        // Tagged Boss rather than BossEnemy, with a taller 0.6 × 1 box.
        var body = Enemy("ShadowBoss", room, x + 10, 0.5f, "Boss");
        body.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1);
        var boss = body.AddComponent<ShadowBoss>();
        boss.MonsterSounds = Sounds("ShadowSound", 5);
        boss.GameTentacles = Tentacle("BossTentacle", null, 0).gameObject;
        boss.GameBat = FlyingMonster(null, 0, 0);
        boss.MagicFlare = Flare();
        boss.ShadowDead = Effect("ShadowExplosion", 0.3f);
        boss.BossItem = BossItemPrefab("ShadowItem", "HolySpell");
        boss.DestroyTime = 2;
        // 14 tentacle spots, one unit apart from x + 3 to x + 16, that is 863 to 876 at y 0.3.
        boss.GameTentaclesPosition = Enumerable.Range(0, 14).Select(i => new Vector3(x + 3 + i, 0.3f, 0)).ToArray();
        // Unlike the crawler's walls, these slide outward: from x + 1 to x, and from x + 19 to x +
        // 20.
        BossWall("ShadowWall1", room, x + 1, 1.5f, x);
        BossWall("ShadowWall2", room, x + 19, 1.5f, x + 20);
    }

    static void HarpyArena(GameObject room, float x, float y)
    {
        // The harpy is a prefab (null parent) whose sprite animator is turned off. Its hover spots
        // are 2.5 above the floor at x + 5 and x + 15, and its attack spots 0.5 above the floor at
        // x + 3 and x + 17.
        var harpy = Enemy("Harpy", null, 0, 0, "BossEnemy");
        harpy.GetComponentInChildren<Animator>().enabled = false;
        var boss = harpy.AddComponent<HarpiaBoss>();
        boss.LeftPosition = new Vector3(x + 5, y + 2.5f, 0);
        boss.RightPosition = new Vector3(x + 15, y + 2.5f, 0);
        boss.LeftAttack = new Vector3(x + 3, y + 0.5f, 0);
        boss.RightAttack = new Vector3(x + 17, y + 0.5f, 0);
        boss.PenaShot = Shot("Feather");
        boss.Shot = Obj("ShotPoint", harpy, 0, -0.2f);
        boss.Audios = Sounds("HarpySound", 5);
        boss.MagicFlare = Flare();
        boss.AnimationPoof = Effect("Poof", 0.3f);
        boss.PenaPoof = Burst("FeatherBurst");
        boss.BossItem = BossItemPrefab("HarpyItem", "ShieldSpell");

        var trigger = Obj("HarpyEvent", room, x + 10, y + 0.5f);
        Box(trigger, 0.5f, 1, true);
        trigger.AddComponent<AudioSource>();
        var harpyEvent = trigger.AddComponent<BossHarpiaEvento>();
        harpyEvent.Estatua = Art("HarpyStatue", room, x + 10, y + 1.5f);
        harpyEvent.Eyes = Art("StatueEyes", room, x + 10, y + 1.8f);
        harpyEvent.ExploStone = Burst("StatueBurst");
        harpyEvent.EstatuaBroken = Blank("StatueBroken");
        harpyEvent.HarpiaSprites = Blanks("HarpyBlink", 2);
        harpyEvent.Harpia = harpy;
        harpyEvent.Pilar1 = Art("Pillar1", room, x + 2, y + 1.5f);
        harpyEvent.Pilar2 = Art("Pillar2", room, x + 18, y + 1.5f);
        harpyEvent.BrokenSound = Sound("StatueBreak");
        harpyEvent.EyesSound = Sound("StatueEyes");
        harpyEvent.HarpiaSound = Sound("HarpyCry");
        // Game builds the Main Camera before this arena, so Find already has it to return.
        harpyEvent.CameraMain = GameObject.Find("Main Camera");
    }

    static void DragonArena(GameObject room, float x)
    {
        var body = Enemy("Dragon", room, x + 10, 0.2f, "BossEnemy");
        // Unlike the other enemies, the dragon's box is solid. Its self-destruct timer of 2 s
        // starts disabled.
        body.GetComponent<BoxCollider2D>().isTrigger = false;
        body.AddComponent<DestroyHimself>().timeToDestroy = 2;
        body.GetComponent<DestroyHimself>().enabled = false;
        var dragon = body.AddComponent<BossDragon>();
        dragon.MonsterLife = 60;
        dragon.MoveLeftMax = x + 4;
        dragon.MoveRightMax = x + 16;
        // The chained assignment gives all three fireball values 0.5.
        dragon.fireball1 = dragon.fireball2 = dragon.fireball3 = 0.5f;
        dragon.AudiosBoss = Sounds("DragonSound", 6);
        dragon.DeadEffect = Art("DeadEffect", body, x + 10, 0.2f, false);
        // The fire is a prefab with BossDragonFire disabled.
        var fire = Enemy("DragonFire", null, 0, 0, "BossEnemy");
        var flame = fire.AddComponent<BossDragonFire>();
        flame.enabled = false;
        flame.AxisY = 0.2f;
        flame.FireScale = new Vector2(0.3f, 0.8f);
        flame.Explosion = Sound("FireExplosion");
        dragon.FireBall = fire;
    }

    static void TrollIn(GameObject room, float x)
    {
        var talk = Obj("TrollEvent", room, x, 0.5f);
        Box(talk, 1, 1, true);
        var troll = talk.AddComponent<TrollEvent>();
        troll.Troll = Art("Troll", talk, x + 1, 0.5f);
        troll.Troll.AddComponent<Animator>();
        // TrollTalk and AnyaTalk keep the SpriteRenderers that Art added; there are 15 lines of
        // conversation in each language.
        troll.TrollTalk = Art("TrollTalk", talk, x + 1, 1.5f).GetComponent<SpriteRenderer>();
        troll.AnyaTalk = Art("AnyaTalk", talk, x - 0.5f, 1.5f).GetComponent<SpriteRenderer>();
        troll.Conversation = Blanks("TrollTalk", 15);
        troll.ConversationKorean = Blanks("TrollTalkKorean", 15);
    }

    static void FinalArena(GameObject room, float x)
    {
        var castle = Obj("CastleHighFinalBoss", room, x + 10, 0);
        // This ground's top, -0.1 + 0.1, is 0 and it spans 950 to 970, the same as the room floor.
        Ground("ground", castle, x + 10, -0.1f, 20, 0.2f);
        var body = Obj("FinalBoss", room, x + 12, 0.6f);
        body.tag = "Boss";
        Box(body, 0.6f, 0.6f, true);
        body.AddComponent<AudioSource>();
        var boss = body.AddComponent<FinalBossBehavior>();
        boss.mesh = Art("mesh", body, x + 12, 0.6f);
        boss.mesh.AddComponent<Animator>();
        boss.BossDialog = Art("BossDialog", room, x + 12, 2, false);
        boss.BossConversation = Blanks("FinalDialog", 2);
        boss.BossConversationKorean = Blanks("FinalDialogKorean", 2);
        // The three enemy prefabs are a bat, a Ghoul and a SwordEnemy, each paired by index with
        // the three positions below.
        boss.Enemies = new[] { FlyingMonster(null, 0, 0), GroundMonster<MonsterScriptGround>("Ghoul", null, 0).gameObject,
            GroundMonster<SwordEnemyBehavior>("SwordEnemy", null, 0).gameObject };
        boss.MonsterSounds = Sounds("FinalSound", 3);
        boss.monsterCreatPosition = new[] { new Vector3(x + 4, 0.5f, 0), new Vector3(x + 18, 0.5f, 0), new Vector3(x + 10, 0.3f, 0) };
        boss.Explo = Effect("BossExplosion", 0.3f);
        // Four shot points at x + 5, x + 9, x + 13 and x + 17, all at height 3.
        boss.ShotPosition = Enumerable.Range(0, 4).Select(i => Obj("ShotPosition" + i, room, x + 5 + 4 * i, 3)).ToArray();
        boss.Shot = Shot("BossShot");
    }

    static void Balls(GameObject room, float x)
    {
        var ball = Art("BounceBall", room, x, 2).AddComponent<BouceBall>();
        ball.MoveSpeed = 1;
        ball.RayDistance = 0.5f;
        // The ceiling's underside is at 4.0, and the side walls stand at x - 3 and x + 13; all
        // three are tagged Ground.
        Ground("Ceiling", room, x + 5, 4.25f, 20, 0.5f);
        Ground("WallLeft", room, x - 3, 2, 0.5f, 4);
        Ground("WallRight", room, x + 13, 2, 0.5f, 4);
    }

    static void Eagles(GameObject room, float x)
    {
        var eagle = Obj("EagleStatue", room, x, 1);
        eagle.AddComponent<AudioSource>();
        Art("Sprite", eagle, x, 1).AddComponent<Animator>();
        var statue = eagle.AddComponent<EagleStatue>();
        statue.exploSound = Sound("EagleShot");
        // The statue fires to the left, toward a wall 5 units away.
        statue.DirectLeft = true;
        var fire = Engine.Prefab("EagleFireball");
        fire.tag = "Enemy";
        fire.AddComponent<SpriteRenderer>();
        Box(fire, 0.2f, 0.2f, true);
        fire.AddComponent<Rigidbody2D>().gravityScale = 0;
        var flight = fire.AddComponent<EagleFire>();
        flight.explo = Engine.Prefab("Explosion");
        // Each explosion removes itself after 0.5 s.
        flight.explo.AddComponent<DestroyHimself>().timeToDestroy = 0.5f;
        statue.Explo = fire;
        Box(Obj("Wall", room, x - 5, 1), 0.2f, 3);
    }

    /// <summary>A flying monster in a room, or as a prefab when the room is null.</summary>
    static GameObject FlyingMonster(GameObject parent, float x, float y)
    {
        // With a null parent this gives a bat prefab, which the crawler, the shadow boss and the
        // final boss use.
        var bat = Enemy("Bat", parent, x, y);
        var monster = bat.AddComponent<MonsterScript>();
        monster.MonsterSounds = Sounds("BatSound", 2);
        monster.MagicFlare = Flare();
        return bat;
    }

    static GameObject MoveButton(string name, GameObject parent, float x, bool left)
    {
        // Unlike Button, a MoveButton has no PressGesture or ButtonControll, and exactly one of
        // MoveLeft and MoveRight is set.
        var g = Art(name, parent, x, -3.5f);
        g.layer = 5;
        g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1);
        var move = g.AddComponent<ButtonMove>();
        move.MoveLeft = left;
        move.MoveRight = !left;
        return g;
    }

    /// <summary>The player, as the prefab that GameGUI spawns.</summary>
    static GameObject PlayerPrefab()
    {
        var player = Engine.Prefab("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        // The body box is 0.3 × 0.6 and solid, with its own new PhysicsMaterial2D.
        Box(player, 0.3f, 0.6f).sharedMaterial = new PhysicsMaterial2D();
        player.AddComponent<AudioSource>();
        var kid = Art("KidForm", player);
        kid.tag = "Weapon";
        kid.AddComponent<Animator>();
        // The weapon box on KidForm is tagged Weapon, 0.6 × 0.5, moved 0.15 forward and disabled
        // at start.
        var weapon = Box(kid, 0.6f, 0.5f, true);
        weapon.center = new Vector2(0.15f, 0);
        weapon.enabled = false;
        var shield = Art("ShieldSpell", player, 0, 0, false);
        var colours = shield.AddComponent<ShieldSpell>();
        // Colors is an array of six default Color32 values.
        colours.Colors = new Color32[6];
        colours.Actived = true;
        var jumpEffect = Engine.Prefab("SJumpEffect");
        jumpEffect.AddComponent<SpriteRenderer>();
        jumpEffect.AddComponent<DestroyHimself>().timeToDestroy = 0.5f;

        var hero = player.AddComponent<CharacterController>();
        hero.PlayersAudios = Sounds("PlayerSound", 14);
        hero.KidForm = kid;
        hero.SJumpEffect = jumpEffect;
        // The feet sit 0.1 to either side of the centre and 0.35 below it, which is 0.05 below the
        // body box's bottom edge at -0.3.
        hero.FootCollider1 = Obj("Foot1", player, -0.1f, -0.35f).transform;
        hero.FootCollider2 = Obj("Foot2", player, 0.1f, -0.35f).transform;
        hero.ShieldSpell = shield;
        hero.HealSpell = Art("HealSpell", player, 0, 0, false);
        hero.HolySpell = Art("HolySpell", player, 0, 0, false);
        return player;
    }

    /// <summary>A pickup prefab: its clone is named "name(Clone)", as GetItem reads it.</summary>
    static GameObject ItemPrefab(string name, string tag = "Item", bool trigger = true)
    {
        // The tag defaults to Item and the box to a trigger.
        var item = Engine.Prefab(name);
        item.tag = tag;
        item.AddComponent<SpriteRenderer>().sprite = Blank(name);
        Box(item, 0.3f, 0.3f, trigger);
        return item;
    }

    static GameObject OpeningEventPrefab()
    {
        var opening = Engine.Prefab("InicialEvent");
        // A 0.5 × 2 trigger with three boss lines per language and a single Korean player line.
        Box(opening, 0.5f, 2, true);
        opening.AddComponent<AudioSource>();
        var dialog = opening.AddComponent<StartDialogBehavior>();
        dialog.LaughEvil = Sound("LaughEvil");
        dialog.BossDialog = Blanks("BossDialog", 3);
        dialog.BossDialogKorean = Blanks("BossDialogKorean", 3);
        dialog.PlayerDialogKorean = Blank("PlayerDialogKorean");
        dialog.DialogBoss = Art("DialogBoss", opening, 0.5f, 1, false);
        dialog.PlayerDialog = Art("PlayerDialog", opening, -0.5f, 1, false);
        dialog.AnimMonster = Art("Boss", opening, 1, 0).AddComponent<Animator>();
        return opening;
    }

    static void SavePointIn(GameObject room, float x, float y, Vector4 cameraLimits)
    {
        var point = Obj("SavePoint", room, x, y);
        Box(point, 0.5f, 1, true);
        point.AddComponent<AudioSource>();
        // The save text starts hidden 1 above the point. Its yes and no buttons are built inactive
        // and send their messages to the save point itself.
        var text = Art("SaveText", point, x, y + 1, false);
        var save = point.AddComponent<SaveBehavior>();
        save.Savings = Blanks("Saving", 2);
        save.KoreanSavings = Blanks("SavingKorean", 2);
        save.KoreanYesNo = Blanks("YesNoKorean", 2);
        save.yes = Button("SaveYes", text, x - 0.5f, y + 0.5f, "ButtonYes", point, false, false);
        save.no = Button("SaveNo", text, x + 0.5f, y + 0.5f, "ButtonNo", point, false, false);
        save.Particulas = Art("Particles", point, x, y, false);
        save.SaveButton = Sound("Save");
        save.SoundButtons = Sound("SaveButtons");
        save.RoomPositionCamera = cameraLimits;
        // Room music lasts 30 s and is named after the room, for example StartGameMusic.
        save.roomMusic = Sound(room.name + "Music", 30);
    }

    static GameObject PortalIn(GameObject room, float x, float y)
    {
        var portal = Obj("Portal", room, x, y);
        Box(portal, 0.5f, 1, true);
        portal.AddComponent<AudioSource>();
        var teleport = portal.AddComponent<TeleportBehavior>();
        teleport.mesh = Art("PortalMesh", portal, x, y);
        teleport.TextSprite = Art("PortalText", portal, x, y + 1, false);
        teleport.mensagensSprite = Blanks("PortalMessage", 3);
        teleport.KoreanMensagemSprite = Blanks("PortalMessageKorean", 3);
        teleport.KoreanYesNo = Blanks("YesNoKorean", 2);
        teleport.SoundButtons = Sound("PortalButtons");
        teleport.SoundTeleport = Sound("Teleport");
        teleport.SoundActive = Sound("PortalActive");
        // Both buttons start inactive and target the portal itself.
        teleport.yesButton = Button("PortalYes", portal, x - 0.5f, y + 0.5f, "EnterPortal", portal, false, false);
        teleport.noButton = Button("PortalNo", portal, x + 0.5f, y + 0.5f, "CancelPortal", portal, false, false);
        teleport.TeleportObj = Engine.Prefab("TeleportArrive");
        teleport.TeleportObjR = Engine.Prefab("TeleportLeave");
        // The camera limits are 3 to either side of the portal; up and down are both y + 0.2.
        teleport.CameraMaxLeft = x - 3;
        teleport.CameraMaxRight = x + 3;
        teleport.CameraMaxUp = y + 0.2f;
        teleport.CameraMaxDown = y + 0.2f;
        teleport.CameraColor = Color.blue;
        return portal;
    }

    static GameObject IllusionWallIn(GameObject room, float x, float y)
    {
        var wall = Obj("IllusionWall", room, x, y);
        Box(wall, 0.5f, 2);
        wall.AddComponent<AudioSource>();
        wall.AddComponent<Animator>();
        // Three wall parts are stacked 0.5 apart, at y - 0.5, y and y + 0.5.
        for (int i = 0; i < 3; i++) Art("WallPart" + i, wall, x, y - 0.5f + 0.5f * i);
        wall.AddComponent<IllusionWall>().AudioEffect = Sound("WallBreak");
        return wall;
    }

    static void ShopAt(float x, float y)
    {
        var shop = Obj("Shopping", null, x, y);
        Box(shop, 0.5f, 1, true);
        shop.AddComponent<AudioSource>();
        var sara = shop.AddComponent<Shopping>();
        sara.Mensagens = Blanks("ShopMessage", 4);
        sara.MensagensKorean = Blanks("ShopMessageKorean", 4);
        sara.MensagensObj = Art("ShopText", shop, x, y + 1, false);
        sara.MensagensPlayer = Art("PlayerAnswer", null, x, y, false);
        // Yes and No start inactive. The item buttons are active but hidden under the inactive
        // ShopMenu, each with a Price label 0.3 below it.
        sara.ButtonYes = Button("ShopYes", shop, x - 0.5f, y + 0.5f, "Yes", shop, false, false);
        sara.ButtonNo = Button("ShopNo", shop, x + 0.5f, y + 0.5f, "No", shop, false, false);
        sara.SoundEffect = Sound("ShopButton");
        sara.SoundItens = Sound("ShopItem");
        sara.MenuItens = Art("ShopMenu", shop, x, y + 1.5f, false);
        sara.Heartbutton = Button("HeartButton", sara.MenuItens, x - 1, y + 1.5f, "Heart", shop);
        sara.WeaponButton = Button("SwordButton", sara.MenuItens, x, y + 1.5f, "Sword", shop);
        sara.HasteButton = Button("HasteButton", sara.MenuItens, x + 1, y + 1.5f, "Haste", shop);
        foreach (var item in new[] { sara.Heartbutton, sara.WeaponButton, sara.HasteButton })
            Art("Price", item, item.transform.position.x, item.transform.position.y - 0.3f);
        Button("CloseShopButton", sara.MenuItens, x + 2, y + 1.5f, "Close", shop);
        // PlayerAnswer and NoMoney are top-level objects, not children of the shop.
        sara.noMoney = Art("NoMoney", null, x, y, false);
        sara.yesNo = Blanks("ShopYesNoKorean", 2);
        sara.HelloSara = Blank("HelloSaraKorean");
    }
}

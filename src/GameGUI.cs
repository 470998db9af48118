/*
 * Drives the in-game HUD and the respawn cycle. Each frame, Update caps the coin count at 999 and
 * draws it as up to three digit sprites. While an object tagged Player exists, Update also copies
 * that object's heart, mana and key-item values into the heart objects, the mana bar and the key
 * icons. When the player object is gone and FoundPlayer is false, Update starts DelayRespawn once.
 * DelayRespawn rebuilds the world from PlayerPrefs: it removes enemies, turns on the saved room,
 * creates a new player, copies the saved stats and flags into it and into other scene components,
 * and places uncollected pickups again. The remaining methods open and close the pause, status and
 * item-description panels, which share GameMenusOpen, StatusChar and Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Many array fields are read at fixed indices in the methods below, so the sizes and orders set in
/// the Inspector must match those indices.
/// </summary>
public class GameGUI : MonoBehaviour {

    private float timeToRespaw;
    public GameObject InicialEventBoss;
    public GameObject Player;
    public TextMesh Contador;
    /// <summary>
    /// Stored as a float but shown as a whole number. Update caps it at 999 because the counter has
    /// only three digit objects.
    /// </summary>
    public float TotalCoin;
	public Sprite FullHeart;
	public Sprite EmptyHeart;
	public Sprite GoldHeart;
    /// <summary>
    /// While a player exists, Update touches indices 0 to 9 every frame, so this array needs at
    /// least ten entries. Entry i is the (i+1)th heart container.
    /// </summary>
    public GameObject[] Hearts;
	public GameObject ManaBar;
	public GameObject CurrentManaSize;
	public float GuiSize = 10f;
	public float ButtonSize = 30f;
    /// <summary>
    /// Works as a one-shot latch for respawn: Update starts DelayRespawn only while this is false,
    /// and sets it to true in the same step. Nothing in this class sets it back to false.
    /// </summary>
    public bool FoundPlayer = true;
    public bool ButtonMenuMask;
    public Vector3 CameraRespawn;
    public GameObject FaseRespawn;
    /// <summary>
    /// Matched by GameObject name against the PlayerPrefs string LocalMap during respawn. Every
    /// room whose name equals that string is switched on.
    /// </summary>
    public GameObject[] RespawnRoom;
    public GameObject[] Inventory;
    public int InventorySlot;
    public Sprite EmptyButtonSprite;

    public GameObject[] TeleportRoom;
    /// <summary>
    /// Seconds DelayRespawn waits after the player disappears before it tears down and rebuilds the
    /// scene. The wait runs in scaled time.
    /// </summary>
    public float TimeRespawnDead = 1f;
    public GameObject RingStr;
    public GameObject BootsJump;
    public GameObject PieceHeart;
    public GameObject KeyStone;
    public GameObject StaffOfMana;
    public GameObject HealSpell;
    public GameObject HasteSpell;
    public GameObject ShieldSpell;
    public GameObject HolySpell;
    public GameObject HelmetTrue;
    public GameObject ArmorPower;
    public GameObject ManaADD;
    public GameObject WeaponUP;
    public GameObject AmuletOfMage;
    public string LastButtonName;
   
    public int WeaponLevel = 1;
   
    /// <summary>
    /// Spawn points for the heart pieces. Entry i belongs with Heartscollect[i], where 0 means the
    /// piece is not yet collected and is placed again on respawn.
    /// </summary>
    public Vector2[] HeartPosition;
    public int[] Heartscollect;
    /// <summary>
    /// Parallel to ManaADDCollect, with four entries used. The same rule applies: 0 means
    /// uncollected.
    /// </summary>
    public Vector2[] ManaADDPosotion;
    public int[] ManaADDCollect;
    /// <summary>
    /// Parallel to WeaponUPCollect, with three entries used. The same rule applies: 0 means
    /// uncollected.
    /// </summary>
    public Vector2[] WeaponUPPosition;
    public int[] WeaponUPCollect;

    /// <summary>
    /// Each wall's state is loaded by its array index under keys IllusionWalls0, IllusionWalls1 and
    /// so on. Reordering the array in the Inspector makes stored states apply to different walls.
    /// </summary>
    public GameObject[] IllusionWalls;

    /// <summary>
    /// DelayRespawn reads entries 0 to 3 from the keys Teleport1 to Teleport4, so at least four
    /// portals are needed.
    /// </summary>
    public GameObject[] Portals;

    public bool SaraConversation;

    /// <summary>
    /// All of these are switched off during respawn before the saved room is switched back on.
    /// </summary>
    public GameObject[] Fases;
    /// <summary>
    /// Indexed by a single digit 0 to 9 for the coin counter, and directly by WeaponLevel. It needs
    /// at least ten entries and must cover the highest WeaponLevel.
    /// </summary>
    public Sprite[] SpritesNumbers;

    public GameObject WeaponLevelGame;
    public GameObject KeyStoneGUI;
    public GameObject BloodStoneGUI;
    public GameObject StatusChar;
    public GameObject GameMenusOpen;
    public AudioClip ButtonSoundEffect;
    public AudioClip SoundInicial;
    public GameObject Unidade;
    public GameObject Dezena;
    public GameObject Centena;
    
    public SystemLanguage Language;
    /// <summary>
    /// Read at indices 0 to 9 in CallItensDesc's branch order. Start may swap this for
    /// ItensDescKorean, so both arrays need the same order.
    /// </summary>
    public Sprite[] ItensDesc;
    public Sprite[] ItensDescKorean;
    public GameObject ItensDescObj;
    public GameObject[] Slotsmenu;
    public GameObject[] OrbsActived;


	// Use this for initialization
	void Start () {
       
        // The language is read once. The swap replaces the array reference, so every later index
        // into ItensDesc picks the Korean sprite at the same position.
        Language = Application.systemLanguage;
        if (Language == SystemLanguage.Korean)
        {
            ItensDesc = ItensDescKorean;
        }

        // Clears the seven heart-piece flags, so the array needs at least seven entries.
        // DelayRespawn later overwrites them from PlayerPrefs.
        for(int i=0; i<7; i++)
        {
            Heartscollect[i] = 0;
        }
	
	}
	
	// Update is called once per frame
	void Update () {


        // Runs before the player check, so the weapon level digit is refreshed even while no
        // player exists.
        WeaponLevelGame.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[WeaponLevel];
        // The cap is applied before the digit count is taken, so for whole values the text below
        // never exceeds three characters.
        if(TotalCoin > 999)
        {
            TotalCoin = 999;
        }

            // The character count of TotalCoin's text picks which digit objects show: one
            // character shows only Unidade, two add Dezena, three add Centena. Each character is
            // parsed back to an int to index SpritesNumbers.
            if (TotalCoin.ToString().Length == 1)
            {
              
                Unidade.SetActive(true);
                Unidade.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[(int)TotalCoin];
                Dezena.SetActive(false);
                Centena.SetActive(false);
            }
            else if (TotalCoin.ToString().Length == 2)
            {
                Dezena.SetActive(true);
                Unidade.SetActive(true);
                // For 47 the string is "47": Substring(1,1) gives "7" for the units and
                // Substring(0,1) gives "4" for the tens.
                Unidade.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[int.Parse(TotalCoin.ToString().Substring(1, 1))];
                Dezena.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[int.Parse(TotalCoin.ToString().Substring(0, 1))];
                Centena.SetActive(false);
            }
            else if (TotalCoin.ToString().Length == 3)
            {
                Dezena.SetActive(true);
                Unidade.SetActive(true);
                Centena.SetActive(true);
                // For 305 the string is "305": index 2 gives 5 for Unidade, index 1 gives 0 for
                // Dezena and index 0 gives 3 for Centena.
                Unidade.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[int.Parse(TotalCoin.ToString().Substring(2, 1))];
                Dezena.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[int.Parse(TotalCoin.ToString().Substring(1, 1))];
                Centena.GetComponent<SpriteRenderer>().sprite = SpritesNumbers[int.Parse(TotalCoin.ToString().Substring(0, 1))];


            }


        

        if (!GameObject.FindGameObjectWithTag("Player"))
        {
            timeToRespaw += Time.deltaTime;
        }
        else
        {
            timeToRespaw = 0;
        }

        
        // Both conditions must hold in the same frame. FoundPlayer is set before StartCoroutine so
        // that later frames, in which the player is still missing during the respawn wait, do not
        // start a second DelayRespawn.
        if (!GameObject.FindGameObjectWithTag("Player") && FoundPlayer == false)
        {
             FoundPlayer = true;

			StartCoroutine("DelayRespawn");
        }
		// The text counter shows the same capped value as the digit sprites, prefixed with X.
		Contador.text = "X"+TotalCoin.ToString();


        // Everything below reads from the player's CharacterController. While no player object
        // exists, the hearts, mana bar and key icons keep their last state.
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KeyStone)
            {
                KeyStoneGUI.SetActive(true);
            }
            else
            {
                KeyStoneGUI.SetActive(false);
            }

            if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().BloodStone)
            {
                BloodStoneGUI.SetActive(true);
            }
            else
            {
                BloodStoneGUI.SetActive(false);
            }

            // PlayerLife is the number of heart containers, CurrentLife the filled amount, and
            // CurrentFortifiedLife the number of gold hearts drawn over the first ones.
            float tempHeart = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerLife;
            float tempCurrentHeart = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentLife;
            float tempMana = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerMana;
            float tempCurrentMana = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentMana;
            float tempCurrentHeartGold = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentFortifiedLife;

            if (ManaBar.activeSelf)
            {
                // Bar width scales with maximum mana, so 100 mana gives scale 1. The fill is
                // current divided by max, since the multiply and divide by 100 cancel: PlayerMana
                // 50 and CurrentMana 25 give a bar of 0.5 and a fill of 0.5.
                ManaBar.transform.localScale = new Vector3(tempMana / 100, 1, 1);

                CurrentManaSize.transform.localScale = new Vector3(((tempCurrentMana / tempMana) * 100) / 100, 1, 1);

            }

            // With PlayerLife 5 and CurrentLife 3.5, hearts 0 to 2 are full because 3.5 is at
            // least 1, 2 and 3. Heart 3 would need 4, so it and heart 4 are empty.
            for (int i = 0; i < tempHeart; i++)
            {
                Hearts[i].gameObject.SetActive(true);
                if (tempCurrentHeart >= i + 1)
                {
                    Hearts[i].GetComponent<SpriteRenderer>().sprite = FullHeart;
                }
                else
                {
                    Hearts[i].GetComponent<SpriteRenderer>().sprite = EmptyHeart;
                }
            }

            // Hides every heart past the maximum up to index 9, so hearts do not stay visible
            // after the maximum drops. With PlayerLife 5, Hearts[5] to Hearts[9] are turned off.
            for (int i = (int)tempHeart; i < 10; i++)
            {
                Hearts[i].gameObject.SetActive(false);
            }

            // Runs last so gold replaces the full or empty sprite: CurrentFortifiedLife 2 turns
            // Hearts[0] and Hearts[1] gold whatever their fill. It does not change whether a heart
            // is active.
            for (int i = 0; i < tempCurrentHeartGold; i++)
            {
                Hearts[i].GetComponent<SpriteRenderer>().sprite = GoldHeart;
            }
        }
    }

    /// <summary>
    /// MenuMask and HideMenuMask only set and clear the public ButtonMenuMask flag.
    /// </summary>
    void MenuMask()
    {

        ButtonMenuMask = true;

    }
    void HideMenuMask()
    {
        ButtonMenuMask = false;
    }
    
    /// <summary>
    /// Only hides the GameOver object held by the main camera's CameraBehavior; it does not start a
    /// respawn.
    /// </summary>
    void RespawnGameOver()
    {
        Camera.main.GetComponent<CameraBehavior>().GameOver.SetActive(false);
    }
   
    /// <summary>
    /// Rebuilds the scene from PlayerPrefs in three stages separated by short waits: tear-down,
    /// then world and player restore, then camera and pickups. Later steps read values set by
    /// earlier ones, so the order of steps matters.
    /// </summary>
    IEnumerator DelayRespawn()
    {
        yield return new WaitForSeconds(TimeRespawnDead);

        var CameraMain = GameObject.FindGameObjectWithTag("MainCamera");
        // The camera stays disabled for the whole rebuild and is enabled again only near the end.
        CameraMain.transform.GetComponent<Camera>().enabled = false;
        // FindObjectsOfType returns only active objects, so enemies in rooms that are switched off
        // at this moment are not destroyed here.
        GameObject[] ObjEnemys = FindObjectsOfType<GameObject>();

        foreach (var go in ObjEnemys)
        {
            if (go.tag == "Enemy" || go.tag == "BossEnemy")
            {
                Destroy(go);
            }
        }


        GameObject[] BossWallMove = GameObject.FindGameObjectsWithTag("BossWall");
        foreach (var go in BossWallMove)
        {
            // Only boss walls that are active get WallBoss.Active set to true.
            if (go.activeSelf)
            {
                go.GetComponent<WallBoss>().Active = true;
            }

        }

        

        // Unity carries out Destroy at the end of the frame, so this wait lets the removals finish
        // before rooms are switched.
        yield return new WaitForSeconds(0.2f);

       

        // Every stage is switched off first, so afterwards only rooms named like the saved
        // LocalMap are active. If no name matches, no room is switched on, and the camera keeps
        // its previous limits and music.
        foreach (GameObject fase in Fases)
        {
            fase.SetActive(false);
        }
        string nome = PlayerPrefs.GetString("LocalMap");

        foreach (GameObject room in RespawnRoom)
        {
            if (room.gameObject.name == nome)
            {
                room.SetActive(true);

                room.GetComponentInChildren<SaveBehavior>().Cancel = true;

                // RoomPositionCamera packs the four camera limits into one Vector4: x is left, y
                // right, z up and w down.
                CameraMain.GetComponent<CameraBehavior>().CameraMaxLeft = room.GetComponentInChildren<SaveBehavior>().RoomPositionCamera.x;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxRight = room.GetComponentInChildren<SaveBehavior>().RoomPositionCamera.y;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxUp = room.GetComponentInChildren<SaveBehavior>().RoomPositionCamera.z;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxDown = room.GetComponentInChildren<SaveBehavior>().RoomPositionCamera.w;
                CameraMain.GetComponent<Camera>().backgroundColor = Color.black;

                CameraMain.GetComponent<AudioSource>().clip = room.GetComponentInChildren<SaveBehavior>().roomMusic;
                CameraMain.GetComponent<AudioSource>().audio.Play();

               



            }
        }

        // GetInt returns 0 for a key that was never written, so a save without InicialEvent also
        // spawns InicialEventBoss.
        if (PlayerPrefs.GetInt("InicialEvent") == 0)
        {
            Instantiate(InicialEventBoss, new Vector3(-9.764729f, 2.172357f, 0), Quaternion.identity);
        }

        // This is an exact float comparison, so it matches only when the stored LocalX is this
        // same float value. It runs after the room loop, so its limits and SoundInicial replace
        // those taken from the room.
        if (PlayerPrefs.GetFloat("LocalX") == -12.36796f)
        {
           
                CameraMain.GetComponent<CameraBehavior>().CameraMaxLeft = -12.1323f;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxRight = -9.31f;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxUp = 1.680435f;
                CameraMain.GetComponent<CameraBehavior>().CameraMaxDown = 1.680435f;

                CameraMain.GetComponent<AudioSource>().clip = SoundInicial;
                CameraMain.GetComponent<AudioSource>().audio.Play();

        }


        Instantiate(Player, new Vector3(PlayerPrefs.GetFloat("LocalX"), PlayerPrefs.GetFloat("LocalY"), 0), Quaternion.identity);
        

		// Unity calls Start before an object's first frame, so values written after this wait are
		// not replaced by anything the new player's Start sets.
		yield return new WaitForSeconds(0.2f);

		// Current life, mana and gold life are set to the saved maximums, so the player returns
		// fully restored. Each flag below reads with default 0 and becomes true only above 0, so a
		// missing key counts as not yet obtained.
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerLife = PlayerPrefs.GetFloat("Hearts");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerMana = PlayerPrefs.GetFloat("Mana");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().FortifiedLife = PlayerPrefs.GetFloat("HeartsGold");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentLife = PlayerPrefs.GetFloat("Hearts");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentMana = PlayerPrefs.GetFloat("Mana");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentFortifiedLife = PlayerPrefs.GetFloat("HeartsGold");
		GameObject.Find("GameOption").GetComponent<GameGUI>().TotalCoin = PlayerPrefs.GetFloat("Coins");
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().DoubleJump = PlayerPrefs.GetInt("BootsJump", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().ArmorPower = PlayerPrefs.GetInt("ArmorPower", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AllSee = PlayerPrefs.GetInt("AllSee", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().WeaponBrokenRock = PlayerPrefs.GetInt("RingStr", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AmuletOfMage = PlayerPrefs.GetInt("AmuletOfMage", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KeyStone = PlayerPrefs.GetInt("KeyStone", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledShadowBoss = PlayerPrefs.GetInt("ShadowBoss", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledHarpiaBoss = PlayerPrefs.GetInt("HarpiaBoss", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledCrawlerBoss = PlayerPrefs.GetInt("CrawlerBoss", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().BloodStone = PlayerPrefs.GetInt("BloodStone", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().SeeInDarkness = PlayerPrefs.GetInt("SeeInDarkness", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHealSpell = PlayerPrefs.GetInt("HealSpell", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHasteSpell = PlayerPrefs.GetInt("HasteSpell", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowShieldSpell = PlayerPrefs.GetInt("ShieldSpell", 0)>0?true:false;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHolySpell = PlayerPrefs.GetInt("HolySpell", 0)>0?true:false;
        // The shop counters are read without a default argument, so a missing key gives 0.
        GameObject.Find("Shopping").GetComponent<Shopping>().WeaponAmount = PlayerPrefs.GetInt("ShopWeapon");
        GameObject.Find("Shopping").GetComponent<Shopping>().HasteAmount = PlayerPrefs.GetInt("ShopHaste");
        GameObject.Find("Shopping").GetComponent<Shopping>().HeartAmount = PlayerPrefs.GetInt("ShopHeart");
        GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[0].GetComponent<TeleportBehavior>().ActivedPortal = PlayerPrefs.GetInt("Teleport1", 0) > 0 ? true : false;
        GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[1].GetComponent<TeleportBehavior>().ActivedPortal =  PlayerPrefs.GetInt("Teleport2", 0) > 0 ? true : false;
        GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[2].GetComponent<TeleportBehavior>().ActivedPortal = PlayerPrefs.GetInt("Teleport3", 0) > 0 ? true : false;
        GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[3].GetComponent<TeleportBehavior>().ActivedPortal =  PlayerPrefs.GetInt("Teleport4", 0) > 0 ? true : false;
        GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponLevel = PlayerPrefs.GetInt("WeaponLevel");
        GameObject.Find("GameOption").GetComponent<GameGUI>().SaraConversation = PlayerPrefs.GetInt("SaraTalk", 0) > 0 ? true : false;
		// The bar must be restored here, before the StaffOfMana check below, because that check
		// takes the bar's active state as the sign that the staff was obtained.
		GetComponent<GameGUI>().ManaBar.SetActive(PlayerPrefs.GetInt("ManaBar",0)>0? true:false);
    

        // These collect arrays must be filled before the pickup loops at the end, which place
        // every piece whose flag is still 0.
        for (int i = 0; i < 7; i++)
        {
            Heartscollect[i] = PlayerPrefs.GetInt("HeartCollect" + i.ToString());
            
        }

        for (int i = 0; i < 4; i++)
        {
            ManaADDCollect[i] = PlayerPrefs.GetInt("ManaADDCollect" + i.ToString());
            
        }


        for (int i = 0; i < 3; i++)
        {
            WeaponUPCollect[i] = PlayerPrefs.GetInt("WeaponCollect" + i.ToString());
            
        }

        for (int i = 0; i < IllusionWalls.Length; i++)
        {
            IllusionWalls[i].GetComponent<IllusionWall>().Dead = PlayerPrefs.GetInt("IllusionWalls" + i.ToString(), 0) > 0 ? true : false;

        }

        for (int i = 0; i < OrbsActived.Length; i++)
        {
            OrbsActived[i].GetComponent<OrbActivation>().Actived = PlayerPrefs.GetInt("OrbsActived" + i.ToString(), 0) > 0 ? true : false;

        }

        


        // DesativeBanner later clears ActiveBanner but leaves TopBanner set.
        yield return new WaitForSeconds(0.2f);
        
        CameraMain.transform.GetComponent<Camera>().enabled = true;
        Camera.main.GetComponent<Menu>().ActiveBanner = true;
        Camera.main.GetComponent<Menu>().TopBanner = true;
        StartCoroutine("DesativeBanner");


        // Each item the player lacks is placed again at a fixed world position. The name check
        // prevents a second copy when one is still in the scene from an earlier respawn. It works
        // because Unity names a copy after its prefab followed by (Clone), so the prefab in
        // RingStr must be named RingRock for the check to match.
        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().WeaponBrokenRock)
        {
            if (!GameObject.Find("RingRock(Clone)"))
            {
                Instantiate(RingStr, new Vector3(-4.37662f, 19.36715f, 0), Quaternion.identity);
            }
        }

        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().DoubleJump)
        {
            if (!GameObject.Find("BootsJump(Clone)"))
            {
                Instantiate(BootsJump, new Vector3(19.49853f, -6.993073f, 0), Quaternion.identity);
            }
        }

        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KeyStone)
        {
            if (!GameObject.Find("KeyStone(Clone)"))
            {
                Instantiate(KeyStone, new Vector3(36.68932f, -15.26489f, 0), Quaternion.identity);
            }
        }

        // Unlike the other items, the staff depends on whether ManaBar is shown, not on a player
        // flag.
        if (!ManaBar.activeSelf)
        {
            if (!GameObject.Find("StaffOfMana(Clone)"))
            {
                Instantiate(StaffOfMana, new Vector3(72.1129f, -7.646682f, 0), Quaternion.identity);
            }
        }

        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHealSpell)
        {
            if (!GameObject.Find("HealSpell(Clone)"))
            {
                Instantiate(HealSpell, new Vector3(36.476074f, -9.721206f, 0), Quaternion.identity);
            }
        }


        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AllSee)
        {
            if (!GameObject.Find("HelmetOfTrue(Clone)"))
            {
                Instantiate(HelmetTrue, new Vector3(-61.99126f, 12.73648f, 0), Quaternion.identity);
            }
        }

        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().ArmorPower)
        {
            if (!GameObject.Find("ArmorOfPower(Clone)"))
            {
                Instantiate(ArmorPower, new Vector3(-66.18683f, 13.34436f, 0), Quaternion.identity);
            }
        }

        if(!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AmuletOfMage)
        {
            if (!GameObject.Find("AmuletOfMage(Clone)"))
            {
                Instantiate(AmuletOfMage, new Vector3(-26.14046f, -13.83697f, 0), Quaternion.identity);
            }
        }



        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowShieldSpell)
        {
            if (!GameObject.Find("ShieldSpell(Clone)"))
            {
                Instantiate(ShieldSpell, new Vector3(-53.16024f, -2.874802f, 0), Quaternion.identity);
            }
        }
        if (!GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHolySpell)
        {
            if (!GameObject.Find("HolySpell(Clone)"))
            {
                Instantiate(HolySpell, new Vector3(-71.02892f, -26.84693f, 0), Quaternion.identity);
            }
        }

        // Heart pieces are named 0 to 6, mana pieces 10 to 13 and weapon pieces 20 to 22, so a
        // name check in one loop never matches a piece from another. Mana piece i = 2 is named 12.
        for (int i = 0; i < 7; i++)
        {
            if(Heartscollect[i] == 0)
            { 

                if (!GameObject.Find(i.ToString()))
                {
                    GameObject objHeart = Instantiate(PieceHeart, new Vector3(HeartPosition[i].x, HeartPosition[i].y, 0), Quaternion.identity) as GameObject;
                    // Renaming replaces the default (Clone) name, so the Find above can detect
                    // this piece on the next respawn.
                    objHeart.gameObject.name = i.ToString();
                }
            }


        }

        for (int i = 0; i < 4; i++)
        {
            if (ManaADDCollect[i] == 0)
            {
                if (!GameObject.Find((i + 10).ToString()))
                {
                    GameObject objMana = Instantiate(ManaADD, new Vector3(ManaADDPosotion[i].x, ManaADDPosotion[i].y, 0), Quaternion.identity) as GameObject;
                    objMana.gameObject.name = (i + 10).ToString();
                }
            }

        }




        for (int i = 0; i < 3; i++)
        {
            if (WeaponUPCollect[i] == 0)
            {
                if (!GameObject.Find((i + 20).ToString()))
                {
                    GameObject objWeapon = Instantiate(WeaponUP, new Vector3(WeaponUPPosition[i].x, WeaponUPPosition[i].y, 0), Quaternion.identity) as GameObject;
                    objWeapon.gameObject.name = (i + 20).ToString();
                }
               
            }

        }

        




    }


   

    /// <summary>
    /// Returns early if either panel is already open, so a second press neither replays the click
    /// nor reopens the menu. A timeScale of 0 also stalls the WaitForSeconds calls in running
    /// coroutines, since those waits use scaled time.
    /// </summary>
    void PauseGame()
    {
        if (GameMenusOpen.activeSelf || StatusChar.activeSelf)
        {
            return;
        }

        Time.timeScale = 0;
        audio.PlayOneShot(ButtonSoundEffect);
        GameMenusOpen.SetActive(true);
    }


    /// <summary>
    /// Closes both panels whichever is open. This is the only method here that sets timeScale back
    /// to 1.
    /// </summary>
    void ResumeGame()
    {
        audio.PlayOneShot(ButtonSoundEffect);
        GameMenusOpen.SetActive(false);
        StatusChar.SetActive(false);
        Time.timeScale = 1;
    }

    void QuitGame()
    {
        audio.PlayOneShot(ButtonSoundEffect);
        Application.Quit();
    }

    /// <summary>
    /// Replaces the pause menu with the status panel without touching timeScale, so the game stays
    /// paused. A Player-tagged object must exist for the lookups below. Each slot shows only if its
    /// matching player flag is set, except slot 3, which follows ManaBar.
    /// </summary>
    void StatusOpen()
    {
        audio.PlayOneShot(ButtonSoundEffect);
        StatusChar.SetActive(true);
        GameMenusOpen.SetActive(false);

        if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().WeaponBrokenRock)
        {
            Slotsmenu[1].SetActive(true);
        }
        else
        {
            Slotsmenu[1].SetActive(false);
        }

        if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().DoubleJump)
        {
            Slotsmenu[0].SetActive(true);
        }
        else
        {
            Slotsmenu[0].SetActive(false);
        }

        if(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHolySpell)
        {
            Slotsmenu[2].SetActive(true);
        }
        else
        {
            Slotsmenu[2].SetActive(false);
        }

        if (GetComponent<GameGUI>().ManaBar.activeSelf)
        {
            Slotsmenu[3].SetActive(true);
        }
        else
        {
            Slotsmenu[3].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHealSpell)
        {
            Slotsmenu[4].SetActive(true);
        }
        else
        {
            Slotsmenu[4].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHasteSpell)
        {
            Slotsmenu[5].SetActive(true);
        }
        else
        {
            Slotsmenu[5].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().ArmorPower)
        {
            Slotsmenu[6].SetActive(true);
        }
        else
        {
            Slotsmenu[6].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AllSee)
        {
            Slotsmenu[7].SetActive(true);
        }
        else
        {
            Slotsmenu[7].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AmuletOfMage)
        {
            Slotsmenu[8].SetActive(true);
        }
        else
        {
            Slotsmenu[8].SetActive(false);
        }

        if (GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowShieldSpell)
        {
            Slotsmenu[9].SetActive(true);
        }
        else
        {
            Slotsmenu[9].SetActive(false);
        }

    }

    /// <summary>
    /// The touched slot's name becomes LastButtonName. It must equal one of these exact names,
    /// including case and spaces; any other name leaves the previous description sprite and still
    /// shows the panel.
    /// </summary>
    void CallItensDesc(string buttonName)
    {
        LastButtonName = buttonName;
        // Indices 0 to 9 follow this branch order, which differs from the Slotsmenu order in
        // StatusOpen: StaffofMana is 2 here but slot 3 there.
        if(LastButtonName == "Boots_Jump")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[0];
        }
        else if(LastButtonName == "ring_str")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[1];
        }
        else if (LastButtonName == "StaffofMana")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[2];
        }
        else if (LastButtonName == "Heal_Spell")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[3];
        }
        else if (LastButtonName == "Haste_Spell")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[4];
        }
        else if (LastButtonName == "ArmorPower")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[5];
        }
        else if (LastButtonName == "HelmetTrue")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[6];
        }
        else if (LastButtonName == "Amulet of mage")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[7];
        }
        else if (LastButtonName == "holy_Spell")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[8];
        }
        else if (LastButtonName == "Shield_spell")
        {
            ItensDescObj.GetComponent<SpriteRenderer>().sprite = ItensDesc[9];
        }

        ItensDescObj.SetActive(true);
    }

    /// <summary>
    /// Only hides the panel. LastButtonName and the sprite stay as they are until the next
    /// CallItensDesc.
    /// </summary>
    void CloseItensDesc()
    {
        ItensDescObj.SetActive(false);
    }

    /// <summary>
    /// DelayRespawn starts this by name. After 20 seconds of scaled time it clears only
    /// ActiveBanner. A respawn within those 20 seconds starts a second copy, and the first copy
    /// still clears the flag at its own deadline.
    /// </summary>
    IEnumerator DesativeBanner()
    {
        yield return new WaitForSeconds(20f);
        Camera.main.GetComponent<Menu>().ActiveBanner = false;

    }

 
}

/*
 * Runs a save point: when the player walks in, a yes/no dialog appears and player control is
 * suspended. Yes refills life, mana and fortified life, writes progress to PlayerPrefs, and shows
 * particles for 1.1 seconds before returning control. No only closes the dialog. Cancel keeps the
 * dialog from reopening until the player has moved at least one unit away, as checked in Update.
 * The first child object displays the dialog sprite: Savings[0] for the question, Savings[1] for
 * the confirmation.
 */
using UnityEngine;
using System.Collections;

public class SaveBehavior : MonoBehaviour {

	/// <summary>
	/// Index 0 holds the question sprite and index 1 the saved sprite; when the system language is
	/// Korean, this array is replaced by KoreanSavings.
	/// </summary>
	public Sprite[] Savings;
	public Sprite[] KoreanSavings;
	
	public Sprite[] KoreanYesNo;
	
	public GameObject yes;
	public GameObject no;
	public GameObject Particulas;
    
	/// <summary>
	/// Set after either answer and cleared in Update once the player is at least one unit away, so
	/// standing inside the trigger does not reopen the dialog.
	/// </summary>
	public bool Cancel;

	private GameObject Player;
	
	public AudioClip SaveButton;
	public AudioClip SoundButtons;

	public Vector4 RoomPositionCamera;
	public AudioClip roomMusic;
    
    public SystemLanguage Language;
		
	void Start () 
	{
		// The language is read once at start, so the Korean sprites are swapped in only here.
		Language=Application.systemLanguage;
		
		
		if(Language==SystemLanguage.Korean)
		{
			
			Savings=KoreanSavings;
			
			// KoreanYesNo needs at least two entries: 0 for the yes button, 1 for the no button.
			yes.GetComponent<SpriteRenderer>().sprite=KoreanYesNo[0];
			no.GetComponent<SpriteRenderer>().sprite=KoreanYesNo[1];
			
		}
	}

	void Update () 
	{
		// With no tagged player in the scene, the method exits before measuring distance.
		if(!GameObject.FindGameObjectWithTag("Player"))
			return;

		Player=GameObject.FindGameObjectWithTag("Player");

		// Player is cached here, and ButtonNo, DelaySave and OnTriggerEnter2D use that cached
		// reference.
		float distance=Vector3.Distance(transform.position,Player.transform.position);

		// Example: a player 0.4 units from the save point keeps Cancel set; at 1.0 units or more
		// it clears, so the next entry opens the dialog again.
		if(distance>=1.0f)
			Cancel=false;

	}

	void OnTriggerEnter2D(Collider2D coll) {
	
		if(coll.gameObject.tag=="Player" && !Cancel)
		{
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite=Savings[0];
			yes.SetActive(true);
			no.SetActive(true);

			audio.PlayOneShot(SoundButtons);
			Player.GetComponent<CharacterController>().CancelControl=true;
		}	
	}


	/// <summary>
	/// Confirms the save: refills stats, writes them out, then leaves the wrap-up to DelaySave so
	/// the confirmation sprite and particles stay visible before control returns.
	/// </summary>
	void ButtonYes()
	{
		audio.PlayOneShot(SoundButtons);
		
		gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite=Savings[1];

		yes.SetActive(false);
		no.SetActive(false);
		// Cancel stays set so the trigger cannot reopen the dialog while the player is still
		// standing here.
		Cancel=true;

		audio.PlayOneShot(SaveButton);
		
		// The current values are refilled from the maxima; Save then stores the maxima
		// (PlayerLife, FortifiedLife, PlayerMana), not the current values.
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentLife=GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerLife;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentMana=GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerMana;
		GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().CurrentFortifiedLife=GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().FortifiedLife;

		Save();

		Particulas.SetActive(true);
		// The coroutine, started by its string name, hides the dialog and particles and restores
		// control after 1.1 seconds.
		StartCoroutine("DelaySave");
	}
	void ButtonNo()
	{
		audio.PlayOneShot(SoundButtons);

		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		Cancel=true;
		// No stats are refilled and nothing is written on this path.
		Player.GetComponent<CharacterController>().CancelControl=false;
	}

	 IEnumerator DelaySave() { 

		yield return new WaitForSeconds(1.1f);
		Player.GetComponent<CharacterController>().CancelControl=false;
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		Particulas.SetActive(false);
	}

/// <summary>
/// Writes every persisted value under fixed PlayerPrefs keys. Values are read from the tagged
/// player's CharacterController, the GameGUI on the object named GameOption, and the Shopping
/// object. Booleans are stored as 1 or 0 with SetInt. The method is public and does not touch the
/// dialog state.
/// </summary>
public void Save()
	{
		PlayerPrefs.SetFloat("Hearts",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerLife);
		PlayerPrefs.SetFloat("HeartsGold",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().FortifiedLife);
		PlayerPrefs.SetFloat("Mana",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().PlayerMana);
		PlayerPrefs.SetFloat("Coins",GameObject.Find("GameOption").GetComponent<GameGUI>().TotalCoin);
		
		// Expects at least four entries in Portals, each carrying a TeleportBehavior.
		PlayerPrefs.SetInt("Teleport1",GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[0].GetComponent<TeleportBehavior>().ActivedPortal == true ?1:0);
		PlayerPrefs.SetInt("Teleport2",GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[1].GetComponent<TeleportBehavior>().ActivedPortal == true ?1:0);
		PlayerPrefs.SetInt("Teleport3",GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[2].GetComponent<TeleportBehavior>().ActivedPortal == true ?1:0);
		PlayerPrefs.SetInt("Teleport4",GameObject.Find("GameOption").GetComponent<GameGUI>().Portals[3].GetComponent<TeleportBehavior>().ActivedPortal == true ?1:0);

		PlayerPrefs.SetInt("ManaBar",GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true ?1:0);
		PlayerPrefs.SetInt("SaraTalk",GameObject.Find("GameOption").GetComponent<GameGUI>().SaraConversation == true ?1:0);


		PlayerPrefs.SetInt("WeaponLevel",GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponLevel);



		// Only x and y are stored; the map is recorded separately through the parent's name.
		PlayerPrefs.SetFloat("LocalX",GameObject.FindGameObjectWithTag("Player").transform.position.x);
		PlayerPrefs.SetFloat("LocalY",GameObject.FindGameObjectWithTag("Player").transform.position.y);
		
		// Requires the save point to have a parent, whose object name identifies the map.
		PlayerPrefs.SetString("LocalMap",gameObject.transform.parent.gameObject.name);

		//ITEMS REFRESH
		PlayerPrefs.SetInt("BootsJump",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().DoubleJump == true ?1:0);
		PlayerPrefs.SetInt("HealSpell",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHealSpell == true ?1:0);
		PlayerPrefs.SetInt("HasteSpell",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHasteSpell == true ?1:0);
		PlayerPrefs.SetInt("HolySpell",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowHolySpell == true ?1:0);
		PlayerPrefs.SetInt("ShieldSpell",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KnowShieldSpell == true ?1:0);
		
		PlayerPrefs.SetInt("BloodStone",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().BloodStone == true ?1:0);
		PlayerPrefs.SetInt("SeeInDarkness",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().SeeInDarkness == true ?1:0);
		PlayerPrefs.SetInt("ArmorPower",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().ArmorPower == true ?1:0);
		PlayerPrefs.SetInt("AmuletOfMage",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AmuletOfMage == true ?1:0);
		PlayerPrefs.SetInt("AllSee",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().AllSee == true ?1:0);
		// The key name differs from the field: RingStr stores WeaponBrokenRock.
		PlayerPrefs.SetInt("RingStr",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().WeaponBrokenRock == true ?1:0);
		PlayerPrefs.SetInt("KeyStone",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KeyStone == true ?1:0);
		PlayerPrefs.SetInt("ShadowBoss",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledShadowBoss == true ?1:0);
		PlayerPrefs.SetInt("HarpiaBoss",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledHarpiaBoss == true ?1:0);
		PlayerPrefs.SetInt("CrawlerBoss",GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().KilledCrawlerBoss == true ?1:0);

		PlayerPrefs.SetInt("ShopWeapon",GameObject.Find("Shopping").GetComponent<Shopping>().WeaponAmount);
		PlayerPrefs.SetInt("ShopHaste",GameObject.Find("Shopping").GetComponent<Shopping>().HasteAmount);
		PlayerPrefs.SetInt("ShopHeart",GameObject.Find("Shopping").GetComponent<Shopping>().HeartAmount);

		// The fixed counts in these loops (7 hearts, 4 mana, 3 weapon entries) require the GameGUI
		// arrays to be at least that long.
		for(int i=0;i<7;i++) //ARMOR HEARTS
			PlayerPrefs.SetInt("HeartCollect"+i.ToString(),GameObject.Find("GameOption").GetComponent<GameGUI>().Heartscollect[i]);
		
		for(int i=0;i<7;i++)
			GameObject.Find("GameOption").GetComponent<GameGUI>().Heartscollect[i]=PlayerPrefs.GetInt("HeartCollect"+i.ToString());
		
		// These two loops follow the arrays' own lengths, and each key takes the index as a
		// suffix, e.g. IllusionWalls0, IllusionWalls1.
		for(int i=0;i<GameObject.Find("GameOption").GetComponent<GameGUI>().IllusionWalls.Length;i++)
			PlayerPrefs.SetInt("IllusionWalls"+i.ToString(),GameObject.Find("GameOption").GetComponent<GameGUI>().IllusionWalls[i].GetComponent<IllusionWall>().Dead == true ?1:0);

		for(int i=0;i<GameObject.Find("GameOption").GetComponent<GameGUI>().OrbsActived.Length;i++) 
			PlayerPrefs.SetInt("OrbsActived"+i.ToString(),GameObject.Find("GameOption").GetComponent<GameGUI>().OrbsActived[i].GetComponent<OrbActivation>().Actived == true?1:0);


		// Keys run from ManaADDCollect0 to ManaADDCollect3.
		for(int i=0;i<4;i++) 
			PlayerPrefs.SetInt("ManaADDCollect"+i.ToString(),GameObject.Find("GameOption").GetComponent<GameGUI>().ManaADDCollect[i]);

		for(int i=0;i<3;i++) 
			PlayerPrefs.SetInt("WeaponCollect"+i.ToString(),GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponUPCollect[i]);
		}
}

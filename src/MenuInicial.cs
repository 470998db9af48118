/*
 * Runs the title menu. Start hides every element, shows the logo and picks the Korean variant of
 * the localized children. Start then launches ActiveInicial, which reveals the menu 5.2 seconds
 * later. StartGame writes a fresh save to PlayerPrefs when none exists, moves the camera forward
 * and loads scene 1 after five seconds. ResetSave opens the EraseData panel, and Cancel or
 * ConfirmReset close it, with ConfirmReset wiping all PlayerPrefs. The Menu component on the main
 * camera has its ActiveBanner flag turned on only while the menu is shown.
 */
using UnityEngine;
using System.Collections;

public class MenuInicial : MonoBehaviour {

	public GameObject button1;
	public GameObject button2;
	public GameObject button3;
	public GameObject button4;
	public GameObject GameName;
	public GameObject KoreanGameName;
	private bool StartCamera;
	public GameObject Torch1;
	public GameObject Torch2;
	public GameObject EraseData;
	public GameObject LogoAnimation;
	public GameObject Loading;
	public GameObject Background;
	public SystemLanguage Language;
	public AudioClip[] Audios;

	public float MoveSpeed = 1f;

	void Start () {

		// The language is read once. For Korean, child 0 of each localized object is shown and the
		// other children are hidden. Other languages keep the children as they are set in the
		// scene.
		Language = Application.systemLanguage;
	
		StartCamera = false;
		button1.SetActive (false);
		button2.SetActive (false);
		button3.SetActive (false);
		button4.SetActive (false);
		Loading.SetActive (false);
		GameName.SetActive (false);
		KoreanGameName.SetActive (false);
		Background.SetActive (false);
		LogoAnimation.SetActive (true);
		// The banner stays off during the logo and is switched on at the end of ActiveInicial.
		// DelayStartGame switches it off again before the game scene loads.
		Camera.main.GetComponent<Menu> ().ActiveBanner = false;

		if (Language == SystemLanguage.Korean) {
			button1.transform.GetChild (0).gameObject.SetActive (true);
			button1.transform.GetChild (1).gameObject.SetActive (false);
			button1.transform.GetChild (2).gameObject.SetActive (false);

			button2.transform.GetChild (0).gameObject.SetActive (true);
			button2.transform.GetChild (1).gameObject.SetActive (false);

			button3.transform.GetChild (0).gameObject.SetActive (true);
			button3.transform.GetChild (1).gameObject.SetActive (false);

			Loading.transform.GetChild (0).gameObject.SetActive (true);
			Loading.transform.GetChild (1).gameObject.SetActive (false);
		}

		StartCoroutine ("ActiveInicial");
	}
	
	void Update () {
	
		if (StartCamera) {
			// The camera moves forward along z at MoveSpeed units per second until it passes -8.5.
			// For example, starting at z -10 with MoveSpeed 1, it stops after about 1.5 seconds,
			// inside the five-second wait before loading.
			if (Camera.main.transform.position.z < -8.5f) {
				Camera.main.transform.position += Vector3.forward * MoveSpeed * Time.deltaTime;
			}
						
		}
	}

	void StartGame (){
		button3.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.blue;
		// Audios needs at least two clips. Clip 0 is the click that every menu action plays.
		audio.PlayOneShot (Audios [0]);
		audio.PlayOneShot (Audios [1]);
		button1.SetActive (false);
		button2.SetActive (false);
		button3.SetActive (false);
		GameName.SetActive (false);
		KoreanGameName.SetActive (false);
		StartCoroutine ("DelayStartGame");
		StartCamera = true;

	
		// GetFloat returns 0 for a missing key, so a LocalX of 0 counts as no save. The defaults
		// below are then written: the start position and map, 3 hearts, 40 mana, weapon level 1,
		// the three shop flags at 1, and 0 for every other progress flag.
		if (PlayerPrefs.GetFloat ("LocalX") == 0) {
				PlayerPrefs.SetFloat ("LocalX", -12.36796f);
				PlayerPrefs.SetFloat ("LocalY", 1.517669f);
				PlayerPrefs.SetFloat ("Hearts", 3);
				PlayerPrefs.SetFloat ("HeartsGold", 0);
				PlayerPrefs.SetFloat ("Mana", 40);
				PlayerPrefs.SetFloat ("Coins", 0);	
				PlayerPrefs.SetInt ("Teleport1", 0);
				PlayerPrefs.SetInt ("Teleport2", 0);
				PlayerPrefs.SetInt ("Teleport3", 0);
				PlayerPrefs.SetInt ("Teleport4", 0);
				PlayerPrefs.SetInt ("ManaBar", 0);
				PlayerPrefs.SetInt ("SaraTalk", 0);
				PlayerPrefs.SetInt ("WeaponLevel", 1);
				PlayerPrefs.SetString ("LocalMap", "StartGame");
				PlayerPrefs.SetInt ("BootsJump", 0);
				PlayerPrefs.SetInt ("RingStr", 0);
				PlayerPrefs.SetInt ("BloodStone", 0);
				PlayerPrefs.SetInt ("SeeInDarkness", 0);
				PlayerPrefs.SetInt ("AmuletOfMage", 0);
				PlayerPrefs.SetInt("KeyStone", 0);
				PlayerPrefs.SetInt("ShadowBoss", 0);
				PlayerPrefs.SetInt("HarpiaBoss", 0);
				PlayerPrefs.SetInt("CrawlerBoss", 0);
				PlayerPrefs.SetInt("HealSpell", 0);
				PlayerPrefs.SetInt("HasteSpell", 0);
				PlayerPrefs.SetInt("ShieldSpell", 0);
				PlayerPrefs.SetInt("HolySpell", 0);
				PlayerPrefs.SetInt("ArmorPower", 0);
				PlayerPrefs.SetInt("AllSee", 0);
				PlayerPrefs.SetInt("ShopWeapon", 1);
				PlayerPrefs.SetInt("ShopHaste", 1);
				PlayerPrefs.SetInt("ShopHeart", 1);
				PlayerPrefs.SetInt("InicialEvent",0);
				PlayerPrefs.GetInt ("IllusionWalls0", 1);
		}
	}

	void ResetSave(){

		// The highlighted buttons turn white again half a second later.
		StartCoroutine ("RestartButtonColor");
		button1.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.blue;
		button1.transform.GetChild (1).GetComponent<SpriteRenderer> ().color = Color.blue;
		audio.PlayOneShot (Audios [0]);
		// The EraseData panel replaces the three buttons until Cancel or ConfirmReset brings them
		// back.
		EraseData.SetActive (true);
		button1.SetActive (false);
		button2.SetActive (false);
		button3.SetActive (false);
	}

	void QuitGame (){
		audio.PlayOneShot (Audios [0]);
		StartCoroutine ("RestartButtonColor");
		button2.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.blue;
		Application.Quit ();
	}

	void testecredit(){
		// Loads scene index 2 directly, without the asynchronous path used for scene 1.
		Application.LoadLevel (2);
	}

	IEnumerator DelayStartGame(){
		yield return new WaitForSeconds (5f);
		Camera.main.GetComponent<Menu> ().ActiveBanner = false;
		// Yielding the AsyncOperation keeps the coroutine alive until scene 1 has finished
		// loading.
		AsyncOperation async = Application.LoadLevelAsync (1);
		yield return async;
	}

	IEnumerator RestartButtonColor(){
		yield return new WaitForSeconds (0.5f);
		button1.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.white;
		button1.transform.GetChild (1).GetComponent<SpriteRenderer> ().color = Color.white;
		button2.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.white;
		button3.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = Color.white;
	}

	void Cancel(){
		EraseData.SetActive (false);
		button1.SetActive (true);
		button2.SetActive (true);
		button3.SetActive (true);
		audio.PlayOneShot (Audios [0]);
	}

	void ConfirmReset(){
		EraseData.SetActive (false);
		button1.SetActive (true);
		button2.SetActive (true);
		button3.SetActive (true);
		audio.PlayOneShot (Audios [0]);
		// DeleteAll removes every key, including LocalX and no_ads. The next StartGame therefore
		// writes a fresh save.
		PlayerPrefs.DeleteAll ();
	}
	IEnumerator ActiveInicial(){
		// Buttons appear 5.2 seconds after Start: 4.2 seconds of logo, then a one-second gap.
		yield return new WaitForSeconds (4.2f);
		LogoAnimation.SetActive (false);
		yield return new WaitForSeconds (1f);
		button1.SetActive (true);
		button2.SetActive (true);
		button3.SetActive (true);
		// Any no_ads value above 0 leaves button4 hidden, as Start left it.
		bool purchased = PlayerPrefs.GetInt("no_ads", 0) > 0 ? true : false;
		if (!purchased) {
		button4.SetActive (true);
		}
		Loading.SetActive (true);
		if (Language == SystemLanguage.Korean) {
			KoreanGameName.SetActive (true);
		} else {
			GameName.SetActive (true);	
		}
		Background.SetActive (true);
		Camera.main.GetComponent<Menu> ().ActiveBanner = true;

	}
}

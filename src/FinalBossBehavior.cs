/*
 * Runs a final boss fight as a per-frame state machine driven by MonsterLife and the Fase1, Fase2
 * and Fase3 flags. Update opens with a dialog coroutine, then phase 1 spawns enemy waves on a
 * timer. Below 1000 life it clears the field, shows a second dialog and switches to phase 2, which
 * fires timed shots. At zero life it plays explosions and runs EndGameStart, which blinks the
 * stage and loads the next scene. Damage enters only through weapon triggers calling GiveDamage,
 * followed by a short invulnerability window.
 */
using UnityEngine;
using System.Collections;

public class FinalBossBehavior : MonoBehaviour {
	/// <summary>
	/// Holds at least two dialog sprites: index 0 opens phase 1 and index 1 opens phase 2.
	/// </summary>
	public Sprite[] BossConversation;
	public Sprite[] BossConversationKorean;
	public GameObject BossDialog;
	private GameObject Player;
	//-------------------------
	public GameObject[] Enemies;
	//-------------------------
	public float MonsterDamage = 1;
	/// <summary>
	/// Phase 2 starts once this drops to 1000 or below, and death starts at 0 or below.
	/// </summary>
	public float MonsterLife = 3000;
	/// <summary>
	/// Cleared by GiveDamage and set again 0.4 seconds later by DelayDamage; while false, hits are
	/// ignored and the sprite flickers.
	/// </summary>
	public bool CanTakeDamage = true;
	private float timeColor;
	/// <summary>
	/// Index 0 is the phase 2 shot sound, 1 the explosion and phase change sound, and 2 the hit
	/// sound.
	/// </summary>
	public AudioClip[] MonsterSounds;
	//-------------------------
	public bool CanWalk = false;
	/// <summary>
	/// Stays false only until the first Update, which uses it to start the opening dialog once.
	/// </summary>
	private bool Talking = false;
	public float dampTime = 1f;
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Vertical offset above the player that the boss follows; it is 0 during the phase 2 dialog
	/// and 0.3 otherwise.
	/// </summary>
	private float DistanceUP = 0.3f;
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	//-------------------------
	public bool Fase1 = false;
	public bool Fase2 = false;
	public bool Fase3 = false;
	/// <summary>
	/// Needs at least three entries: 0 and 1 are the wave spawn points and 2 is the sword enemy
	/// spawn point.
	/// </summary>
	public Vector3[] monsterCreatPosition;
	private float TimeNextAttack;
	//-------------------------
	private GameObject SwordExiste;
	//-------------------------
	private float TimeNextExplo;
	public GameObject Explo;
	/// <summary>
	/// Guards EndGameStart so it starts once, even though the explosion branch keeps running every
	/// 0.15 seconds.
	/// </summary>
	private bool startEndEvent = false;
	//Phase2
	public GameObject[] ShotPosition;
	public GameObject Shot;
	public GameObject mesh;
	private float TimeNextShot = 0;
	public GameObject StageBoss;
	//Language
	public SystemLanguage Language;
	
	void Start () {
		Language = Application.systemLanguage;
		// On a Korean system the Korean sprites replace the default set before any dialog reads
		// BossConversation.
		if(Language == SystemLanguage.Korean){
			BossConversation = BossConversationKorean;
		}
		AnimMonster = GetComponentInChildren<Animator>();
	}
	
	
	void Update () {
		if(MonsterLife <= 0){
			//MonsterDie :)
			Fase2 = false;
			CanWalk = false;
			GetComponent<BoxCollider2D>().enabled = false;
			TimeNextExplo += Time.deltaTime;
			// Fase3 is set at the end of EndGameStart, so explosions repeat every 0.15 seconds
			// until the ending sequence finishes.
			if(TimeNextExplo > 0.15f && Fase3 == false){
				TimeNextExplo = 0;
				Object.Instantiate(Explo,new Vector3(transform.position.x + Random.Range(-1f,1f),transform.position.y + Random.Range(-1f,1f),0),Quaternion.identity);
				audio.PlayOneShot(MonsterSounds[1]);
			
				if(startEndEvent == false){
					StartCoroutine("EndGameStart");
					startEndEvent = true;
				}
			}
		}
		
		
		// Looked up every frame; later steps in Update and every coroutine read Player through
		// this field.
		Player = GameObject.FindGameObjectWithTag ("Player");
		if(Talking == false){
			Talking = true;
			Player.GetComponent<CharacterController>().CancelControl = true;
			StartCoroutine("StartConvesation");
		}
		//----------------------------
		if(Fase1){
			TimeNextAttack += Time.deltaTime;
			if(TimeNextAttack > 12){
				TimeNextAttack = 0;
				int randomN =  Random.Range (0,100);
				// A living sword enemy forces randomN to 10, so the wave spawner runs instead of a
				// second sword. Otherwise the wave and sword attacks are picked with about equal
				// chance every 12 seconds.
				if(SwordExiste != null){
					randomN = 10;
				}
				if(randomN < 50){
					StartCoroutine("Fase1Create");
				}
				if(randomN >= 50){
					StartCoroutine("Fase1Create2");
				}
			}
		}
		//----------------------------
		if(Fase2){
			TimeNextShot += Time.deltaTime;
			if(TimeNextShot > 6){
				// Finds the child named "ground" under the castle object and stores it in
				// StageBoss, which EndGameStart later blinks on and off.
				GameObject HighCastle = GameObject.Find("CastleHighFinalBoss");
				foreach(Transform child in HighCastle.transform){
					if(child.name == "ground"){
						StageBoss = child.gameObject;
					}
				}
				StartCoroutine("ShotsTimes");
				TimeNextShot = 0;
			}
		}
		//----------------------------
		if(MonsterLife <= 1000 && MonsterLife > 0 && Fase2 == false){
			Fase1 = false;
			Fase2 = true;
			DistanceUP = 0;
			GameObject[] ObjEnemys = FindObjectsOfType<GameObject>();
			foreach(GameObject GO in ObjEnemys){
				if(GO.tag == "Enemy" || GO.tag == "BossEnemy"){
					if(GO != gameObject){
						Destroy(GO);
					}
				}
			}
			StartCoroutine("StartConvesation2");
			Player.GetComponent<CharacterController>().CancelControl = true;
		}
		//Flip Boss
		if(transform.position.x > Player.transform.position.x){
			transform.localScale = new Vector3(-1,1,1);
		}
		else{
			transform.localScale = new Vector3(1,1,1);
		}
			
		if(CanWalk){
			Vector3 target;
			// With positive scale the boss is left of the player, so it aims 0.7 units left of the
			// player. Otherwise it aims 0.7 units right, staying on the side it came from.
			if(transform.localScale.x > 0){
				target = new Vector3 (Player.transform.position.x - 0.7f,Player.transform.position.y + DistanceUP,0);
			} else {
				target = new Vector3 (Player.transform.position.x + 0.7f,Player.transform.position.y + DistanceUP,0);
			}
			transform.position = Vector3.SmoothDamp(transform.position,target,ref velocity,dampTime);
		}
		//Color feedback take damage
		if(CanTakeDamage == false && MonsterLife > 0){
			// timeColor becomes twice its value plus the frame time. Below 1 the sprite is red,
			// between 1 and 2 it is white, and above 2 it resets.
			timeColor += timeColor + Time.deltaTime;
			if(timeColor < 1){
			mesh.GetComponent<SpriteRenderer>().color = Color.red;
			}
			if(timeColor > 1 && timeColor < 2){
			mesh.GetComponent<SpriteRenderer>().color = Color.white;
			}
			if(timeColor > 2){
				timeColor = 0;
			}
		}else{
			mesh.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	
	/// <summary>
	/// Waits 2 seconds, shows dialog 0 for 2 seconds, then gives control back to the player. It
	/// then starts phase 1 with an immediate wave and enables walking.
	/// </summary>
	IEnumerator StartConvesation (){
	yield return new WaitForSeconds(2);
	BossDialog.GetComponent<SpriteRenderer>().sprite = BossConversation[0];
	BossDialog.SetActive(true);
	yield return new WaitForSeconds(2);
	BossDialog.SetActive(false);
	//Create first monsters
	Player.GetComponent<CharacterController>().CancelControl = false;
	Fase1 = true;
	StartCoroutine("Fase1Create");
	CanWalk = true;
	}
	//FASE1
	IEnumerator Fase1Create(){
		yield return new WaitForSeconds(0.5f);
		Object.Instantiate(Enemies[0],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[0],monsterCreatPosition[1],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[1],Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Object.Instantiate(Enemies[0],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[0],monsterCreatPosition[1],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[1],Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Object.Instantiate(Enemies[0],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[0],monsterCreatPosition[1],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[1],Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Object.Instantiate(Enemies[0],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[0],Quaternion.identity);
		Object.Instantiate(Enemies[0],monsterCreatPosition[1],Quaternion.identity);
		Object.Instantiate(Enemies[1],monsterCreatPosition[1],Quaternion.identity);
	}
	
	IEnumerator Fase1Create2(){
		yield return new WaitForSeconds(0.5f);
		// Checked again after the delay, so only one sword enemy exists at a time. The reference
		// is kept so Update can detect it through SwordExiste.
		if(SwordExiste == null){
		Object.Instantiate(Enemies[0],monsterCreatPosition[2],Quaternion.identity);
		SwordExiste = Object.Instantiate(Enemies[2],monsterCreatPosition[2],Quaternion.identity) as GameObject;
		SwordExiste.GetComponent<SwordEnemyBehavior>().DistanceToSee = 3;
		}
	}
	//Damage system
	IEnumerator DelayDamage(){
		yield return new WaitForSeconds(0.4f);
		CanTakeDamage = true;
	}
	
	public void GiveDamage (){
		if(CanTakeDamage == false){
			return;
		}
		audio.PlayOneShot(MonsterSounds[2]);
		// With ActiveHoly a hit deals an extra third; for example, WeaponDamage 30 removes 30 +
		// 30/3 = 40 life.
		if(Player.GetComponent<CharacterController>().ActiveHoly){
			MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage + Player.GetComponent<CharacterController>().WeaponDamage/3;
		} else{
			MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
		}
		
		CanTakeDamage = false;
		StartCoroutine("DelayDamage");
	}
	//FASE2
	IEnumerator StartConvesation2 (){
	yield return new WaitForSeconds(2);
	BossDialog.GetComponent<SpriteRenderer>().sprite = BossConversation[1];
	BossDialog.SetActive(true);
	yield return new WaitForSeconds(2);
	BossDialog.SetActive(false);
	Player.GetComponent<CharacterController>().CancelControl = false;
	Fase2 = true;
	AnimMonster.SetBool("NewStage",true);
	audio.PlayOneShot(MonsterSounds[1]);
	CanWalk = true;
	DistanceUP = 0.3f;
		yield return new WaitForSeconds(2);
		GameObject[] ObjEnemys = FindObjectsOfType<GameObject>();
		foreach(GameObject GO in ObjEnemys){
			if(GO.tag == "Enemy" || GO.tag == "BossEnemy"){
				if(GO != gameObject){
					Destroy(GO);
				}
			}
		}
	}
	void OnTriggerEnter2D(Collider2D coll) {
		if(coll.gameObject.tag == "Weapon"){
			GiveDamage();
		}
	}
	
	/// <summary>
	/// Fires at ShotPosition 0 to 3, one shot per second. Each shot checks Fase2 first, so death
	/// halts the volley. Update restarts this every 6 seconds, so volleys don't overlap.
	/// </summary>
	IEnumerator ShotsTimes(){
		yield return new WaitForSeconds(1);
		if(Fase2){
			Object.Instantiate(Shot,ShotPosition[0].transform.position,Quaternion.identity);
			audio.PlayOneShot(MonsterSounds[0]);
		}
		yield return new WaitForSeconds(1);
		if(Fase2){
			Object.Instantiate(Shot,ShotPosition[1].transform.position,Quaternion.identity);
			audio.PlayOneShot(MonsterSounds[0]);
		}
		yield return new WaitForSeconds(1);
		if(Fase2){
			Object.Instantiate(Shot,ShotPosition[2].transform.position,Quaternion.identity);
			audio.PlayOneShot(MonsterSounds[0]);
		}
		yield return new WaitForSeconds(1);
		if(Fase2){
			Object.Instantiate(Shot,ShotPosition[3].transform.position,Quaternion.identity);
			audio.PlayOneShot(MonsterSounds[0]);
		}
		CanWalk = true;
	}
	//EndGame
	IEnumerator EndGameStart(){
		// Removes every Enemy and BossEnemy object except this boss before the ending plays.
		GameObject[] ObjEnemys = FindObjectsOfType<GameObject>();
			foreach(GameObject GO in ObjEnemys){
				if(GO.tag == "Enemy" || GO.tag == "BossEnemy"){
					if(GO != gameObject){
						Destroy(GO);
					}
				}
			}
		yield return new WaitForSeconds(2);
		// Makes the player kinematic so physics can't move it during the ending.
		Player.GetComponent<Rigidbody2D>().isKinematic = true;
		// Toggles StageBoss every 0.5 seconds, ending inactive at the final call.
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StageBoss.SetActive(false);
		// Setting Fase3 stops the explosion spawns in Update.
		Fase3 = true;
		Camera.main.GetComponent<AudioSource>().audio.Stop();
		Camera.main.GetComponent<Camera>().enabled = false;
		yield return new WaitForSeconds(2);
		// After music stops and the main camera is disabled, loads scene index 2 asynchronously
		// and waits for it to finish.
		yield return Application.LoadLevelAsync(2);
	}
}

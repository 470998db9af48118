/*
 * A boss that waits until ActiveBoss is set, then each frame chases the player along x, attacks
 * when close, and spawns a minion every 10 seconds. An attack works by DelayWeapon briefly
 * enabling a hitbox collider on child 1, which Start switches off. Weapon-tagged triggers lower
 * MonsterLife and open a 0.4 s invulnerable window during which the sprite flashes. Once life
 * reaches zero, Update hands each frame to Die, which shrinks the boss during its death animation.
 * DelayDestroy then activates both walls, drops an item if the player is alive, and destroys the
 * boss.
 */
using UnityEngine;
using System.Collections;

public class CrawlerBoss : MonoBehaviour {
	public GameObject BossItem;
	public GameObject Wall1, Wall2;
	public bool ActiveBoss;
	public float MoveSpeed = 0.2f; //Velocidade do personagem
	public float DistanceToAttack = 0.5f; 
	public bool CanAttack = true;
	public bool CanTakeDamage = true;
	public bool CanWalk;
	private float TimeNextAttack;
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	/// <summary>
	/// These full-path hashes are compared with currentBaseState.nameHash to learn which state the
	/// animator is really in, not just what was requested.
	/// </summary>
	private static int AnimWalk = Animator.StringToHash("Base Layer.Walk");
	private static int AnimAttack = Animator.StringToHash("Base Layer.Attack");
	private static int AnimDie = Animator.StringToHash("Base Layer.end");
	public GameObject MagicFlare;
	public GameObject HolyFlare;
	public float MonsterLife = 1f;
	private float timeColor;
	private GameObject Player;
	public AudioClip[] MonsterSounds;
	private float timeToNextSpawn;
	private GameObject SpawnCreate;
	private bool Poofed;
	public GameObject Spawn;
	public GameObject SpawnPosition;
		
	void Start () {
		AnimMonster = GetComponentInChildren<Animator>();
		
		// Child index 1 holds the attack hitbox; it stays off except for the 0.15 s window opened
		// by DelayWeapon.
		transform.GetChild (1).transform.GetComponent<BoxCollider2D>().enabled = false;
	}
	
	
	void Update () {
		if (ActiveBoss == false) {
			return;
		}
			

		// With no player the boss freezes, and even the death check below waits, since it comes
		// after this return.
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Player == null){	
			return;
		}

		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);


		// Returning here skips walking, attacks and spawning, so from now on Die drives the boss
		// until it is destroyed.
		if(MonsterLife <= 0){
			Die ();
			return;
		}

		// CanWalk is set further down, so the animator receives the range decision made on the
		// previous frame.
		AnimMonster.SetBool ("Walk", CanWalk);

		
		TimeNextAttack += Time.deltaTime;
		


		// Active is false only on the first active frame, so this roar plays once.
		if (AnimMonster.GetBool("Active") == false) {
				audio.PlayOneShot(MonsterSounds[0]);
		}
		AnimMonster.SetBool ("Active", true);
		

		timeToNextSpawn += Time.deltaTime;
	
		float dist = Vector3.Distance(transform.position, Player.transform.position);


		if(dist < DistanceToAttack){
			// Example: the player is in range and 3 s have passed, so the boss triggers, starts
			// the hitbox coroutine and resets to 0; it cannot attack again for 2.5 s, however long
			// the player stays close.
			if(TimeNextAttack > 2.5f){
					AnimMonster.SetTrigger ("Attack");
					StartCoroutine("DelayWeapon");
					TimeNextAttack = 0;
			}
			CanWalk = false;
		}else{
			CanWalk = true;
		}
		
		
		// Movement happens only while the animator is in Walk, so the boss does not slide during
		// an attack.
		if (currentBaseState.nameHash == AnimWalk) {
			// The chase pauses while the player falls, or rises within attack range; this return
			// also skips the spawn and flash code for the frame, while timeToNextSpawn keeps
			// counting.
			if(Player.gameObject.rigidbody2D.velocity.y <= -0.05 
			   || (Player.gameObject.rigidbody2D.velocity.y >= 0.05 && dist < DistanceToAttack)
			   ){
				return;
			}
				
			
			//movendo até o Player
			if(transform.position.x > Player.transform.position.x){
				transform.localScale = new Vector3(1,1,1);				
			}else{
				transform.localScale = new Vector3(-1,1,1);
			}
			
			
			float step =  MoveSpeed * Time.deltaTime;
			// The target keeps the boss's own y and z, so only x changes, and MoveTowards never
			// overshoots the player.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(Player.transform.position.x,transform.position.y,transform.position.z), step);
			if (audio.isPlaying == false) {
				GetComponent<AudioSource>().clip = MonsterSounds[3];
				audio.Play ();
				
			}
		}
		if(timeToNextSpawn >= 10){
			// The minion's MonsterScript starts disabled so it does not act on its first frames.
			SpawnCreate = Instantiate(Spawn, new Vector3(SpawnPosition.transform.position.x, SpawnPosition.transform.position.y,0), Quaternion.identity) as GameObject;
			SpawnCreate.GetComponent<MonsterScript>().enabled = false;
			audio.PlayOneShot(MonsterSounds[1]);
			
			// SpanwActive re-enables it through the SpawnCreate field after 0.4 s, well before the
			// next spawn 10 s later can replace it.
			StartCoroutine("SpanwActive");
			timeToNextSpawn = 0;
		}
	
		// Red while timeColor is below 1, white between 1 and 2, reset past 2; once damage is
		// allowed again the sprite goes back to white.
		if(CanTakeDamage == false && MonsterLife > 0){
			timeColor += timeColor + Time.deltaTime;
			if(timeColor < 1){
				GetComponentInChildren<SpriteRenderer>().color = Color.red;
			}else if(timeColor > 1 && timeColor <2 ){
				GetComponentInChildren<SpriteRenderer>().color = Color.white;
			}else if(timeColor > 2){
				timeColor = 0;	
			}	
			
		}else{
			GetComponentInChildren<SpriteRenderer>().color = Color.white;	
		}
	}
	IEnumerator DelayDamage() {
		yield return new WaitForSeconds (0.4f);
		CanTakeDamage = true;
	}
	IEnumerator SpanwActive() {
		yield return new WaitForSeconds (0.4f);
		SpawnCreate.GetComponent<MonsterScript>().enabled = true;
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		// While invulnerable, hits are ignored, so a swing overlapping for several frames counts
		// once.
		if(CanTakeDamage == false){
			return;	
		}
		if (coll.gameObject.tag == "Weapon") {

			Vector3 hit_pos = Vector3.zero;
			// The linecast from the boss centre finds the contact point for the flare; if it hits
			// something other than the weapon, no flare appears but damage still applies.
			RaycastHit2D hit = Physics2D.Linecast(transform.position, coll.transform.position);
			if(hit.collider != null){
				if(hit.collider.tag == "Weapon"){
					hit_pos = hit.point;
					
					if(Player.GetComponent<CharacterController>().ActiveHoly == true){
							Instantiate(HolyFlare, hit_pos, Quaternion.identity);
						}else{
							Instantiate(MagicFlare, hit_pos, Quaternion.identity);
						}
					
				
				}
			}
			
			// Holy adds a third: WeaponDamage 6 deals 6 + 2 = 8.
			if(Player.GetComponent<CharacterController>().ActiveHoly == true){
					MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage + (Player.GetComponent<CharacterController>().WeaponDamage/3);
			}else{
				MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
			}
			
			 	
			audio.PlayOneShot(MonsterSounds[2]);
			
			CanTakeDamage = false;
			
			
			
		
			StartCoroutine("DelayDamage");
		}
	}
	/// <summary>
	/// A 0.5 s wind-up, then the hitbox is live for 0.15 s.
	/// </summary>
	IEnumerator DelayWeapon() {
		yield return new WaitForSeconds (0.5f);
		transform.GetChild (1).transform.GetComponent<BoxCollider2D>().enabled = true;
		audio.PlayOneShot(MonsterSounds[4]);
	
		yield return new WaitForSeconds (0.15f);
		transform.GetChild (1).transform.GetComponent<BoxCollider2D>().enabled = false;
		
	}
	void Die() {
	
		AnimMonster.SetTrigger ("Die");
		// The collider is disabled right after this check, so the death sound plays only on the
		// first call.
		if(gameObject.GetComponent<PolygonCollider2D>().enabled == true){
						audio.PlayOneShot(MonsterSounds[6]);
		}
		gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		
		
		// Shrinking waits until the animator has actually reached the end state.
		if (currentBaseState.nameHash == AnimDie) {
			// Shrinks by 0.01 per frame during the death animation, facing either way; from scale 1
			// it takes about 60 frames to reach 0.4 and start the final poof.
			if(transform.localScale.y > 0.4f){
				if( audio.isPlaying == false ){
					GetComponent<AudioSource>().clip = MonsterSounds[5];
					audio.Play ();
						
				}
				transform.localScale = new Vector3(transform.localScale.x - 0.01f * Mathf.Sign(transform.localScale.x), transform.localScale.y - 0.01f,0);
				
			}else if(!Poofed){
				// Die keeps running until the object is destroyed, so the poof starts only once.
				Poofed = true;
				StartCoroutine("DelayDestroy");
				AnimMonster.SetTrigger ("Poof");
				audio.PlayOneShot(MonsterSounds[7]);
				
			}
		
		}
		
	}
	IEnumerator DelayDestroy() {
		yield return new WaitForSeconds (0.5f);
		
		Wall1.GetComponent<WallBoss>().Active = true;
		Wall2.GetComponent<WallBoss>().Active = true;
		
		// The reward item and the kill flag read by DoorLastBoss are given only if the player is
		// still alive.
		if(Player.GetComponent<CharacterController>().CurrentLife > 0){
			Instantiate (BossItem, new Vector3 (-32.88422f, -14.41853f, 0), Quaternion.identity);
			Player.GetComponent<CharacterController>().KilledCrawlerBoss = true;
		}
		
		Destroy(gameObject);
	}
}

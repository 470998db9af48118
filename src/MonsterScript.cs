/*
 * Drives a monster that starts chasing once the player comes within DistanceToSee, moving straight
 * toward the player and flipping its x scale to face them. Weapon triggers subtract the player's
 * WeaponDamage, spawn MagicFlare and pause the chase for 0.15 seconds. Touching the player halves
 * the speed for about a second. When life reaches 0 or below, the monster plays its death
 * animation, loses its collider and gravity, and is destroyed after DestroyTime. OnEnable records
 * the position and OnDisable restores it, so each disable puts the monster back where it was last
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class MonsterScript : MonoBehaviour {
	public AudioClip[] MonsterSounds;
	public bool CanWalk;
	public float MonsterLife = 1f;
	public float MonsterDamage = 10f;
	public float DestroyTime = 0.5f;
	public float DistanceToSee = 1f;
	public float MoveLeftMax;
	public float MoveRightMax;
	public bool CanTakeDamage = true;
	public float MoveSpeed = 1f;
	public bool MoveLeft = true;
	public bool MoveRight;
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	
	private GameObject Player;
	public GameObject MagicFlare;

	public enemyType currentType;

	public Vector3 StartPosition;

	float TimeCount;

	/// <summary>
	/// Because this starts true and TimeCount starts at 0, the monster also moves at half speed for
	/// its first second.
	/// </summary>
	bool ColliderPlayer = true;

	float MoveSpeedStart;

	void Start () {
		AnimMonster = GetComponentInChildren<Animator>();
		MoveSpeedStart = MoveSpeed;
	}

	void OnEnable (){
		CanWalk = false;
		StartPosition = transform.position;
	}

	void OnDisable (){
		transform.position = StartPosition;
		CanTakeDamage = true;
	}

	void Update (){

		TimeCount += Time.deltaTime;

		// Each player contact resets TimeCount to 0. After more than one second without a new
		// contact, full speed returns: with MoveSpeedStart 1, speed goes from 0.5 back to 1.
		if (TimeCount > 1f) {
			ColliderPlayer = false;
		}

		if (ColliderPlayer) {
			MoveSpeed = MoveSpeedStart / 2;
		} else {
			MoveSpeed = MoveSpeedStart;

		}



		Player = GameObject.FindGameObjectWithTag("Player");
		if (Player == null) {
			return;
		}
		float DistanceSee = Vector3.Distance (transform.position,Player.transform.position);
		// Distance only starts the chase. CanWalk stays true out of range until a hit or death
		// clears it.
		if (DistanceSee < DistanceToSee && MonsterLife > 0 && CanTakeDamage) {
			CanWalk = true;
				}
		if (CanWalk) {

			// The walk sound is read from the animator's Walk bool, so it plays only on the frame
			// walking begins.
			if (!AnimMonster.GetBool("Walk")){
				audio.PlayOneShot(MonsterSounds[0]);
			}

			AnimMonster.SetBool("Walk", true);
			if (transform.position.x > Player.transform.position.x) {
					// Scale x is 1 when the player is to the left and -1 when the player is to the
					// right.
					transform.localScale = new Vector3 (1, 1, 1);
			} else {
					transform.localScale = new Vector3 (-1, 1, 1);
			} 


			float step = MoveSpeed * Time.deltaTime;
			// MoveTowards moves at most step units per frame, in both x and y, and stops exactly
			// on the player's position.
			transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, step);
				}
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		if (MonsterLife <= 0) {

			// This block runs every frame after death. A new DelayDestroy starts each frame until
			// the earliest one, DestroyTime after death, destroys the object.
			if (!AnimMonster.GetBool("Die")){
				audio.PlayOneShot(MonsterSounds[1]);
			}

			AnimMonster.SetBool("Die", true);
						CanWalk = false;
			GetComponent<BoxCollider2D>().enabled = false;
						GetComponent<Rigidbody2D>().gravityScale = 0;
						StartCoroutine ("DelayDestroy");
				}
		}

		void OnTriggerEnter2D (Collider2D coll){
				if (coll.gameObject.tag == "Weapon") {
						Vector3 point = Vector3.zero;
						// The flare spawns only when the first collider on the line from the
						// monster to the weapon is tagged Weapon.
						RaycastHit2D hit = Physics2D.Linecast (transform.position, coll.transform.position);
						if (hit.collider != null) {
								if (hit.collider.tag == "Weapon") {
										point = hit.point;
										Instantiate (MagicFlare, point, Quaternion.identity);
								}
						}
						MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
						CanWalk = false;
						CanTakeDamage = false;
						// Clearing CanTakeDamage stops the distance check from restarting the
						// chase until DelayDamage resets both flags 0.15 seconds later.
						StartCoroutine ("DelayDamage");
				}

		if (coll.gameObject.tag == "Player") {
			ColliderPlayer = true;
			TimeCount = 0;
		}


		}

		IEnumerator DelayDamage (){
		
						yield return new WaitForSeconds (0.15f);
						CanTakeDamage = true;
						CanWalk = true;
		
		}

		IEnumerator DelayDestroy (){
				yield return new WaitForSeconds (DestroyTime);
				Destroy (gameObject);
		}
}

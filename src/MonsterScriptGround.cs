/*
 * Drives a ground monster that patrols left or right and turns around when a 0.1-unit ray on
 * either side meets a collider tagged Finish. If the player is within DistanceToSee on the side it
 * faces, it sets Attack. While the animator is in the attack state, it stands still and
 * DelayWeapon briefly enables the hitbox on child 0. Weapon hits while it is vulnerable subtract
 * damage, spawn a flare and give 0.4 seconds of invulnerability with a red flash. Death works as
 * in the chasing monster.
 */
using UnityEngine;
using System.Collections;

public class MonsterScriptGround : MonoBehaviour {

		public AudioClip[] MonsterSounds;
		public bool CanWalk;
		public float MonsterLife = 1f;
		public float MonsterDamage = 10f;
		public float DestroyTime = 0.5f;
		public float DistanceToSee = 1f;
		public bool CanTakeDamage = true;
		public float MoveSpeed = 1f;
		public bool MoveLeft = true;
		public bool MoveRight;
		public Animator AnimMonster;
		private AnimatorStateInfo currentBaseState;
        /// <summary>
        /// This hash of the full state path is compared with nameHash below.
        /// </summary>
        static private int AttackNormal = Animator.StringToHash("Base Layer.Attack");

		private GameObject Player;
		public GameObject MagicFlare;

		private float timeColor;
		private bool weaponSwung;


		void Start () {
				AnimMonster = GetComponentInChildren<Animator>();
		}

		void Update (){

				if (!CanTakeDamage && MonsterLife > 0) {
						timeColor += timeColor + Time.deltaTime;
						// Red below 1, white between 1 and 2, and back to 0 above 2, which gives a
						// blinking cycle.
						if (timeColor < 1){
								GetComponentInChildren<SpriteRenderer>().color = Color.red;
						}else if (timeColor > 1 && timeColor < 2){
							GetComponentInChildren<SpriteRenderer>().color = Color.white;
						}else if (timeColor > 2 ){
								timeColor = 0;
						}
				} else {
						GetComponentInChildren<SpriteRenderer>().color = Color.white;
				}


				Player = GameObject.FindGameObjectWithTag("Player");
				float DistanceSee = Vector3.Distance (transform.position,Player.transform.position);
				if (DistanceSee < DistanceToSee) {


						// Scale x is only ever set to exactly 1 or -1. A scale of 1 means the
						// monster faces left, so it attacks a player on its left, and -1 faces
						// right.
						if ((transform.localScale.x == 1 && transform.position.x > Player.transform.position.x)||
						    (transform.localScale.x == -1 && transform.position.x < Player.transform.position.x)){

								AnimMonster.SetBool("Attack", true);
								CanWalk = false;
						}



				}


                // currentBaseState is set at the end of Update, so this test sees the animator
                // state from the previous frame.
                if (currentBaseState.nameHash == AttackNormal)
                {
						CanWalk = false;
						AnimMonster.SetBool("Attack", false);
						AnimMonster.SetBool("Walk", false);
						// The hitbox swings once for each attack, however long the state lasts.
						if (!weaponSwung)
								StartCoroutine ("DelayWeapon");
						weaponSwung = true;
                }else {
					// Leaving the attack state re-arms the hitbox swing and resumes walking unless
					// the monster is dead.
					weaponSwung = false;
					if (MonsterLife > 0) {
								CanWalk = true;
					}
                }

				RaycastHit2D hit = Physics2D.Raycast (transform.position, -Vector2.right, 0.1f);
				RaycastHit2D hitRight = Physics2D.Raycast (transform.position, Vector2.right, 0.1f);
				if (hit.collider != null) {
						if (hit.collider.tag == "Finish") {
								MoveLeft = false;
								MoveRight = true;
						}
				}

				// If both rays hit Finish in the same frame, this later check wins and the monster
				// heads left.
				if (hitRight.collider != null) {
						if (hitRight.collider.tag == "Finish") {
								MoveLeft = true;
								MoveRight = false; 
						}
				}



				if (CanWalk) {
						AnimMonster.SetBool("Walk", true);
						// When neither direction flag is set, the walk animation plays but the
						// monster stays in place.
						if (MoveLeft) {
					
								transform.localScale = new Vector3 (1, 1, 1);
								transform.position += new Vector3 (-MoveSpeed, 0, 0) * Time.deltaTime;
						} else if (MoveRight) {
							transform.localScale = new Vector3 (-1, 1, 1);	
							transform.position += new Vector3 (MoveSpeed, 0, 0) * Time.deltaTime;
						}
																							
				}
				currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);

				if (MonsterLife <= 0) {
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

		void OnTriggerEnter2D(Collider2D coll){
				// During the 0.4-second invulnerability every trigger is ignored, so one weapon
				// contact cannot be counted twice.
				if (!CanTakeDamage) {
						return;
				}
				if (coll.gameObject.tag == "Weapon") {
						Vector3 point = transform.position;
						// The line starts 0.2 above the center. If it does not hit a Weapon
						// collider, the flare spawns on the monster.
						RaycastHit2D hit = Physics2D.Linecast (new Vector3(transform.position.x,transform.position.y+0.2f,0), Player.transform.position);
						if (hit.collider != null && hit.collider.tag == "Weapon") {
								point = hit.point;
						}
						Instantiate (MagicFlare, point, Quaternion.identity);
						// Player is the object found in the latest Update.
						MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
						audio.PlayOneShot(MonsterSounds[0]);
						CanTakeDamage = false;
						StartCoroutine ("DelayDamage");
				}

		}

		IEnumerator DelayDamage (){

				yield return new WaitForSeconds (0.4f);
				CanTakeDamage = true;
				// CanWalk is set even when life is 0, but the death block in Update clears it
				// again on the next frame.
				CanWalk = true;

		}

		IEnumerator DelayDestroy (){
				yield return new WaitForSeconds (DestroyTime);
				Destroy (gameObject);
		}

		IEnumerator DelayWeapon (){
				yield return new WaitForSeconds (0.1f);
				// The hitbox on child 0 is active from 0.1 to 0.25 seconds after the attack state
				// is first seen.
				transform.GetChild(0).transform.GetComponent<BoxCollider2D>().enabled = true;		
				yield return new WaitForSeconds (0.15f);
				transform.GetChild(0).transform.GetComponent<BoxCollider2D>().enabled = false;		


		}
}

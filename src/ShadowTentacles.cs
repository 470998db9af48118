/*
 * Runs a tentacle enemy that rises when the player comes near, or after a timer when it is a boss
 * tentacle, and destroys itself after its exit animation. Update looks up the tagged player every
 * frame, drives the animator's Start and Exit bools, and turns the BoxCollider2D on only in the
 * Idle state. OnTriggerEnter2D lowers MonsterLife and opens a short window without damage, which
 * DelayDamage closes. Once life reaches zero or TimeAlive ends the boss tentacle's lifetime,
 * DelayDestroy removes the object.
 */
using UnityEngine;
using System.Collections;

public class ShadowTentacles : MonoBehaviour {

	
	public AudioClip[] MonsterSounds;
	private float timeColor = 0f;
	public bool BossTentacle;
	private float TimeTentacleCount;
	private bool PlayStartSound;
	public Animator AnimMonster;
	private static int AnimIdle = Animator.StringToHash("Base Layer.Idle");
	private AnimatorStateInfo currentBaseState;
	private GameObject Player;
	
	public float MonsterLife = 1;
	public float MonsterDamage = 10;
	public float DestroyTime = .5f;
	public float DistanceToSee = 1f;
	public GameObject MagicFlare;
	public bool CanTakeDamage = true;
	public float TimeTentacleStart = 2;
	public float TimeTentacleAlive = 2;
	
	void Start () {
		TimeTentacleCount = 0f;
		AnimMonster = GetComponentInChildren<Animator> ( ) ;
		// The collider stays off until Update sees the Idle state, so the tentacle cannot be hit
		// before it has risen.
		GetComponent<BoxCollider2D> ( ).enabled = false;
	} 
		void Update () {	
		Player = GameObject.FindGameObjectWithTag ( "Player" );
		
		var dis = Vector3.Distance ( transform.position, Player.transform.position );
		
		
		if ( !CanTakeDamage ) {
			timeColor += timeColor + Time.deltaTime;
			if ( timeColor < 1 ) {
				GetComponentInChildren<SpriteRenderer> ( ).color = Color.red;
			}
			else if ( timeColor > 1  && timeColor < 2  ) {
				GetComponentInChildren<SpriteRenderer> ( ).color = Color.white;
			}
			else if ( timeColor > 2 ) {
				timeColor = 0;
			}
		} else {
			GetComponentInChildren<SpriteRenderer> ( ).color = Color.white;
		
		}
		if ( dis < DistanceToSee && !BossTentacle) {
		
			AnimMonster.SetBool ( "Start", true );
			// PlayStartSound is never cleared, so the rise sound plays once per object even though
			// Start is set on every frame the player is in range.
			if ( !PlayStartSound ) {
			
				audio.PlayOneShot ( MonsterSounds[1] );
				PlayStartSound = true;
				
			}
		}
		if ( currentBaseState.nameHash == AnimIdle ) {
			GetComponent<BoxCollider2D> ( ).enabled = true;
		}
		else {
			GetComponent<BoxCollider2D> ( ).enabled = false;
		
		} 
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo ( 0 );
		if ( BossTentacle ) {
			TimeTentacleCount += Time.deltaTime;
			if ( TimeTentacleCount >= TimeTentacleStart ) {
				if ( !PlayStartSound ) {
				
					audio.PlayOneShot ( MonsterSounds[1] );
					PlayStartSound = true;
					
				}
				AnimMonster.SetBool ( "Start", true );
				StartCoroutine ( "TimeAlive" );
			}
		
		}
		if ( MonsterLife <= 0 ) {
		
			// Exit is still false only on the first dying frame, so the death sound plays once
			// while this block repeats each frame until the object is destroyed.
			if ( !AnimMonster.GetBool ( "Exit"	 ) ) {
				audio.PlayOneShot ( MonsterSounds[0] );	
			}
			
			AnimMonster.SetBool ( "Exit", true );
			GetComponent<BoxCollider2D> ( ).enabled = false;
			GetComponent<Rigidbody2D> ( ).gravityScale = 0;
			
			StartCoroutine ( "DelayDestroy" );
			
		}
		
	}
	void OnTriggerEnter2D ( Collider2D coll ) {
		if ( coll.gameObject.tag == "Weapon" ) {
		if ( !CanTakeDamage ) {
		return;
		}
		var effectPos = transform.position;
			// The line runs from just above the tentacle to the player; if the first collider it
			// meets is tagged Weapon, the flare appears where the blade crossed, otherwise at the
			// tentacle's own position.
			RaycastHit2D HitCheck = Physics2D.Linecast ( new Vector3(transform.position.x,transform.position.y + 0.2f,0),Player.transform.position);
			if ( HitCheck.collider.tag == "Weapon" ) {
				effectPos = HitCheck.point;
			}
			Instantiate ( MagicFlare, effectPos , Quaternion.identity );
			MonsterLife -= Player.GetComponent<CharacterController> ( ).WeaponDamage;
			// Further hits are ignored for 0.15 s, and during that time Update flashes the sprite
			// red and white.
			CanTakeDamage = false;
			StartCoroutine ( "DelayDamage" ) ;
		}
	
	}
	IEnumerator DelayDamage ( ) {

	yield return new WaitForSeconds (  0.15f );
	
	CanTakeDamage = true;
		
	}
	IEnumerator DelayDestroy ( ) {

	yield return new WaitForSeconds (  DestroyTime );
	
	Destroy ( gameObject );
		
	}
	
	IEnumerator TimeAlive ( ) {

	yield return new WaitForSeconds (  TimeTentacleAlive );
	
	AnimMonster.SetBool ( "Exit", true );
	
	StartCoroutine ( "DelayDestroy" );
		
	}
	
}

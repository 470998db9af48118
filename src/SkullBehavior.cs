/*
 * Drives a bouncing skull enemy. It hops whenever its downward ray touches something, reverses
 * when a side ray hits, flashes while stunned after a weapon hit, and dies when MonsterLife runs
 * out. Update raycasts every frame, sets LeftHit, RightHit, Jumped and MovLeftRight, and moves the
 * object sideways. OnTriggerEnter2D applies the player's weapon damage and starts DelayDamage,
 * which restores walking and damage after 0.4 s. OnEnable records the position and OnDisable
 * restores it along with full life, so a re-enabled skull starts fresh.
 */
using UnityEngine;
using System.Collections;

public class SkullBehavior : MonoBehaviour {
	public bool Invisibility;
	private float maxMonsterLife;
	public AudioClip[] MonsterSounds;
	public GameObject Skull;
	private float timeColor = 0f;
	private GameObject Player;
	public bool Jumped = false;
	public Vector3 StartPosition;
	public Animator AnimMonster;
	private static int AnimIdleLeft = Animator.StringToHash("Base Layer.Idle");
	private AnimatorStateInfo currentBaseState;

	public int MonsterDamage = 1;
	public float MonsterLife = 10;
	public float RayDistance = 1f;
	public float JumpHigh  = 10;
	public float DestroyTime = .5f;
	public float MoveSpeed;
	public float MovUpDown;
	public float MovLeftRight;
	public bool CanWalk = true;
	public bool CanTakeDamage = true;
	public bool LeftHit;
	public bool RightHit;
	public GameObject MagicFlare;
	
	
	void Start () 
	{
		AnimMonster = GetComponentInChildren<Animator> ( ) ;
		maxMonsterLife = MonsterLife;
	}
	void OnEnable () 
	{
		StartPosition = transform.position;
		
	}
	void OnDisable () 
	{
		transform.position = StartPosition;
		MonsterLife = maxMonsterLife;
		CanTakeDamage = true;
		CanWalk = true;
	}
	 
	void Update () {
	
		Player = GameObject.FindGameObjectWithTag ( "Player" );
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo ( 0 );
		// The first child is hidden while Invisibility is set and the player's AllSee is false;
		// otherwise it is shown.
		if ( Invisibility && !Player.GetComponent<CharacterController> ( ).AllSee ) {
			transform.GetChild ( 0 ).gameObject.SetActive ( false );
		}
		else {
			transform.GetChild ( 0 ).gameObject.SetActive ( true );
		}
		if ( !CanTakeDamage && MonsterLife > 0 && transform.GetChild ( 0 ).gameObject.activeSelf ) {
			timeColor += timeColor + Time.deltaTime;
			if ( timeColor < 1 ) {
				Skull.GetComponent<SpriteRenderer> ( ).color = Color.red;
			}
			else if ( timeColor > 1  && timeColor < 2  ) {
				Skull.GetComponent<SpriteRenderer> ( ).color = Color.white;
			}
			else if ( timeColor > 2 ) {
				timeColor = 0;
			}
		}
		else if ( Skull != null && !Invisibility ) {
			Skull.GetComponent<SpriteRenderer> ( ).color = Color.white;
			
		
		}
		// All three rays are RayDistance long and start at the object's centre.
		RaycastHit2D hit = Physics2D.Raycast ( transform.position, -Vector2.up, RayDistance );
		RaycastHit2D hitL = Physics2D.Raycast ( transform.position, -Vector2.right, RayDistance );
		RaycastHit2D hitR = Physics2D.Raycast ( transform.position, Vector2.right, RayDistance );
		Debug.DrawRay ( transform.position, - Vector2.right, Color.red );
		Debug.DrawRay ( transform.position, Vector2.right, Color.blue );
		Debug.DrawRay ( transform.position, -Vector2.up, Color.green );
		 
		if ( hitL.collider != null ) {
			LeftHit = true;
		}
		else {
			LeftHit = false;
		}
		if ( hitR.collider != null ) {
			RightHit = true;
		}
		else {
			RightHit = false;
		}
		// Jumped blocks a second jump until the ground ray misses, once the skull is up.
		if ( hit.collider != null && !Jumped ) {
			audio.PlayOneShot ( MonsterSounds[0] );
			Jumped = true;
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.AddForce ( new Vector2 ( 0, 1 ) * JumpHigh );
		}
		else if ( hit.collider == null ) {
			Jumped = false;
		}
		// A left hit makes MovLeftRight negative, and Translate by Vector3.left times a negative
		// value moves right. For example, MoveSpeed 2 gives -2, so the skull moves 2 units per
		// second to the right.
		if ( LeftHit ) {
		MovLeftRight = -MoveSpeed;
		}
		if ( RightHit ) {
		MovLeftRight = MoveSpeed;
		}
		if ( Skull != null ) {
			// Positive MovLeftRight means moving left, and the sprite keeps its unflipped x scale.
			if ( MovLeftRight > 0 ) {
				Skull.transform.localScale = new Vector3 ( 0.73f, 0.72f, 1 );
			}
			else {
				Skull.transform.localScale = new Vector3 ( -0.73f, 0.72f, 1 );
			} 
	    }
		if (CanWalk ) {
			transform.Translate ( Vector3.left * MovLeftRight * Time.deltaTime );
		}
		// Destroying Skull makes it compare equal to null from the next frame, so this block runs
		// once. The Die bool check also limits the death sound to one play.
		if (MonsterLife <= 0 && Skull != null ) {
			if ( !AnimMonster.GetBool ( "Die"	 ) ) {
				audio.PlayOneShot ( MonsterSounds[2] );	
			}
			AnimMonster.SetBool ( "Die", true );
			CanWalk = false;
			Destroy ( Skull );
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
			RaycastHit2D HitCheck = Physics2D.Linecast ( new Vector3(transform.position.x,transform.position.y + 0.1f,0),Player.transform.position);
			if ( HitCheck.collider.tag == "Weapon" ) {
				effectPos = HitCheck.point;
			}
			Instantiate ( MagicFlare, effectPos , Quaternion.identity );
			audio.PlayOneShot ( MonsterSounds[1] );
			MonsterLife -= Player.GetComponent<CharacterController> ( ).WeaponDamage;
			// Walking stops while the skull is stunned, and DelayDamage restores both flags
			// together.
			CanWalk = false;
			CanTakeDamage = false;
			StartCoroutine ( "DelayDamage" ) ;
		}
	
	}
	IEnumerator DelayDamage ( ) {

	yield return new WaitForSeconds (  0.4f );
	
	CanTakeDamage = true;
	CanWalk = true;
		
	}
	IEnumerator DelayDestroy ( ) {

	yield return new WaitForSeconds (  DestroyTime );
	
	Destroy ( gameObject );
		
	}
}

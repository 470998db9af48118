/*
 * A ghost enemy that waits until the player comes within DistanceToSee, then drifts along x toward
 * the player, slowed to half speed for a second after touching them. Weapon hits lower life, stop
 * the chase and give 0.4 s of invulnerability with a red flash. At zero life it plays its die
 * animation, disables its box collider and is destroyed after DestroyTime. OnEnable records its
 * position and OnDisable puts it back there, so a deactivated ghost restarts where it was placed.
 */
using UnityEngine;
using System.Collections;

public class DCGhost : MonoBehaviour {
	public AudioClip[] MonsterSounds;
	public bool CanWalk;
	public float MoveSpeed = 1f;
	public float MoveLeftMax;
	public float MoveRightMax;
	public bool MoveLeft = true;
	public bool MoveRight;
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	private GameObject Player;
	public Vector3 StartPosition;
	private float TimeCount;
	
	/// <summary>
	/// Update rewrites MoveSpeed from this every frame, so changing MoveSpeed at runtime has no
	/// lasting effect.
	/// </summary>
	private float MoveSpeedStart;
	private static int AnimWalk = Animator.StringToHash("Base Layer.WalkDCGhost");
	public GameObject MagicFlare;
	public float MonsterLife = 1f;
	private float timeColor;
	public float MonsterDamage = 10f;
	public float DestroyTime = 0.5f;
	public float DistanceToSee = 1f;
	public bool CanTakeDamage = true;
	/// <summary>
	/// Starting true with TimeCount at 0 means the ghost moves at half speed for its first second.
	/// </summary>
	private bool  ColliderPlayer = true;
	
	void Start () {
		AnimMonster = GetComponentInChildren<Animator>();
		MoveSpeedStart = MoveSpeed;
		
		
	}
	
	void OnEnable() {
		// Cleared so a re-enabled ghost waits for the player again.
		CanWalk = false;
		StartPosition = transform.position;
			
	}
	
	void OnDisable() {
		transform.position = StartPosition;
		CanTakeDamage = true;
	}
	void Update () {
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
		
		TimeCount += Time.deltaTime;
		if(TimeCount > 1f){
			ColliderPlayer = false;	
		}
		
		//diminui a velocidade pois colidiu com player
		if(ColliderPlayer == true){
			MoveSpeed = MoveSpeedStart/2;
		}else{
			MoveSpeed = MoveSpeedStart;	
		}
		
		// The flash and speed code above run even with no player; movement and death handling do
		// not.
		Player = GameObject.FindGameObjectWithTag("Player");
			if(Player == null){	
				return;
		}
		
		float dist = Vector3.Distance(transform.position, Player.transform.position);
		// CanWalk is never cleared here by distance, so once seen the ghost keeps chasing even if
		// the player moves away.
		if(dist < DistanceToSee && MonsterLife > 0){
			CanWalk =true;
		}
		
		
		
		
		if(CanWalk == true){
			// Walk is never set back to false in this class, so this sound plays only when the
			// chase first begins.
			if (AnimMonster.GetBool("Walk") == false) {
				audio.PlayOneShot(MonsterSounds[0]);
			}
				
				AnimMonster.SetBool ("Walk", true);
			
			// currentBaseState is read further down, so this compares against the previous frame's
			// state.
			if (currentBaseState.nameHash == AnimWalk) {
			
					//movendo até o Player
					if(transform.position.x > Player.transform.position.x){
						transform.localScale = new Vector3(1,1,1);
						
					}else{
						transform.localScale = new Vector3(-1,1,1);
					}
			
			
					float step =  MoveSpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(Player.transform.position.x,transform.position.y,transform.position.z), step);
			}
		}
		
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		
		if(MonsterLife <= 0){
			
			if (AnimMonster.GetBool("Die") == false) {
				audio.PlayOneShot(MonsterSounds[1]);
			}
			AnimMonster.SetBool ("Die", true);
			CanWalk = false;
			
			GetComponent<BoxCollider2D>().enabled = false;
			
			// This runs every frame while dead, so the coroutine starts again each frame until the
			// first one destroys the object.
			StartCoroutine("DelayDestroy");
			
		}

	}
	void OnTriggerEnter2D (Collider2D coll) {
		if(CanTakeDamage == false){
			return;	
		}
		if (coll.gameObject.tag == "Weapon") {

			Vector3 hit_pos = Vector3.zero;
			RaycastHit2D hit = Physics2D.Linecast(transform.position, coll.transform.position);
			if(hit.collider != null){
				if(hit.collider.tag == "Weapon"){
					hit_pos = hit.point;
					Instantiate(MagicFlare, hit_pos, Quaternion.identity);
				}
			}
			MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
			audio.PlayOneShot(MonsterSounds[2]);
			CanWalk = false;
			CanTakeDamage = false;
			
			StartCoroutine("DelayDamage");
		}
		
		// Each player contact restarts the one-second half-speed window.
		if(coll.gameObject.tag == "Player"){
			ColliderPlayer = true;	
			TimeCount = 0;
		}
	}
	IEnumerator DelayDamage() {
		yield return new WaitForSeconds (0.4f);
		CanTakeDamage = true;
		// The chase resumes when the invulnerable window ends.
		CanWalk = true;
	}
	
	IEnumerator DelayDestroy() {
		yield return new WaitForSeconds (DestroyTime);
		Destroy(gameObject);
	}
}

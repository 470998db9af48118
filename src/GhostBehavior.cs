/*
 * Drives a ghost enemy that walks toward the player once they are within DistanceToSee. After
 * about three seconds of walking it stops and requests an attack animation, and the start of that
 * animation fires a delayed projectile. Update reads the Animator state each frame, and the
 * coroutines turn CanWalk and CanTakeDamage back on after fixed delays. A weapon hit subtracts the
 * player's WeaponDamage and makes the sprite blink, and at zero life the ghost plays its death
 * animation and is destroyed after DestroyTime.
 */
using UnityEngine;
using System.Collections;

public class GhostBehavior : MonoBehaviour 
{
	public float MonsterLife = 1;
	public float MonsterDamage = 10;
	public AudioClip[] MonsterSounds;
	public float DestroyTime = 0.5f;
	public bool CanTakeDamage = true;
	public float DistanceToSee = 1;
	public GameObject GhostShot;
	public GameObject Shot;
	public float TimeToAttack;
	public bool CanWalk;
	public float MoveSpeed = 1;
	private bool attacked;
	private float timeColor;
	
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	private GameObject Player;
	public Vector3 StartPosition;

	/// <summary>
	/// This is a full-path hash, compared with AnimatorStateInfo.nameHash to tell when the Attack
	/// state is playing.
	/// </summary>
	static int AttackNormal = Animator.StringToHash("Base Layer.Attack");

	public GameObject MagicFlare;
	private float maxMonsterLife;
	void Start () 
	{
		AnimMonster = GetComponentInChildren <Animator>();
		maxMonsterLife = MonsterLife;
	}

	void OnEnable()
	{
		CanWalk = false;
		StartPosition = transform.position;
	}
	/// <summary>
	/// Restores position, life and the end of a hit's grace, so disabling and re-enabling the
	/// object respawns the ghost fresh.
	/// </summary>
	void OnDisable()
	{
		transform.position = StartPosition;
		MonsterLife = maxMonsterLife;
		CanTakeDamage = true;
	}

	// Update is called once per frame
	void Update () 
	{

		if(!GameObject.FindGameObjectWithTag("Player"))
		{
			return;
		}
		// TimeToAttack only grows while walking, so an attack is requested after about three
		// seconds of walking. Walking then stays off until DelayShot or DelayDamage turns it back
		// on.
		if(TimeToAttack >= 3)
		{
			attacked = false;
			AnimMonster.SetBool("Attack",true);
			TimeToAttack = 0;
			CanWalk = false;
		}

		// currentBaseState comes from the previous frame because it is refreshed further down.
		// attacked limits each attack to one DelayShot and is cleared when the next attack is
		// requested.
		if(currentBaseState.nameHash == AttackNormal && !attacked)
		{
			StartCoroutine("DelayShot");
			attacked = true;
			AnimMonster.SetBool("Attack",false);
		}
		Player = GameObject.FindGameObjectWithTag("Player");
		if(!CanTakeDamage && MonsterLife > 0)
		{
			timeColor += timeColor + Time.deltaTime;
			
			if(timeColor < 1)
			{
				gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.red;
			}else if(timeColor > 1 && timeColor < 2)
			{
				gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.white;
			}else if(timeColor > 2)
			{
				timeColor = 0;
			}
		}else
		{
			gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.white;
		}
		
		float distance = Vector3.Distance(transform.position, Player.transform.position);

		// Walking starts only when the player is in range, the ghost is alive and outside hit
		// grace, and no attack is pending.
		if(distance < DistanceToSee && MonsterLife > 0 && CanTakeDamage && !AnimMonster.GetBool("Attack"))
		{
			CanWalk = true;
		}


		if(CanWalk)
		{
			TimeToAttack += Time.deltaTime;
			// The walk sound plays only on the frame the Walk bool turns on.
			if(!AnimMonster.GetBool("Walk"))
			{
				audio.PlayOneShot(MonsterSounds[0]);
			}
			AnimMonster.SetBool("Walk",true);
			// Mirroring the x scale turns the ghost to face the player.
			if(transform.position.x > Player.transform.position.x)
			{
				transform.localScale = new Vector3(-1,1,1);
			}
			else
			{
				transform.localScale = new Vector3(1,1,1);	
			}
			float step = MoveSpeed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, step);
		}
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);

		// This block repeats every frame while the ghost is dead, and the Die bool keeps the death
		// sound to a single play.
		if(MonsterLife <= 0)
		{
			if(!AnimMonster.GetBool("Die"))
			{
				audio.PlayOneShot(MonsterSounds[1]);
			}
			AnimMonster.SetBool("Die", true);
			CanWalk = false;
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Rigidbody2D>().gravityScale = 0;
			StartCoroutine("DelayDestroy");
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!CanTakeDamage)
		{
			return;
		}
		if(coll.gameObject.tag == "Weapon")
		{

			Vector3 contactPoint = Vector3.zero;
			
			// A line from the ghost to the player finds the weapon's collider to place the flare;
			// if no weapon lies on that line, no flare is spawned.
			RaycastHit2D Contact = Physics2D.Linecast(new Vector3(transform.position.x, transform.position.y, 0), Player.transform.position);
			
			if(Contact.collider != null && Contact.collider.tag == "Weapon")
			{
				contactPoint = Contact.point;
				Instantiate(MagicFlare, contactPoint, Quaternion.identity);
			}
			
			
			MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
			audio.PlayOneShot(MonsterSounds[2]);
			CanWalk = false;
			CanTakeDamage = false;
			StartCoroutine("DelayDamage");
		}
	}
	
	IEnumerator DelayDamage()
	{
		yield return new WaitForSeconds(.4f);
		CanTakeDamage = true;
		if(currentBaseState.nameHash != AttackNormal)
		{
			CanWalk = true;
		}
	}
	
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(DestroyTime);
		Destroy(gameObject);
	}
	
	IEnumerator DelayShot()
	{
		yield return new WaitForSeconds(.3f);
		Instantiate(GhostShot, Shot.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1f);
		CanWalk = true;
	}
}

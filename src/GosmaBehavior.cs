/*
 * Drives a slime enemy that patrols left or right, turning back at colliders tagged Finish, and
 * moves only during the second half of each walk-animation cycle. Its attack depends on
 * CurrentDificult. Each mode waits for its cooldown, checks range and that the slime faces the
 * player, and then requests its attack animation. Once that state is playing, it applies the
 * attack's effect, which is a collider change or a shot, and resets the cooldown. Weapon hits
 * subtract the player's WeaponDamage and pause both the cooldown and walking for 0.4 s. At zero
 * life the slime dies and is destroyed after DestroyTime.
 */
using UnityEngine;
using System.Collections;

public class GosmaBehavior : MonoBehaviour 
{
	public EnemyDificult CurrentDificult;
	public float MonsterLife = 1;
	public float MonsterDamage = 10;
	public AudioClip[] MonsterSounds;
	public float DestroyTime = 0.5f;
	public bool CanTakeDamage = true;
	public float DistanceToSee = 1;
	private float timeColor;
	public bool CanWalk;
	public float MoveSpeed = 1;
	public bool MoveLeft = true;
	public bool MoveRight;
	public float TimetoWalk;
	private float TimeToNextAttack;
	public bool isground;
	public GameObject Shot;
	private bool playWalkSound;
	
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	private GameObject Player;
	private Vector3 StartPosition;

	static int AttackNormal1 = Animator.StringToHash("Base Layer.Attack1");
	static int AttackNormal2 = Animator.StringToHash("Base Layer.Attack2");
	static int AttackNormal3 = Animator.StringToHash("Base Layer.Attack3");
	static int AttackNormal4 = Animator.StringToHash("Base Layer.Attack4");
	static int AnimJump = Animator.StringToHash("Base Layer.Jump");
	static int AnimWalk = Animator.StringToHash("Base Layer.Walk");
	static int AnimIdle = Animator.StringToHash("Base Layer.Idle");
	static int AnimBall = Animator.StringToHash("Base Layer.Ball");

	public GameObject MagicFlare;
	private float maxMonsterLife;
	void Start () 
	{
		AnimMonster = GetComponentInChildren <Animator>();
		maxMonsterLife = MonsterLife;
	}

	void OnEnable()
	{
		StartPosition = transform.position;
	}
	/// <summary>
	/// Restores position, life and the end of a hit's grace, so re-enabling the object respawns
	/// the slime fresh.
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
		// The cooldown only advances outside hit grace, so each hit pushes back the next attack.
		if(CanTakeDamage)
		{
			TimeToNextAttack += Time.deltaTime;
		}
		AnimMonster.SetBool("Ground",isground);
		RaycastHit2D Top = Physics2D.Raycast(transform.position, Vector2.up, 1);
		// A 0.1-unit downward ray sets the ground flag that is fed to the Animator, and the two
		// side rays detect turn-around markers.
		RaycastHit2D Contact = Physics2D.Raycast(transform.position, -Vector2.up, .1f);
		RaycastHit2D FrontLeft = Physics2D.Raycast(transform.position, -Vector2.right, .1f);
		RaycastHit2D FrontRight = Physics2D.Raycast(transform.position, Vector2.right, .1f);
		if(Contact)
		{
			isground = true;
		}
		else
		{
			isground = false;
		}
		
		if(!CanTakeDamage && MonsterLife > 0)
		{
			timeColor += timeColor + Time.deltaTime;
			
			if(timeColor < 1)
			{
				transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.red;
			}else if(timeColor > 1 && timeColor < 2)
			{
				transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			}else if(timeColor > 2)
			{
				timeColor = 0;
			}
		}else
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
		}
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Player == null)
		{
			return;
		}
		// Each difficulty sets its own cooldown and sight range: Normal waits 1 s with range
		// DistanceToSee, Medium 1 s with 2x range, Hard 2 s with 4x range.
		if(CurrentDificult == EnemyDificult.Normal)
		{
			if(TimeToNextAttack > 1)
			{
				float distance = Vector3.Distance(transform.position, Player.transform.position);
				if(distance < DistanceToSee)
				{
					// This is the facing test. A scale x of 1 faces left, so the player must be to
					// the left; a scale x of -1 faces right, so the player must be to the right.
					// The exact float compares hold because Update writes only exactly 1 or -1.
					if(transform.localScale.x == 1 && transform.position.x > Player.transform.position.x || transform.localScale.x == -1 && transform.position.x < Player.transform.position.x)
					{
						AnimMonster.SetBool("Attack1",true);
						CanWalk = false;
					}
				}
				// currentBaseState here is last frame's state, read at the end of Update, so the
				// effect starts once the Animator has entered Attack1. Clearing Attack1 and
				// resetting the cooldown keep it to one attack per cooldown.
				if(currentBaseState.nameHash == AttackNormal1)
				{
					audio.PlayOneShot(MonsterSounds[2]);
					// Raises the collider during the Normal attack. The else branch drops it back to
					// 0.1.
					GetComponent<BoxCollider2D>().center = new Vector2(0,.26f);
					CanWalk = false;
					AnimMonster.SetBool("Attack1",false);
					AnimMonster.SetBool("Walk",false);
					TimeToNextAttack = 0;
				}else if( MonsterLife > 0)
				{
					CanWalk = true;
					GetComponent<BoxCollider2D>().center = new Vector2(0,.1f);
				}
			}
		}
		if(CurrentDificult == EnemyDificult.Hard)
		{
			if(TimeToNextAttack > 2)
			{
				float distance = Vector3.Distance(transform.position, Player.transform.position);
				if(distance < DistanceToSee * 4)
				{
					if(transform.localScale.x == 1 && transform.position.x > Player.transform.position.x || transform.localScale.x == -1 && transform.position.x < Player.transform.position.x)
					{
						AnimMonster.SetBool("Attack3",true);
						CanWalk = false;
					}
				}
				
				if(currentBaseState.nameHash == AttackNormal3)
				{
					audio.PlayOneShot(MonsterSounds[2]);
					// The shot spawns 0.12 above the slime at z 0, and this file gives it no
					// velocity.
					Instantiate(Shot, new Vector3(transform.position.x, transform.position.y + .12f, 0), Quaternion.identity);
					CanWalk = false;
					AnimMonster.SetBool("Attack3",false);
					AnimMonster.SetBool("Walk",false);
					TimeToNextAttack = 0;
				}else if(MonsterLife > 0)
				{
					CanWalk = true;
				}
			}
		}
		
		if(CurrentDificult == EnemyDificult.Medium)
		{
			if(TimeToNextAttack > 1)
			{
				float distance = Vector3.Distance(transform.position, Player.transform.position);
				if(distance < DistanceToSee * 2)
				{
					if(transform.localScale.x == 1 && transform.position.x > Player.transform.position.x || transform.localScale.x == -1 && transform.position.x < Player.transform.position.x)
					{
						AnimMonster.SetBool("Attack2",true);
						CanWalk = false;
					}
				}
				if(currentBaseState.nameHash == AttackNormal2)
				{
					audio.PlayOneShot(MonsterSounds[2]);
					// During the Medium attack the collider widens to 0.4 and shifts 0.16 to the
					// left; the else branch restores a centered 0.18 by 0.18 box.
					GetComponent<BoxCollider2D>().size = new Vector2(.4f,.18f);
					GetComponent<BoxCollider2D>().center = new Vector2(-0.16f,.1f);
					CanWalk = false;
					AnimMonster.SetBool("Attack2",false);
					AnimMonster.SetBool("Walk",false);
					TimeToNextAttack = 0;
				}
				else if (MonsterLife > 0)
				{
					CanWalk = true;
					GetComponent<BoxCollider2D>().size = new Vector2(.18f,.18f);
					GetComponent<BoxCollider2D>().center = new Vector2(0,.1f);
				}
			}
		}
		
		// A Finish-tagged collider on either side reverses the patrol. If both rays hit, the right
		// check runs last, so the slime moves left.
		if(FrontLeft.collider != null && FrontLeft.collider.tag == "Finish")
		{
			MoveLeft = false;
			MoveRight = true;
		}
		if(FrontRight.collider != null && FrontRight.collider.tag == "Finish")
		{
			MoveLeft = true;
			MoveRight = false;
		}
		if(CanWalk && CanTakeDamage)
		{
			TimetoWalk += Time.deltaTime;
			AnimMonster.SetBool("Walk",true);
			if(MoveLeft)
			{
				transform.localScale = new Vector3(1,1,1);
				// Walk cycle: with a state length of 1 s, the slime stands still while TimetoWalk
				// is up to 0.5 s, moves from 0.5 s to 1 s, and then TimetoWalk resets.
				// playWalkSound clears during the still half, so the sound plays once per step.
				if(TimetoWalk > currentBaseState.length/2)
				{
					if(!playWalkSound)
					{
						playWalkSound = true;
						audio.PlayOneShot(MonsterSounds[2]);
					}
					transform.position += new Vector3(-MoveSpeed,0,0)*Time.deltaTime;
					if(TimetoWalk >= currentBaseState.length)
					{
						TimetoWalk = 0;
					}
				}else
				{
					playWalkSound = false;
				}
			}else if(MoveRight)
			{
				transform.localScale = new Vector3(-1,1,1);
				if(TimetoWalk > currentBaseState.length/2)
				{
					if(!playWalkSound)
					{
						playWalkSound = true;
						audio.PlayOneShot(MonsterSounds[2]);
					}
					transform.position += new Vector3(MoveSpeed,0,0)*Time.deltaTime;
					if(TimetoWalk >= currentBaseState.length)
					{
						TimetoWalk = 0;
					}
				}else
				{
					playWalkSound = false;
				}
			}
		}
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		// This block runs every frame while the slime is dead, and the Die bool limits the death
		// sound to one play.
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
			
			Vector3 contactPoint = transform.position;
			
			// The line starts 0.2 above the slime's origin and runs toward the player to find the
			// weapon's contact point.
			RaycastHit2D Contact = Physics2D.Linecast(new Vector3(transform.position.x, transform.position.y + .2f, 0), Player.transform.position);
			if(Contact.collider != null && Contact.collider.tag == "Weapon")
			{
				contactPoint = Contact.point;
			}
			// The flare is spawned on every hit. With no weapon on the line it appears on the
			// slime.
			Instantiate(MagicFlare, contactPoint, Quaternion.identity);
			
			MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;
			audio.PlayOneShot(MonsterSounds[0]);
			// Clearing CanTakeDamage also pauses TimeToNextAttack and walking until DelayDamage
			// ends 0.4 s later.
			CanTakeDamage = false;
			StartCoroutine("DelayDamage");
		}
	}
	
	IEnumerator DelayDamage()
	{
		yield return new WaitForSeconds(.4f);
		CanTakeDamage = true;
		CanWalk = true;
	}
	
	/// <summary>
	/// The death animation gets DestroyTime seconds before the object is destroyed.
	/// </summary>
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(DestroyTime);
		Destroy(gameObject);
	}
}

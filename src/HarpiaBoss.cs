/*
 * Runs a harpy boss through flags checked in Update. After a 2 s start delay it flies to
 * RightPosition, and every 5 s without an attack it either swoops or fires three feather shots. A
 * swoop goes to the nearer attack point, waits 0.5 s, and dashes across to the opposite one. It
 * then sets Attacked, which sends the boss back to the nearer rest position. Weapon hits subtract
 * the player's WeaponDamage and give 0.5 s of grace. At zero life the boss spawns five rounds of
 * poof effects, drops BossItem, flags the player's CharacterController and removes itself.
 */
using UnityEngine;
using System.Collections;

public class HarpiaBoss : MonoBehaviour 
{
	public GameObject Player;
	public float HarpiaLife = 1000;
	public bool CanTakeDamage = true;
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	public bool Attacked;
	public bool attacking;
	public Vector3 LeftPosition, RightPosition;
	public Vector3 LeftAttack, RightAttack;
	private bool moveLeft, moveRight;
	private bool moveLeftAttack, moveRightAttack;
	private bool moveStartLeftAttack, moveStartRightAttack;
	private float TimeNextAttack;
	public GameObject PenaShot, Shot;
	public AudioClip[] Audios;
	private float timeColor;
	public GameObject MagicFlare;
	private float TimeNextDead;
	private float CountDeadExplosion;
	public GameObject AnimationPoof;
	private Vector3 velocity = Vector3.zero;
	public float dampTime = 1f;
	public GameObject PenaPoof;
	public GameObject BossItem;

	/// <summary>
	/// These hashes are compared with nameHash: the walk state loops its sound, and the plane state
	/// clears Attack1.
	/// </summary>
	static int animWalk = Animator.StringToHash("Base Layer.Harpia_Walk");
	static int animPlane = Animator.StringToHash("Base Layer.HarpiaPlane");

	void Start () 
	{
		AnimMonster = GetComponentInChildren <Animator>();
		StartCoroutine("StartPosition");
	}

	void Update()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Player == null)
		{
			StartCoroutine("DelayDestroy");
		}
		// Clip 3 is assigned, and Play runs only when the source is not already playing, so the
		// sound loops across frames for as long as the walk state lasts.
		if(currentBaseState.nameHash == animWalk)
		{
			gameObject.GetComponent<AudioSource>().clip = Audios[3];
			if(!audio.isPlaying)
			{
				audio.Play();
			}
		}
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		if(currentBaseState.nameHash == animPlane)
		{
			AnimMonster.SetBool("Attack1",false);
		}
		TimeNextAttack += Time.deltaTime;
		// attacking blocks a new choice until the current attack ends. Attack2 clears it itself,
		// and swoops clear it through Attacked.
		if(TimeNextAttack >= 5 && !attacking)
		{
			attacking = true;
			// Random.Range(0,100) on ints returns 0 to 99, so 51 to 99 (49 of 100 values) choose
			// the swoop and the rest choose Attack2.
			if(Random.Range(0,100) > 50)
			{
				// The swoop starts on the side the boss is closer to; from near LeftPosition it
				// flies to LeftAttack.
				float distanceToLeft = Vector3.Distance(transform.position, LeftPosition);
				float distanceToRight = Vector3.Distance(transform.position, RightPosition);
				if(distanceToLeft < distanceToRight)
				{
					moveLeftAttack = true;
				}else
				{
					moveRightAttack = true;
				}
			}else
			{
				StartCoroutine("Attack2");
			}
		}
		// The dash end sets Attacked, which resets the timer and sends the boss to the nearer rest
		// spot.
		if(Attacked)
		{
			attacking = false;
			TimeNextAttack = 0;
			float distanceToLeft = Vector3.Distance(transform.position, LeftPosition);
			float distanceToRight = Vector3.Distance(transform.position, RightPosition);
			if(distanceToLeft < distanceToRight)
			{
				moveLeft = true;
				Attacked = false;
			}else
			{
				moveRight = true;
				Attacked = false;
			}
		}
		// These moves share one velocity with the other SmoothDamp moves, and each ends within 0.1
		// units of its target. Facing is set on the first child: -1 at the left spot and 1 at the
		// right.
		if(moveLeft)
		{
			transform.position = Vector3.SmoothDamp(transform.position, LeftPosition,ref velocity, dampTime);
			float distanceToLeft = Vector3.Distance(transform.position, LeftPosition);
			if(distanceToLeft < 0.1f)
			{
				moveLeft = false;
			}
			gameObject.transform.GetChild(0).transform.localScale = new Vector3(-1,1,1);
		}
		if(moveRight)
		{
			transform.position = Vector3.SmoothDamp(transform.position, RightPosition,ref velocity, dampTime);
			float distanceToRight = Vector3.Distance(transform.position, RightPosition);
			if(distanceToRight < 0.1f)
			{
				moveRight = false;
			}
			gameObject.transform.GetChild(0).transform.localScale = new Vector3(1,1,1);
		}
		if(moveLeftAttack)
		{
			// Half the damp time makes the approach to the attack point faster than the return to
			// rest.
			transform.position = Vector3.SmoothDamp(transform.position, LeftAttack,ref velocity, dampTime/2);
			float distanceToAttack = Vector3.Distance(transform.position, LeftAttack);
			AnimMonster.SetBool("Plane",true);
			AnimMonster.SetBool("Attack1",true);
			if(distanceToAttack < 0.1f)
			{
				moveLeftAttack = false;
				AnimMonster.SetBool("Plane",false);
				StartCoroutine("StartLeftAttack");
			}
		}
		if(moveRightAttack)
		{
			transform.position = Vector3.SmoothDamp(transform.position, RightAttack,ref velocity, dampTime/2);
			float distanceToAttack = Vector3.Distance(transform.position, RightAttack);
			AnimMonster.SetBool("Plane",true);
			AnimMonster.SetBool("Attack1",true);
			if(distanceToAttack < 0.1f)
			{
				moveRightAttack = false;
				AnimMonster.SetBool("Plane",false);
				StartCoroutine("StartRightAttack");
			}
		}
		// The dash uses a fifth of dampTime and crosses from LeftAttack to RightAttack; the next
		// block does the reverse.
		if(moveStartLeftAttack)
		{
			transform.position = Vector3.SmoothDamp(transform.position, RightAttack,ref velocity, dampTime/5);
			float distanceToAttack = Vector3.Distance(transform.position, RightAttack);
			if(distanceToAttack < 0.1f)
			{
				moveStartLeftAttack = false;
				AnimMonster.SetBool("Attacking2",false);
				Attacked = true;
			}
		}
		if(moveStartRightAttack)
		{
			transform.position = Vector3.SmoothDamp(transform.position, LeftAttack,ref velocity, dampTime/5);
			float distanceToAttack = Vector3.Distance(transform.position, LeftAttack);
			if(distanceToAttack < 0.1f)
			{
				moveStartRightAttack = false;
				AnimMonster.SetBool("Attacking2",false);
				Attacked = true;
			}
		}
		
		if(!CanTakeDamage && HarpiaLife > 0)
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
		// While the boss is dead, one round of effects spawns every 0.2 s. In the same tick as the
		// fifth round, CreateItem starts and the count moves to 6, which stops further rounds.
		if(HarpiaLife <= 0)
		{
			TimeNextDead += Time.deltaTime;
			if(TimeNextDead > .2f)
			{
				
				if(CountDeadExplosion < 5)
				{
					Instantiate(AnimationPoof, new Vector3(transform.position.x + Random.Range(-.2f,.2f), transform.position.y + Random.Range(-.1f,.5f),0), Quaternion.identity);
					GameObject Poof = Instantiate(PenaPoof, transform.position, Quaternion.identity) as GameObject;
					Poof.GetComponent<StatuaEventoExplo>().StartEvento = true;
					CountDeadExplosion ++;
					audio.PlayOneShot(Audios[4]);
					audio.PlayOneShot(Audios[2]);
				}
				if(CountDeadExplosion == 5)
				{
					StartCoroutine("CreateItem");
					CountDeadExplosion++;
				}
				TimeNextDead = 0;	
			}
			// These lines run every frame while the boss is dead, so DelayDestroy is started each
			// frame. The earliest one hides the sprite and mutes audio after 1.3 s and destroys
			// the boss 2.8 s after death began.
			GetComponent<BoxCollider2D>().enabled = false;
			Player.GetComponent<CharacterController>().KilledHarpiaBoss = true;
			StartCoroutine("DelayDestroy");
		}
	}
	
	IEnumerator StartPosition()
	{
		yield return new WaitForSeconds(2);
		gameObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = 1;
		moveRight = true;
	}
	
	IEnumerator StartLeftAttack()
	{
		yield return new WaitForSeconds(.5f);
		audio.PlayOneShot(Audios[0]);
		AnimMonster.SetBool("Attacking2",true);
		moveStartLeftAttack = true;
	}
	
	IEnumerator StartRightAttack()
	{
		yield return new WaitForSeconds(.5f);
		audio.PlayOneShot(Audios[0]);
		AnimMonster.SetBool("Attacking2",true);
		moveStartRightAttack = true;
	}
	
	/// <summary>
	/// Three shots fire 0.8 s apart after a 0.5 s windup, and each is skipped if the boss has died.
	/// The coroutine then resets attacking and the timer directly, without any movement.
	/// </summary>
	IEnumerator Attack2()
	{
		AnimMonster.SetBool("Attack2",true);
		yield return new WaitForSeconds(.5f);
		if(HarpiaLife > 0)
		{
			audio.PlayOneShot(Audios[1]);
			Instantiate(PenaShot, Shot.transform.position, Quaternion.identity);
		}
		yield return new WaitForSeconds(.8f);
		if(HarpiaLife > 0)
		{
			audio.PlayOneShot(Audios[1]);
			Instantiate(PenaShot, Shot.transform.position, Quaternion.identity);
		}
		yield return new WaitForSeconds(.8f);
		if(HarpiaLife > 0)
		{
			audio.PlayOneShot(Audios[1]);
			Instantiate(PenaShot, Shot.transform.position, Quaternion.identity);
		}
		yield return new WaitForSeconds(.25f);
		AnimMonster.SetBool("Attack2",false);
		attacking = false;
		TimeNextAttack = 0;
	}
	
	IEnumerator DelayDamage()
	{
		yield return new WaitForSeconds(.5f);
		CanTakeDamage = true;
	}	
	
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(1.3f);
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		gameObject.GetComponent<AudioSource>().enabled = false;
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}

	IEnumerator CreateItem()
	{
		yield return new WaitForSeconds(1f);
		// BossItem spawns at a fixed world position, not at the boss.
		Instantiate(this.BossItem, new Vector3(-48.69359f, 3.725235f, 0), Quaternion.identity);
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
			
			// A line from the boss to the player finds the weapon collider for the flare; if it
			// hits no weapon, there is no flare.
			RaycastHit2D Contact = Physics2D.Linecast(new Vector3(transform.position.x, transform.position.y , 0), Player.transform.position);
			
			if(Contact.collider != null && Contact.collider.tag == "Weapon")
			{
				contactPoint = Contact.point;
				Instantiate(MagicFlare, contactPoint, Quaternion.identity);
			}
			HarpiaLife -= Player.GetComponent<CharacterController>().WeaponDamage;
			audio.PlayOneShot(Audios[2]);
			CanTakeDamage = false;
			StartCoroutine("DelayDamage");
		}
	}
}

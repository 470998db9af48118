/*
 * Drives a dragon boss that paces between MoveLeftMax and MoveRightMax, loses 5 life per weapon
 * hit or stomp, and answers hits by entering a heated state and, at 45 life or less, breathing
 * three fireballs. Update reads the Animator's current base-layer state every frame and switches
 * behaviour on it, while the coroutines reopen damage and walking after short delays.
 * CanTakeDamage and CanWalk are the shared gates that the collision handlers close and the
 * coroutines open again.
 */
using UnityEngine;
using System.Collections;

public class BossDragon : MonoBehaviour
{
	public float MonsterLife = 10;
	public float MonsterDamage = 10;
	public bool CanTakeDamage = true;
	private bool CanWalk = true;
	public float MoveSpeedStart = 1;
	public bool MoveLeft = true;
	public float MoveLeftMax;
	public float MoveRightMax;
	private float MoveSpeed;
	public bool MoveRight;
	public bool CancelJumpHit;
	public float fireball1;
	public float fireball2;
	public float fireball3;
	public bool AttackTeste;
	public bool roar = true;
	public AudioClip[] AudiosBoss;
	//0 hit,1hit,2roar,3die,4fire,5heat
	public GameObject FireBall;
	public GameObject DeadEffect;
	
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
	static int AnimHit = Animator.StringToHash("Base Layer.Hit");
	static int AnimIdle = Animator.StringToHash("Base Layer.Idle");
	static int AnimHeat = Animator.StringToHash("Base Layer.Heat");
	static int AnimAttackFireBall = Animator.StringToHash("Base Layer.AttackFireBall");
	static int AnimAWalk= Animator.StringToHash("Base Layer.Walk");
	private int countHeat = 0;

    void Start()
    {
        AnimMonster = GetComponentInChildren<Animator>();
        MoveSpeed = MoveSpeedStart;
    }
    void Update()
    {
        AnimMonster.SetBool("Roar", roar);

        // While roaring the rest of Update is skipped; DelayRoar clears roar after 2 seconds.
        if (roar)
        {
            StartCoroutine("DelayRoar");
            audio.clip = AudiosBoss[2];
            if (!audio.isPlaying)
                audio.Play();
            return;
        }
		if (AttackTeste)
		{
			StartCoroutine ("CreateFireBall");
			AttackTeste = false;
			AnimMonster.SetBool("AttackFire", true);
		}
		
		if (CanWalk)
		{
			AnimMonster.SetBool("Walk", true);
			// A scale x of 1 faces left and -1 faces right; each turn at a limit adds one to
			// countHeat.
			if (transform.position.x > MoveLeftMax && MoveLeft)
			{
				transform.localScale = new Vector3(1,1,1);
				transform.position += new Vector3(-MoveSpeed,0,0) * Time.deltaTime;
			}
			else
				if (transform.position.x < MoveLeftMax && MoveLeft)
			{
                MoveLeft = false;
				MoveRight = true;
				countHeat++;
			}
			else
				if (transform.position.x < MoveRightMax && MoveRight)
			{
				transform.localScale = new Vector3(-1,1,1);
				transform.position += new Vector3(MoveSpeed,0,0) * Time.deltaTime;
			}
			else
				if (transform.position.x > MoveRightMax && MoveRight)
			{
				MoveLeft = true;
				MoveRight = false;
				countHeat++;
			}
		}
		else
		{
			AnimMonster.SetBool("Walk", false);
		}
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		
		if (currentBaseState.nameHash == AnimIdle && !CanWalk)
		{
			StartCoroutine("DelayWalk");
		}
		// After four turns since the last hit reset countHeat, the Heat parameter is cleared.
		if (countHeat >= 4)
		{
            AnimMonster.SetBool("Heat", false);
		}
		
		// In the heated state the dragon moves at double speed, ignores gravity, turns its
		// collider into a trigger and takes no damage from a stomp.
		if (currentBaseState.nameHash == AnimHeat)
		{
			MoveSpeed = MoveSpeedStart * 2;
			CancelJumpHit = true;
			GetComponent<Rigidbody2D>().gravityScale = 0;
			this.GetComponent<BoxCollider2D>().isTrigger = true;
			GetComponent<BoxCollider2D>().size = new Vector2(0.74f, 0.4f);
			audio.clip = AudiosBoss[5];
			if (!audio.isPlaying)
				audio.Play();
		}
		else
		{
			MoveSpeed = MoveSpeedStart;
			CancelJumpHit = false;
			GetComponent<Rigidbody2D>().gravityScale = 1;
			this.GetComponent<BoxCollider2D>().isTrigger = false;
			GetComponent<BoxCollider2D>().size = new Vector2(0.74f, 0.4f);
		}
		
		// Death disables this script, the collider and the first child, and enables
		// DestroyHimself.
		if (MonsterLife <= 0)
		{
			AnimMonster.SetBool("Die", true);
			CanWalk = false;
			audio.PlayOneShot(AudiosBoss[3]);
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Rigidbody2D>().gravityScale = 0;
			DeadEffect.SetActive(true);
			GetComponent<DestroyHimself>().enabled = true;
			GetComponent<BossDragon>().enabled = false;
			transform.GetChild(0).gameObject.SetActive(false);
		}
		
		if (currentBaseState.nameHash == AnimHit)
		{
			// Example: with the default 10 life, one hit leaves 5, which is at most 45, so that
			// hit also queues the fireball attack.
			if (MonsterLife <= 45 && AnimMonster.GetBool("Hit") == true)
			{
				AnimMonster.SetBool("AttackFire", true);
			}
			// The hit sound plays on the first frame of the state, while Hit is still set.
			if (AnimMonster.GetBool("Hit") == true)
				audio.PlayOneShot(AudiosBoss[1]);
			AnimMonster.SetBool("Hit", false);
			// Every hit sets Heat and restarts the turn count, so the heated phase lasts four
			// turns after the latest hit.
			AnimMonster.SetBool("Heat", true);
			countHeat = 0;
		}
		
		if (currentBaseState.nameHash == AnimAttackFireBall)
		{
			// AttackFire is read once to launch the volley; the dragon then stands still until
			// DelayWalk, started from the Idle state, frees it 2 seconds later.
			if (AnimMonster.GetBool("AttackFire") == true)
			{
				StartCoroutine ("CreateFireBall");
				AnimMonster.SetBool("AttackFire", false);
				CanWalk = false;
			}
			CanTakeDamage = false;
		}
		}
	//play base hit, heat base hit 45 life  attack fireball
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (!CanTakeDamage)
			return;
		if (coll.gameObject.tag == "Weapon")
		{
			MonsterLife-=5;
			if (MonsterLife > 0)
				audio.PlayOneShot(AudiosBoss[0]);
			// A weapon hit during the heated state still costs life but does not stop the dragon
			// or set the Hit animation.
			if (currentBaseState.nameHash != AnimHeat)
			{
				CanWalk = false;
				AnimMonster.SetBool("Hit", true);
			}
			CanTakeDamage = false;
			StartCoroutine("DelayDamage");
		}
	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			// Only contact from above, higher than a quarter of the collider height over the
			// centre, counts as a stomp; the player is bounced up with its JumpHigh force before
			// the CancelJumpHit check, so the bounce also happens while heated.
			if (coll.transform.position.y > transform.position.y + transform.GetComponent<BoxCollider2D>().size.y/4 && CanTakeDamage) 
			{
				coll.transform.rigidbody2D.velocity = Vector2.zero;
				coll.transform.rigidbody2D.AddForce(new Vector2(0, 1) * coll.transform.GetComponent<CharacterController>().JumpHigh);
				if (CancelJumpHit)
					return;
				if (!CanTakeDamage)
					return;
				CanTakeDamage = false;
				MonsterLife-=5;
				if (MonsterLife > 0)
					AnimMonster.SetBool("Hit", true);
				CanWalk = false;
				audio.PlayOneShot(AudiosBoss[0]);
				StartCoroutine("DelayDamage");
			}
		}
	}
	/// <summary>
	/// Reopens both gates 0.4 seconds after a hit, which spaces hits apart.
	/// </summary>
	IEnumerator DelayDamage()
	{
		yield return new WaitForSeconds (0.4f);
		CanTakeDamage = true;
		CanWalk = true;
	}
	
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds (1);
	}
	
	IEnumerator CreateFireBall()
	{
		AnimMonster.SetBool ("AttackFire", false);
		float PosX;
		// The fireball spawns half a unit toward the facing side and gets the scale x as its
		// speed, so a left-facing dragon (scale 1) fires a ball that BossDragonFire moves left.
		if (transform.localScale.x > 0)
		{
			PosX = -0.5f;
		}
		else
		{
			PosX = 0.5f;
		}
		// The three waits run in sequence, so the third ball leaves fireball1 + fireball2 +
		// fireball3 seconds after the coroutine starts.
		yield return new WaitForSeconds (fireball1);
		GameObject Fire1 = Instantiate(FireBall, new Vector3 (transform.position.x + PosX, transform.position.y + 0.3f, transform.position.z), Quaternion.identity)as GameObject;
		audio.PlayOneShot(AudiosBoss[4]);
		Fire1.GetComponent<BossDragonFire>().MoveSpeed = transform.localScale.x;
		Debug.Log (Fire1.GetComponent<BossDragonFire>().MoveSpeed.ToString());
		Fire1.GetComponent<BossDragonFire>().enabled = true;
		yield return new WaitForSeconds (fireball2);
		audio.PlayOneShot(AudiosBoss[4]);
		GameObject Fire2 = Instantiate(FireBall, new Vector3 (transform.position.x + PosX, transform.position.y + 0.3f, transform.position.z), Quaternion.identity)as GameObject;
		Fire2.GetComponent<BossDragonFire>().MoveSpeed = transform.localScale.x;
		Fire2.GetComponent<BossDragonFire>().enabled = true;
		yield return new WaitForSeconds (fireball3);
		audio.PlayOneShot(AudiosBoss[4]);
		GameObject Fire3 = Instantiate(FireBall, new Vector3 (transform.position.x + PosX, transform.position.y + 0.3f, transform.position.z), Quaternion.identity)as GameObject;
		Fire3.GetComponent<BossDragonFire>().MoveSpeed = transform.localScale.x;
		Fire3.GetComponent<BossDragonFire>().enabled = true;
	}
	IEnumerator DelayWalk()
	{
		yield return new WaitForSeconds (2);
		CanWalk = true;
		CanTakeDamage = true;
		
		
	}
	
	IEnumerator DelayRoar()
	{
		yield return new WaitForSeconds (2);
		roar = false;
	}
}

/*
 * Drives a boss fight. After more than five seconds idle, the boss picks one of four attack events
 * at random; each event spawns tentacles, heads or bats on timers until its count runs out, then
 * resets the event clock. Weapon triggers deal the player's WeaponDamage, followed by a
 * 0.15-second invulnerability window during which the sprite flashes. At zero life a death
 * sequence runs: staggered explosions, removal of other BossEnemy objects, then walls, a dropped
 * item, the player's KilledShadowBoss flag and self-destruction. Count and TimeNext are shared by
 * all events, since a new event is chosen only when none is active.
 */
using UnityEngine;
using System.Collections;

public class ShadowBoss : MonoBehaviour {

	public AudioClip[] MonsterSounds;
	
	public float MonsterLife=1.0f;
	public float MonsterDamage=10.0f;
	
	private float timeColor;
	public float DestroyTime=0.5f;
	public float DistanceToSee=1.0f;
	public bool CanTakeDamage=true;
	public float TimeTentacleStart=2.0f;
	public float TimeTentacleAlive=2.0f;
	public bool BossTentacle;
	
	public Animator AnimMonster; //CHECK ANIMATION
	
	private AnimatorStateInfo currentBaseState;
	
	
	/// <summary>
	/// Full-path hashes, compared against AnimatorStateInfo.nameHash on layer 0.
	/// </summary>
	static int AnimIdle = Animator.StringToHash("Base Layer.Idle");
	static int AnimAttack = Animator.StringToHash("Base Layer.Attack");
	static int AnimExit = Animator.StringToHash("Base Layer.Exit");
	static int AnimStart = Animator.StringToHash("Base Layer.Start");
	static int AnimDown = Animator.StringToHash("Base Layer.Down");
	static int AnimHit = Animator.StringToHash("Base Layer.Hit");
	
	private GameObject Player;
	
	private bool SoundPlayExit;
	
	private bool Dead;
	
	public GameObject GameTentacles;
	public GameObject GameBat;
	public GameObject MagicFlare;
	public GameObject ShadowDead;
	public GameObject BossItem;
	
	/// <summary>
	/// Needs at least 14 entries, because the first and third events spawn at index i and i+7 for i
	/// from 0 to 6.
	/// </summary>
	public Vector3[] GameTentaclesPosition;
	
	public bool ActiveFirstEvent;
	public bool ActiveSecondEvent;
	public bool ActiveThirdEvent;
	public bool ActiveFourEvent;
	
	
	private float TimeNextDead;
	private float TimeNextEvent;
	private float TimeNext;
	/// <summary>
	/// Counts death explosions: 10 are spawned, then one sound plays when the count is exactly 10,
	/// after which the count stops changing.
	/// </summary>
	private float CountDeadExplosion;
	private int Count;

	void Start () 
	{

		AnimMonster=GetComponentInChildren<Animator>();
        audio.PlayOneShot(MonsterSounds[2]);
	}

	void Update () 
	{
		// Once dead, the rest of Update is skipped, and every 0.15 seconds another step of the
		// death sequence runs.
		if(Dead){

			TimeNextDead+=Time.deltaTime;
			AnimMonster.SetBool("Hit",false);

			if(TimeNextDead>0.15f)
			{
				GameObject SecondBoss=GameObject.FindGameObjectWithTag("BossEnemy");


				if(CountDeadExplosion<10)
				{
					Instantiate(ShadowDead, new Vector3(transform.position.x+Random.Range(-0.2f,0.2f),transform.position.y+Random.Range(-0.1f,0.5f),0),Quaternion.identity);
					CountDeadExplosion+=1;
				}else if(CountDeadExplosion==10)
				{
					audio.PlayOneShot(MonsterSounds[4]);
					CountDeadExplosion+=1;
				}

				// Each tick destroys at most one other BossEnemy object, such as a spawned
				// tentacle or bat, so leftovers clear one at a time.
				if(SecondBoss!=null && SecondBoss!=gameObject && SecondBoss.activeSelf)

				{
				Instantiate(ShadowDead, SecondBoss.transform.position, Quaternion.identity);
				Destroy(SecondBoss);
				}


				TimeNextDead=0.0f;
			}
			return;
		}

		TimeNextEvent+=Time.deltaTime;

		// A new event is chosen only in the Idle state, with no event running and more than 5
		// seconds since the last one ended.
		if(currentBaseState.nameHash==AnimIdle && !ActiveFirstEvent && !ActiveSecondEvent && !ActiveThirdEvent && !ActiveFourEvent && TimeNextEvent>5.0f)
		{
			// Range(0,100) yields 0 to 99, so the first event takes 0–30 (31%), the second 31–60
			// (30%), the third 61–90 (30%) and the fourth 91–99 (9%).
			int RandomEvent=Random.Range(0,100);

			if(RandomEvent<=30)
				ActiveFirstEvent=true;
			else if(RandomEvent<=60)
				ActiveSecondEvent=true;
			else if(RandomEvent<=90)
				ActiveThirdEvent=true;
			else
				ActiveFourEvent=true;

			// Only the two arm events request the Attack animation.
			if(ActiveFirstEvent || ActiveThirdEvent)
				AnimMonster.SetBool("Attack",true);

			audio.PlayOneShot(MonsterSounds[3]);

		}


		Player=GameObject.FindGameObjectWithTag("Player");

		float distance=Vector3.Distance(transform.position,Player.transform.position);



		// While invulnerable after a hit, the sprite is tinted red, then white, and the timer
		// wraps once it passes 2.
		if(!CanTakeDamage){
			timeColor+=timeColor+Time.deltaTime;

			if(timeColor<1.0f)
			{
				GetComponentInChildren<SpriteRenderer>().color=Color.red;
			}else if(timeColor>1.0f && timeColor<2.0f)
			{
				GetComponentInChildren<SpriteRenderer>().color=Color.white;
			}else if(timeColor>2.0f){
				timeColor=0;
			}

		}else{
			GetComponentInChildren<SpriteRenderer>().color=Color.white;
		}

		
		
		// Uses the state read on the previous frame, because currentBaseState is refreshed just
		// below; the hitbox is on only in Idle or Attack.
		if(currentBaseState.nameHash==AnimIdle || currentBaseState.nameHash==AnimAttack)
		{
			AnimMonster.SetBool("Start",false);
			GetComponent<BoxCollider2D>().enabled=true;
		}
		else{
			GetComponent<BoxCollider2D>().enabled=false;
		}
		
		currentBaseState=AnimMonster.GetCurrentAnimatorStateInfo(0);
		
		// Each bool is cleared once its state is reached, so every request plays the animation
		// once.
		if(currentBaseState.nameHash==AnimAttack)
		{
			AnimMonster.SetBool("Attack",false);
			
		}
		
		if(currentBaseState.nameHash==AnimDown)
		{
			AnimMonster.SetBool("Exit",false);
		}
		if(currentBaseState.nameHash==AnimHit)
		{
			AnimMonster.SetBool("Hit",false);
		}
		
		
		// This branch runs only once, because the next frame takes the Dead path and returns
		// early.
		if(MonsterLife<=0){
			Dead=true;
			AnimMonster.SetBool("Dead",true);
			GetComponent<BoxCollider2D>().enabled=false;
			GetComponent <Rigidbody2D>().gravityScale=0.0f;
			StartCoroutine("DelayDestroy");
		}

		// TimeNext accumulates for whichever event is active, and each spawn resets it.
		TimeNext+=Time.deltaTime;

		// Spawns one pair every 0.6 s at positions Count and Count+7; after seven pairs (Count 0
		// to 6), the event ends.
		if(ActiveFirstEvent && TimeNext>0.6f) //ARMS
		{
			audio.PlayOneShot(MonsterSounds[0]);

			GameObject InstantiateRandomArms;
			InstantiateRandomArms=Instantiate(GameTentacles,GameTentaclesPosition[Count],Quaternion.identity) as GameObject;
			InstantiateRandomArms.GetComponent<ShadowTentacles>().BossTentacle=true;
			InstantiateRandomArms.tag="BossEnemy";

			GameObject SecondRandomArms;
			SecondRandomArms=Instantiate(GameTentacles,GameTentaclesPosition[Count+7],Quaternion.identity) as GameObject;
			SecondRandomArms.GetComponent<ShadowTentacles>().BossTentacle=true;
			SecondRandomArms.tag="BossEnemy";
	
			TimeNext=0.0f;
			Count+=1;

			if(Count==7)
			{
				Count=0;
				ActiveFirstEvent=false;
				TimeNextEvent=0;
				}
		}


		// Spawns a head at the player's x and the boss's height every second; Count passes 15
		// after the sixteenth spawn, which ends the event and plays Start.
		if(ActiveSecondEvent && TimeNext>1.0f) //HEADS
		{
			audio.PlayOneShot(MonsterSounds[0]);

			AnimMonster.SetBool("Exit",true);
			// SoundPlayExit limits the exit sound to once per event.
			if(!SoundPlayExit)audio.PlayOneShot(MonsterSounds[2]);
			SoundPlayExit=true;

			GameObject InstantiateRandomHeads;
			InstantiateRandomHeads=Instantiate(GameTentacles,new Vector3(Player.transform.position.x,transform.position.y,0.0f),Quaternion.identity) as GameObject;
			InstantiateRandomHeads.tag="BossEnemy";

			TimeNext=0.0f;
			Count+=1;

			if(Count>15)
			{
				ActiveSecondEvent=false;
				Count=0;

				AnimMonster.SetBool("Start",true);
				TimeNextEvent=0;
				audio.PlayOneShot(MonsterSounds[2]);
				SoundPlayExit=false;
			}
		}


		// Runs in a single frame without waiting on TimeNext and fills 6 of the 7 position pairs;
		// e.g. a RandomGap of 3 leaves positions 3 and 10 empty.
		if(ActiveThirdEvent) //BOTH
		{
			audio.PlayOneShot(MonsterSounds[0]);

			int RandomGap=Random.Range(0,7);

			for(int i=0;i<7;i++)
			{
				if(i!=RandomGap)

				{
					GameObject InstantiateArms;
					InstantiateArms=Instantiate(GameTentacles,GameTentaclesPosition[i],Quaternion.identity) as GameObject;
					InstantiateArms.GetComponent<ShadowTentacles>().BossTentacle=true;
					InstantiateArms.tag="BossEnemy";

					GameObject SecondArms;
					SecondArms=Instantiate(GameTentacles,GameTentaclesPosition[i+7],Quaternion.identity) as GameObject;
					SecondArms.GetComponent<ShadowTentacles>().BossTentacle=true;
					SecondArms.tag="BossEnemy";

				}
			}

			ActiveThirdEvent=false;
			TimeNextEvent=0;

		}


		// Spawns one bat every 1.5 s near the boss, with DistanceToSee raised to 10; after five
		// bats, the boss returns through Start.
		if(ActiveFourEvent && TimeNext>1.5f) //BATS
		{
			AnimMonster.SetBool("Exit",true);
			if(!SoundPlayExit)audio.PlayOneShot(MonsterSounds[2]);
			SoundPlayExit=true;

			GameObject InstantiateBat;
			InstantiateBat=Instantiate(GameBat,new Vector3(transform.position.x+Random.Range(-0.3f,0.3f),transform.position.y+Random.Range(0.0f,0.5f)),Quaternion.identity) as GameObject;
			InstantiateBat.GetComponent<MonsterScript>().DistanceToSee=10f;
			InstantiateBat.tag="BossEnemy";
			TimeNext=0.0f;
			Count+=1;

			if(Count==5)
			{
				Count=0;
				ActiveFourEvent=false;
				AnimMonster.SetBool("Start",true);

				TimeNextEvent=0;
				audio.PlayOneShot(MonsterSounds[2]);
				SoundPlayExit=false;
			}
		}

	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		
		// Hits that land during the invulnerability window are ignored.
		if(coll.gameObject.tag=="Weapon") {
			
			if(!CanTakeDamage)return;
			
			audio.PlayOneShot(MonsterSounds[1]);
			
			Vector3 HitPosition=transform.position;
			// The flare goes where the line from boss to player meets a Weapon collider, otherwise
			// on the boss.
			RaycastHit2D hitInfo = Physics2D.Linecast(new Vector3(transform.position.x, transform.position.y+0.2f, 0), Player.transform.position);
			if(hitInfo.collider.tag=="Weapon")
				HitPosition=hitInfo.point;
			
			Instantiate(MagicFlare,HitPosition,Quaternion.identity);
			
			AnimMonster.SetBool("Hit",true);
			// Life can drop below zero; Update catches any value at or under zero.
			MonsterLife-=Player.GetComponent<CharacterController>().WeaponDamage;
			
			
			CanTakeDamage=false;
			StartCoroutine("DelayDamage");
			
		}
	}
	
	
	
	
	/// <summary>
	/// Ends the invulnerability window that began with a hit.
	/// </summary>
	IEnumerator DelayDamage() { 
		
		yield return new WaitForSeconds(0.15f);
		CanTakeDamage=true;
		
	}

	IEnumerator DelayDestroy() { 

	yield return new WaitForSeconds(DestroyTime);


		 // Only walls that are active at this moment get switched on.
		 GameObject[] BossWallMove=GameObject.FindGameObjectsWithTag("BossWall");

		 foreach (GameObject Wall in BossWallMove) {
			 if(Wall.activeSelf)
			 {
				 Wall.GetComponent<WallBoss>().Active=true;
			 }
		 }

		// The item appears one unit above the boss.
		Instantiate(BossItem,new Vector3(transform.position.x,transform.position.y+1.0f,0),Quaternion.identity);

		Player.GetComponent<CharacterController>().KilledShadowBoss=true;

		Destroy(gameObject);
	}


	/// <summary>
	/// Waits TimeTentacleAlive, requests Exit, then runs the same DelayDestroy sequence.
	/// </summary>
	IEnumerator TimeAlive() { 
		
		yield return new WaitForSeconds(TimeTentacleAlive);
		
		AnimMonster.SetBool("Exit",true);
		StartCoroutine("DelayDestroy");
		
	}
}

/*
 * Moves a fireball horizontally toward the player's x, then drops it to AxisY, where it plays an
 * explosion once, switches to the Fire animation and widens its collider; the collider is disabled
 * TimeDestroy seconds later, and the object is destroyed one second after the animator reaches its
 * end state.
 */
using UnityEngine;
using System.Collections;

public class BossDragonFire : MonoBehaviour
{
	public Animator AnimMonster;
	public float MoveSpeed;
	private AnimatorStateInfo currentBaseState;
	static int AnimEnd = Animator.StringToHash("Base Layer.end");
	public float AxisY;
	public float TimeDestroy = 1;
	private Vector2 StartScale;
	public Vector2 FireScale;
	public AudioClip Explosion;
	public bool CanFall;
	private bool ActiveSound = true;

	void Start ()
	{
		AnimMonster = GetComponentInChildren<Animator>();
		StartScale = GetComponent<BoxCollider2D>().size;
	}
	void Update ()
	{
		// A speed of zero keeps the ball idle until the spawner sets one.
		if (MoveSpeed == 0)
			return;
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		if (currentBaseState.nameHash == AnimEnd)
			StartCoroutine("DelayDestroy");
		Vector3 posPlayer = GameObject.FindGameObjectWithTag("Player").transform.position;
		// Example: moving left with the player at x 1, the ball flies while 1.05 is less than its
		// x; once it passes that point CanFall latches and it no longer moves sideways.
		if (posPlayer.x + 0.05f < transform.position.x && !CanFall && MoveSpeed > 0 || posPlayer.x + 0.05f > transform.position.x && !CanFall && MoveSpeed < 0)
		{
			transform.position += new Vector3(-MoveSpeed, 0,0) * Time.deltaTime;
		}
		else
			CanFall = true;
		
		if (transform.position.y > AxisY && CanFall)
		{
			transform.position += new Vector3(0,-1,0) * Time.deltaTime;
		}
		else
		if (CanFall == true)
		{
			if (ActiveSound)
			{
				audio.PlayOneShot(Explosion);
				ActiveSound = false;
			}
			AnimMonster.SetBool ("Fire", true);
			GetComponent<BoxCollider2D>().size = FireScale;
			GetComponent<BoxCollider2D>().center = new Vector2(0, 0.33f);
			StartCoroutine ("DelayCollider");
		}
	}
	IEnumerator DelayDestroy ()
	{
		yield return new WaitForSeconds (1);
		Destroy (this.gameObject);
	}
	IEnumerator DelayCollider()
	{
		yield return new WaitForSeconds (TimeDestroy);
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
	}
	
}

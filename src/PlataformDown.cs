/*
 * Once the player lands, counts up to TimeToDown seconds, then drops the platform and plays a
 * sound.
 */
using UnityEngine;

public class PlataformDown : MonoBehaviour {

	public float TimeToDown=1;
	private bool ColliderPlayer;
	private float TimeCount;
	
	public AudioClip DownSound;

	void Start () 
	{
	}

	void Update () 
	{
		if(ColliderPlayer)
			TimeCount+=Time.deltaTime;

		if(TimeCount>=TimeToDown && ColliderPlayer)
		{
			// Turning off the box collider lets the platform fall clear, and a gravityScale of 3
			// triples its gravity.
			GetComponent<BoxCollider2D>().enabled=false;
			gameObject.AddComponent<Rigidbody2D>();
			gameObject.rigidbody2D.gravityScale=3;
			ColliderPlayer=false;

			audio.PlayOneShot(DownSound);
		}

	
	}

void OnCollisionEnter2D (Collision2D coll) {
if(coll.collider.tag=="Player")
{
	ColliderPlayer=true;
	gameObject.GetComponent<DestroyHimself>().enabled=true;
	}
	}

}

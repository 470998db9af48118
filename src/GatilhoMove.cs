/*
 * Once the player enters this trigger, each frame plays a sound and eases both ObjectToMove toward
 * ObjectDestiny and the trigger itself toward destination.y.
 */
using UnityEngine;

public class GatilhoMove : MonoBehaviour 
{
	public bool ActiveEvent;
	public GameObject ObjectToMove;
	public Vector3 ObjectDestiny;
	public Vector3 destination;
	private float startX;
	public AudioClip SoundEffect;
	private bool audioPlaying;
	private Vector3 velocity = Vector3.zero;
	private Vector3 velocityTrigger = Vector3.zero;
	public float DampTime = 1f;

	// Use this for initialization
	void Start () 
	{
		startX = this.transform.position.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(ActiveEvent)
		{
			// audioPlaying latches on the first active frame, so the clip plays once per
			// activation; nothing here resets it.
			if(!audioPlaying)
			{
				audioPlaying = true;
				this.audio.PlayOneShot(SoundEffect);
			}
			ObjectToMove.transform.position = Vector3.SmoothDamp(ObjectToMove.transform.position, ObjectDestiny,ref velocity, DampTime);
			this.transform.position = Vector3.SmoothDamp(this.transform.position, new Vector3(startX, destination.y, this.transform.position.z), ref velocityTrigger, DampTime);
			// SmoothDamp may shift x, so x is rewritten to startX to keep the trigger moving only
			// vertically.
			this.transform.position = new Vector3(startX, this.transform.position.y, this.transform.position.z);
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			ActiveEvent = true;
		}
	}
}

/*
 * Moves a platform back and forth between horizontal and vertical limits each frame. It also
 * pushes a touching player sideways by the same per-frame step, so the player rides along. Each
 * axis has a pair of direction flags with one of them set. Each branch either steps toward the
 * current limit or, once the platform is past it, swaps the flags.
 */
using UnityEngine;

public class PlataformBehavior : MonoBehaviour {

	public float MoveLeftMax;
	public float MoveRightMax;
	public float MoveUpMax;
	public float MoveDownMax;
	public float MoveSpeedLeftRight;
	public float MoveSpeedUpDown;

	private bool MoveRight;
	private bool MoveLeft=true;

	private bool MoveUp;
	private bool MoveDown=true;

	public bool MoveLeftRight;
	public bool MoveUpDown;

	void Start () 
	{
	// Both horizontal limits are raised by 100 here, and every comparison subtracts 100 again, so
	// the effective bounds stay the values set in the Inspector; e.g. a MoveLeftMax of 2 becomes
	// 102 and is tested as 2.
	MoveLeftMax+=100;
	MoveRightMax+=100;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(MoveLeftRight){

			// Steps left at MoveSpeedLeftRight units per second while the platform is right of the
			// left limit; once it is past that limit, the next branch reverses the direction
			// flags.
			if(transform.position.x>MoveLeftMax-100 && MoveLeft)
				transform.position+= new Vector3(-MoveSpeedLeftRight,0,0) * Time.deltaTime;
			else if(transform.position.x<MoveLeftMax-100 && MoveLeft)
			{MoveLeft=false;MoveRight=true;}

			else if(transform.position.x<MoveRightMax-100 && MoveRight)
				transform.position+=new Vector3(MoveSpeedLeftRight,0,0) * Time.deltaTime;
			else if(transform.position.x>MoveRightMax-100 && MoveRight)
			{MoveLeft=true;MoveRight=false;}
		}

		if(MoveUpDown){

			// The vertical limits are compared as set, without the 100 offset.
			if(transform.position.y>MoveDownMax && MoveDown)
				transform.position+= new Vector3(0,-MoveSpeedUpDown,0) * Time.deltaTime;
			else if(transform.position.y<MoveDownMax && MoveDown)
			{MoveUp=true;MoveDown=false;}
			
			else if(transform.position.y<MoveUpMax && MoveUp)
				transform.position+= new Vector3(0,MoveSpeedUpDown,0) * Time.deltaTime;
			else if(transform.position.y>MoveUpMax && MoveUp)
			{MoveUp=false;MoveDown=true;}
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if(coll.collider.tag=="Player")
		{

			// Repeats the horizontal direction tests from Update to move the player by the same
			// step as the platform.
			if(transform.position.x>MoveLeftMax-100 && MoveLeft)
				coll.transform.position+= new Vector3(-MoveSpeedLeftRight,0,0) * Time.deltaTime;
			else if(transform.position.x<MoveRightMax-100 && MoveRight)
				coll.transform.position+=new Vector3(MoveSpeedLeftRight,0,0) * Time.deltaTime;

		}
		
	}
	
	/// <summary>
	/// Runs each physics step while contact lasts, so the player keeps receiving the platform's
	/// horizontal step.
	/// </summary>
	void OnCollisionStay2D (Collision2D coll) {
		if(coll.collider.tag=="Player")
		{
			if(transform.position.x>MoveLeftMax-100 && MoveLeft)
				coll.transform.position+= new Vector3(-MoveSpeedLeftRight,0,0) * Time.deltaTime;
			else if(transform.position.x<MoveRightMax-100 && MoveRight)
				coll.transform.position+=new Vector3(MoveSpeedLeftRight,0,0) * Time.deltaTime;
		}
	}
}

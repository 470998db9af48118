/*
 * Carries the player between PositionDown and PositionUp. Stepping on the trigger plays a sound,
 * activates the elevator and blocks player control for SpeedControl seconds. While active, the
 * elevator eases toward the opposite end with the player parented to it. Once the player is more
 * than 1 unit away, it deactivates, flips CurrentStatus and unparents the player. While inactive,
 * it snaps to the end matching the player's height.
 */
using UnityEngine;
using System.Collections;

public class ElevatorBehavior : MonoBehaviour {
    public AudioClip SoundEffect;
	public float SpeedControl;
	public float PositionUp;
	public float PositionDown;
	public bool ActiveElevator;
	public ElevatorStatus CurrentStatus;

	private GameObject Player;

	private Vector3 velocity = Vector3.zero;
	public float DampTime = 1f;
	
	// Use this for initialization
	void Start () 
	{


	}


	void Update () 
	{
		// Player is refreshed every frame, and OnTriggerEnter2D and DelayControl read this field.
		Player = GameObject.FindGameObjectWithTag("Player");

		float currentDis = Vector3.Distance(transform.position, Player.transform.position);

		if(currentDis > 1 && ActiveElevator){

			ActiveElevator = false;
			
			// CurrentStatus names the end the ride started from, so Up moves toward PositionDown
			// and Down toward PositionUp.
			if(CurrentStatus == ElevatorStatus.Up){

				CurrentStatus = ElevatorStatus.Down;
				
			}else if(CurrentStatus == ElevatorStatus.Down){
				
				CurrentStatus = ElevatorStatus.Up;
				
			}

			Player.transform.parent = null;

		}

		if(ActiveElevator){
		
			if(CurrentStatus == ElevatorStatus.Up){
			
				transform.position =  Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, PositionDown,transform.position.z), ref velocity, DampTime); 
			
				Player.transform.parent = transform;

			}else if(CurrentStatus == ElevatorStatus.Down){
				
				transform.position =  Vector3.SmoothDamp(transform.position, new Vector3( transform.position.x, PositionUp,transform.position.z), ref velocity, DampTime); 
				Player.transform.parent = transform;
			}
		
		}

		
		if(!ActiveElevator ){
		
			// Example: with PositionDown 0, a player at y 6 (above 5) puts the elevator at
			// PositionUp, and a player at y 3 puts it at the bottom.
			if(Player.transform.position.y > PositionDown + 5){
			
				CurrentStatus = ElevatorStatus.Up;

				transform.position = new Vector3(transform.position.x,PositionUp,transform.position.z);
				
			}else{
			
				CurrentStatus = ElevatorStatus.Down;
                transform.position = new Vector3(transform.position.x, PositionDown + 0.04f, transform.position.z);
				
			}
		
		}

	}




	void OnTriggerEnter2D(Collider2D coll) {


			// Ignores new entries during a ride, so the sound and control lock fire once per trip.
			if(ActiveElevator == true){
			
				return;
			}

	

			if(coll.gameObject.tag == "Player"){

            audio.PlayOneShot(SoundEffect);
				
				ActiveElevator = true;

				StartCoroutine("DelayControl");
				
				Player.GetComponent<CharacterController>().CancelControl = true;

			}
		


	}


	 IEnumerator DelayControl(){

	


		yield return new WaitForSeconds(SpeedControl);

		// Unparents the player when the lock ends, though Update re-parents them each frame while
		// the ride is still active.
		Player.transform.parent = null;

		Player.GetComponent<CharacterController>().CancelControl = false;	




	}


}

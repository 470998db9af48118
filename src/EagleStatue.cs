/*
 * Fires projectiles from a statue. After a warm-up of TimeToStart seconds, counted from each
 * OnEnable, it spawns the Explo prefab every TimeToAttack seconds. It then passes its one chosen
 * direction to that prefab's EagleFire, triggers the Shot animation and plays exploSound.
 */
using UnityEngine;

public class EagleStatue : MonoBehaviour {


    public Animator AnimMonster;
    private AnimatorStateInfo currentBaseState;
    public GameObject Explo;
    public float TimeToAttack = 5;
    private float currentTime;
    public AudioClip exploSound;
    public float TimeToStart = 1;
    private float TimeSTart;



    public bool DirectLeft;
    public bool DirectRigh;
    public bool DirectUp;
    public bool DirectDown;


    void OnEnable() {
		
		TimeSTart = 0;

	}

	
	void Start () {

	 AnimMonster = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

		
		TimeSTart += Time.deltaTime;
		
		// Uses <=, so with TimeToStart 1, firing logic begins only once the accumulated time
		// passes 1.
		if(TimeSTart <= TimeToStart){
		return;	
			
		}


		
		currentTime += Time.deltaTime;
		
		if(currentTime >= TimeToAttack){
		// Resetting to zero drops any overshoot, so shots come slightly later than every
		// TimeToAttack seconds.
		currentTime = 0;
		
		// Explo must carry an EagleFire component, since a direction flag is written on it below.
		GameObject SummonFire = Instantiate(Explo, transform.position, Quaternion.identity) as GameObject;
			
		if(DirectLeft){
		
		SummonFire.GetComponent<EagleFire>().DirectLeft = true;
		
		}else if(DirectRigh){

            SummonFire.GetComponent<EagleFire>().DirectRight = true;
		
		}else if(DirectUp){
		
		SummonFire.GetComponent<EagleFire>().DirectUp = true;
		
		}else if(DirectDown){

            SummonFire.GetComponent<EagleFire>().DirectDown = true;
		
		}



        AnimMonster.SetTrigger("Shot");
        audio.PlayOneShot(exploSound);

		}

	}
}

/*
 * Moves a projectile each frame along the direction its flags select, at Speed units per second.
 * On any trigger or collision it spawns explo at its position and destroys itself.
 */
using UnityEngine;

public class EagleFire : MonoBehaviour {


	
	public GameObject explo;
	
	
	public bool DirectLeft;
	public bool DirectRight;
	public bool DirectUp;
	public bool DirectDown;
	
	public float Speed =1;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	
		// Only the first true flag is used, checked in the order left, right, up, down. With no
		// flag set, the projectile stays still.
		if(DirectLeft){
		
		transform.Translate(Vector3.left*Speed* Time.deltaTime);	
			
		}else if(DirectRight){

            transform.Translate(-Vector3.left * Speed * Time.deltaTime);
			
		}else if(DirectUp){
		
		transform.Translate(Vector3.up*Speed* Time.deltaTime);	
			
		}else if(DirectDown){

            transform.Translate(-Vector3.up * Speed * Time.deltaTime);
			
		}



	}
	
	
	void OnTriggerEnter2D (){
		
		Instantiate(explo, transform.position, Quaternion.identity);
        Destroy(gameObject);
	}

    void OnCollisionEnter2D()
    {

        Instantiate(explo, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}

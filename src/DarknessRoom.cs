/*
 * While active, keeps a dark overlay on the player's position, shown only if the player lacks
 * SeeInDarkness and hidden when disabled.
 */
using UnityEngine;

public class DarknessRoom : MonoBehaviour {
	private GameObject Player;
	public GameObject darkeffect;
	
	void OnEnable() {
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Player.GetComponent<CharacterController>().SeeInDarkness == false){
			darkeffect.SetActive(true);
		}else{
			darkeffect.SetActive(false);
		}
	}
	
	void OnDisable() {
		darkeffect.SetActive(false);	
	}
	void Update () {

		Player = GameObject.FindGameObjectWithTag("Player");
		
		darkeffect.transform.position = Player.transform.position;
	}
}

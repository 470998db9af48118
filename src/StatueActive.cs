/*
 * Lights a statue's two eyes from a shared flag: the linked OrbActivation's Actived when OrbActive
 * is assigned, otherwise the player's SeeInDarkness. A weapon hit while the player's
 * WeaponBrokenRock is true sets that flag, and the sound plays only if the eyes were still dark.
 * Update then shows the eyes from the next frame on.
 */
using UnityEngine;

public class StatueActive : MonoBehaviour {
	
	
	public GameObject EyeOne;
	public GameObject EyeTwo;
	public bool ActiveLight = false;
	public AudioClip SoundEffect;
	public GameObject OrbActive;
	private GameObject Player;
	
	void Update () {
	
		Player = GameObject.FindGameObjectWithTag ( "Player" );
		
		if ( OrbActive != null ) {
		
		if ( OrbActive.GetComponent<OrbActivation> ( ).Actived ) {
		 EyeOne.SetActive(true);
		 EyeTwo.SetActive(true);
		}
		 
		else {
		 EyeOne.SetActive(false);
		 EyeTwo.SetActive(false);
		
		}
		 
		}
		
		else {
		if ( Player.GetComponent<CharacterController> ( ).SeeInDarkness ) {
		
		 EyeOne.SetActive(true);
		 EyeTwo.SetActive(true);
		
		}
		
		else {
		
		 EyeOne.SetActive(false);
		 EyeTwo.SetActive(false);
		
		}}	
	
	}
	 
	void OnTriggerEnter2D (Collider2D coll){
	
		if ( coll.gameObject.tag == "Weapon" ) {
		GameObject Player = GameObject.FindGameObjectWithTag ( "Player" );
		if ( Player.GetComponent<CharacterController> ( ).WeaponBrokenRock ) {
		if ( !EyeOne.activeSelf ) {
		audio.PlayOneShot ( SoundEffect );
		}
		 
		if ( OrbActive != null ) {
		OrbActive.GetComponent<OrbActivation> ( ).Actived = true;
		}
		else {
		Player.GetComponent<CharacterController> ( ).SeeInDarkness = true;
		}
		
		}
	}
	}
}

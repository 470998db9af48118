/*
 * Runs the ending scene. Start hides the background, credits and end screen, picks Korean sprites
 * when the system language is Korean, and starts StartScene. StartScene alternates ten dialog
 * sprites between boss and player bubbles on timed waits, makes the boss smile, then sets
 * CreditsStart. Update then plays the first clip, shows and scrolls the credits upward until they
 * pass y 5.5, and switches to TheEnd. While TheEnd is shown, RestartGame loads scene 0.
 */
using UnityEngine;
using System.Collections;

public class EndGameCredits : MonoBehaviour {
	
	public AudioClip[] AudiosEffect;
	public GameObject Fundo;
	public GameObject Creditos;
	public GameObject TheEnd;
	
	public bool CreditsStart;
	
	public Sprite[] dialog;
	public Sprite[] dialogKorean;

	
	public GameObject DialogBoss;
	public GameObject DialogPlayer;
	
	public GameObject Boss;
	public Animator AnimMonster;
	
	public SystemLanguage Language;
	
	public float CreditsSpeed =1;
	
	
	void Start () {

		Language = Application.systemLanguage;
		
		
		AnimMonster = Boss.GetComponent<Animator>();

		Fundo.SetActive(false);
		
		Creditos.SetActive(false);
		TheEnd.SetActive(false);
		
		
		
		if(Language == SystemLanguage.Korean){
			
			// The array is replaced, not merged, so dialogKorean needs the same ten entries
			// (indexes 0 to 9) that StartScene reads.
			dialog = dialogKorean;
		}
		
		
		StartCoroutine("StartScene");
		
		
	}


	void Update () {

		if(CreditsStart){

			// Restarts the clip whenever it stops, so it effectively loops during the scroll.
			if (!audio.isPlaying)
			{
				audio.clip = AudiosEffect[0];
				audio.Play();
			}
				
		Fundo.SetActive(true);
		Creditos.SetActive(true);

		// Example: at CreditsSpeed 1, credits starting at y 0 pass 5.5 after about 5.5 seconds.
		Creditos.transform.position+= Vector3.up * CreditsSpeed * Time.deltaTime;
			
			if(Creditos.transform.position.y > 5.5){
				
				Fundo.SetActive(false);
				Creditos.SetActive(false);
				TheEnd.SetActive(true);
				// Clearing the flag stops scrolling and music restarts, leaving TheEnd visible for
				// the check below.
				CreditsStart = false;	
			}
			
		
		}
		
		
		
		if(TheEnd.activeSelf){
			
		StartCoroutine("RestartGame");	
			
		}
		
		
		
	}
	
	
	IEnumerator RestartGame(){
		
		
		// Waits 15 seconds on the end screen before loading the first scene.
		yield return new WaitForSeconds(15f);
		
		Application.LoadLevel(0);
		
	}
	
	
	
	IEnumerator StartScene(){
		
		
		
		yield return new WaitForSeconds(1f);
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[0];
		DialogBoss.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		
		DialogBoss.SetActive(false);
		

		DialogPlayer.GetComponent<SpriteRenderer>().sprite = dialog[1];
		DialogPlayer.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		
		DialogPlayer.SetActive(false);
		
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[2];
		DialogBoss.SetActive(true);
		
		yield return new WaitForSeconds(4.5f);
		
		DialogBoss.SetActive(false);
		
		
		DialogPlayer.GetComponent<SpriteRenderer>().sprite = dialog[3];
		DialogPlayer.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		
		DialogPlayer.SetActive(false);
		
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[4];
		DialogBoss.SetActive(true);
		
		yield return new WaitForSeconds(4.5f);
		
		DialogBoss.SetActive(false);
		
		
		DialogPlayer.GetComponent<SpriteRenderer>().sprite = dialog[5];
		DialogPlayer.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		
		DialogPlayer.SetActive(false);
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[6];
		DialogBoss.SetActive(true);
		
		yield return new WaitForSeconds(4.5f);
		
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[7];

		
		yield return new WaitForSeconds(4.5f);
		
		DialogBoss.SetActive(false);
		
		DialogPlayer.GetComponent<SpriteRenderer>().sprite = dialog[8];
		DialogPlayer.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		
		DialogPlayer.SetActive(false);
		
		
		DialogBoss.GetComponent<SpriteRenderer>().sprite = dialog[9];
		DialogBoss.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		
		// The smile starts as the last boss line closes, two seconds before the credits begin.
		AnimMonster.SetBool("Smile", true);
		
		
		DialogBoss.SetActive(false);

		
		yield return new WaitForSeconds(2f);
		
		CreditsStart = true;
		
		
	}
	
	
}

/*
 * Plays a one-time boss introduction when the player enters the trigger. It disables its own
 * collider, stops the camera's music, locks the player's controls and runs DelayConversation. The
 * coroutine alternates boss and player speech sprites, plays a laugh and sets the boss animator's
 * Smile bool. About 18 s after entry it restarts the music, returns control, stores InicialEvent
 * as 1 in PlayerPrefs and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class StartDialogBehavior : MonoBehaviour {
	
	public AudioClip LaughEvil;
	public GameObject boss;
	public Sprite[] BossDialog;
	public Sprite[] BossDialogKorean;
	public Sprite PlayerDialogKorean;
	public GameObject DialogBoss;
	public GameObject PlayerDialog;
	public GameObject Player;
	public SystemLanguage Language;
	public Animator AnimMonster;
	
	// Use this for initialization
	void Start () {
	
		Language = Application.systemLanguage;
		
				if ( Language == SystemLanguage.Korean ) {
				BossDialog = BossDialogKorean;
				DialogBoss.GetComponent<SpriteRenderer> ( ).sprite = BossDialog [ 0 ];
				PlayerDialog.GetComponent<SpriteRenderer> ( ).sprite = PlayerDialogKorean;
			}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D ( Collider2D coll ) {
	
		if ( coll.gameObject.tag == "Player" ) {
			// Disabling the collider first keeps a second entry from starting another
			// conversation.
			GetComponent<BoxCollider2D> ( ).enabled = false;
			Camera.main.GetComponent<AudioSource> ( ).audio.Stop ( );
			
			Player = coll.gameObject;
			coll.GetComponent<CharacterController> ( ).CancelControl = true;
			StartCoroutine ( "DelayConversation" );
			
		}
	
	}
	/// <summary>
	/// The waits add up to 0.5 + 2.5 + 2.5 + 2.5 + 3.5 + 6.5 = 18 s.
	/// </summary>
	IEnumerator DelayConversation ( ) {
	yield return new WaitForSeconds ( .5f );
	
		
				DialogBoss.SetActive ( true );
				yield return new WaitForSeconds ( 2.5f);
				DialogBoss.SetActive ( false );
				PlayerDialog.SetActive ( true );
				yield return new WaitForSeconds ( 2.5f );
				// BossDialog needs at least three sprites; under Korean, Start puts index 0 on
				// DialogBoss for the first line.
				DialogBoss.GetComponent<SpriteRenderer>().sprite = BossDialog [ 1 ];
				DialogBoss.SetActive ( true );
				PlayerDialog.SetActive ( false );
				yield return new WaitForSeconds ( 2.5f );
				DialogBoss.GetComponent<SpriteRenderer> ( ).sprite = BossDialog [ 2 ];
				audio.PlayOneShot ( LaughEvil );
				yield return new WaitForSeconds ( 3.5f );
				AnimMonster.SetBool ( "Smile", true );
				DialogBoss.SetActive ( false );
				yield return new WaitForSeconds ( 6.5f );
				Camera.main.GetComponent<AudioSource> ( ).audio.Play ( );
				Player.GetComponent<CharacterController> ( ).CancelControl = false;
				PlayerPrefs.SetInt ( "InicialEvent", 1 );
				Destroy ( gameObject );
		}
}

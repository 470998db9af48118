/*
 * Runs a shop NPC. When the player walks into its trigger, it locks the player's controls, shows
 * sprite messages, and offers Yes and No buttons that open or dismiss an item menu. The first
 * visit plays a timed exchange with a player speech bubble and then sets GameGUI.SaraConversation,
 * so later visits jump straight to the offer. Buying a heart, a weapon level or haste spends
 * GameGUI.TotalCoin and lowers a stock count, which Update uses to gray out sold-out buttons. A
 * no-money popup appears when coins fall short, and Close or No hand control back to the player.
 */
using UnityEngine;
using System.Collections;

public class Shopping : MonoBehaviour {
	
	/// <summary>
	/// Set on entry and cleared only once the player is at least 2 units away, so standing inside
	/// the trigger cannot reopen the dialogue.
	/// </summary>
	private bool Cancel;
	private GameObject Player;
	
	public Sprite[] Mensagens;
	public Sprite[] MensagensKorean;
	public GameObject MensagensObj;
	public GameObject MensagensPlayer;
	/// <summary>
	/// Shared by the player speech bubble and the no-money popup. Each is destroyed after 3 s and
	/// the field is reset to null, and a purchase spawns a popup only while it is null, so popups
	/// do not stack.
	/// </summary>
	private GameObject Obj;
	
	public GameObject ButtonYes;
	public GameObject ButtonNo;
	
	public AudioClip SoundEffect;
	public AudioClip SoundItens;
	public GameObject MenuItens;
	
	
	public GameObject Heartbutton;
	public GameObject WeaponButton;
	public GameObject HasteButton;
	
	public GameObject noMoney;
	

	public int HeartAmount = 1;
	public int WeaponAmount = 1;
	public int HasteAmount = 1;
	
	public SystemLanguage Language;
	
	public Sprite[] yesNo;
	public Sprite  HelloSara;
	
	void Start ( ) {
	Language = Application.systemLanguage;
	
		
				// Swapping the array reference makes every later Mensagens index read the Korean
				// sprites.
				if ( Language == SystemLanguage.Korean ) {
					Mensagens = MensagensKorean;
					ButtonYes.GetComponent<SpriteRenderer> ( ).sprite = yesNo [ 0 ];
					ButtonNo.GetComponent<SpriteRenderer> ( ).sprite = yesNo [ 1 ];
					MensagensPlayer.GetComponent<SpriteRenderer> ( ).sprite = HelloSara;
				}
				
				
	}
	void Update ( ) {
		
		// Stock counts only go down in this class, so a button that has turned gray stays gray.
		if ( HeartAmount < 1 ) {
			Heartbutton.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			foreach ( Transform child in Heartbutton.transform ) {
			child.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			}
			
		}
		if ( WeaponAmount < 1 ) {
			WeaponButton.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			foreach ( Transform child in WeaponButton.transform ) {
			child.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			}
			
		}
		if ( HasteAmount < 1 ) {
			HasteButton.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			foreach ( Transform child in HasteButton.transform ) {
			child.GetComponent<SpriteRenderer> ( ).color = Color.gray;
			}
			
		}
		// OnTriggerEnter2D and the purchase methods use Player, so they depend on this per-frame
		// lookup having found it.
		Player = GameObject.FindGameObjectWithTag ( "Player" );
		if ( Player == null ) {
		return;
		}
		var distance = Vector3.Distance ( Player.transform.position, transform.position );
		if ( distance >= 2 ) {
		Cancel = false;
		}
	} 
	void OnTriggerEnter2D ( Collider2D coll ) {
		
		if ( coll.gameObject.tag == "Player" && !Cancel ) { 
			Cancel = true;
			Player.GetComponent<CharacterController> ( ).CancelControl = true;
			if ( !GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).SaraConversation ) {
				
				MensagensObj.SetActive ( true );
				MensagensObj.GetComponent<SpriteRenderer> ( ).sprite = Mensagens[0];
				StartCoroutine ( "DelayNextConversation"  );
				
			}
			else {
			
				MensagensObj.SetActive ( true );
				MensagensObj.GetComponent<SpriteRenderer> ( ).sprite = Mensagens[2];
				ButtonYes.SetActive ( true );
				ButtonNo.SetActive ( true );
			
			}

			
		}
		
		
		
	}
	 
	
	
	/// <summary>
	/// At 3 s the shopkeeper's message hides and a player bubble appears 0.5 above the player. At 6
	/// s message 1 shows, and at 9 s message 3 and the buttons appear, so Mensagens needs at least
	/// four sprites.
	/// </summary>
	IEnumerator DelayNextConversation ( ) {
	
	yield return new WaitForSeconds ( 3 );
	MensagensObj.SetActive ( false );
	Obj = Instantiate ( MensagensPlayer, new Vector3 ( Player.transform.position.x, Player.transform.position.y + 0.5f, 0 ), Quaternion.identity ) as GameObject;
	Obj.SetActive ( true );
	StartCoroutine ( "DelayDestroyPlayerConversation" );
	yield return new WaitForSeconds ( 3 );
	
	MensagensObj.SetActive ( true );
	MensagensObj.GetComponent<SpriteRenderer> ( ).sprite = Mensagens[1];
	
	
	yield return new WaitForSeconds ( 3 );
	MensagensObj.GetComponent<SpriteRenderer> ( ).sprite = Mensagens[3];
	ButtonYes.SetActive ( true );
	ButtonNo.SetActive ( true );
	GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).SaraConversation = true;
	}
	
	IEnumerator DelayDestroyPlayerConversation ( ) {
	yield return new WaitForSeconds ( 3 );
	
	Destroy ( Obj );
	Obj = null;
	}
	void Yes ( ) {
	
		audio.PlayOneShot ( SoundEffect );
		MensagensObj.SetActive ( false );
		ButtonYes.SetActive ( false );
		ButtonNo.SetActive ( false );
		MenuItens.SetActive ( true );
		
	}
	void No ( ) {
	
		audio.PlayOneShot ( SoundEffect );
		MensagensObj.SetActive ( false );
		ButtonYes.SetActive ( false );
		ButtonNo.SetActive ( false );
		Player.GetComponent<CharacterController> ( ).CancelControl = false;
	}
	
	void Close ( ) {
	
		audio.PlayOneShot ( SoundEffect );
		MenuItens.SetActive ( false );
		Player.GetComponent<CharacterController> ( ).CancelControl = false;
		
	}
	void Heart ( ) {

		if ( HeartAmount < 1 ) {
		return;
		}
		// A heart costs 100 coins. With 250 coins, buying one leaves 150, and a following Sword at
		// 300 then fails and shows the no-money popup.
		if ( GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin >= 100 ) {
		GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin -= 100;
		audio.PlayOneShot ( SoundItens );
		HeartAmount --;
		
				foreach ( Transform child in Camera.main.transform ) {
				if ( child.gameObject.name == "heartInscreted" ) {
					child.gameObject.SetActive ( true );
				}
				
			}
		StartCoroutine ( "StopCatchItem" );
		// Raises both the maximum and the current life by one.
		Player.GetComponent<CharacterController> ( ).PlayerLife += 1;
		Player.GetComponent<CharacterController> ( ).CurrentLife += 1;
		}
		else {
			if ( Obj == null ) {
			Obj = Instantiate ( noMoney, new Vector3 ( Player.transform.position.x, Player.transform.position.y + 0.3f,0), Quaternion.identity ) as GameObject;
			Obj.SetActive ( true );
			StartCoroutine ( "DelayNoMoney" );
			}

		}
	}
	
	/// <summary>
	/// Hides both the heart and the weapon notices, so this also clears whichever notice a second
	/// purchase showed.
	/// </summary>
	IEnumerator StopCatchItem ( ) {
			
			yield return new WaitForSeconds ( 3 );
			foreach ( Transform child in Camera.main.transform ) {
			if ( child.gameObject.name == "weaponInscreted" || child.gameObject.name == "heartInscreted"  ) {
				child.gameObject.SetActive ( false );
			}
			
		}
	}
	IEnumerator DelayNoMoney ( ) {
	yield return new WaitForSeconds ( 3 );

	Destroy ( Obj );
	Obj = null;
	}
	void Sword ( ) {
	
		if ( WeaponAmount < 1 ) {
		return;
		}
		
	     if ( GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin >= 300 ) {
		
		GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin -= 300;
		WeaponAmount --;
		audio.PlayOneShot ( SoundItens );
		foreach ( Transform child in Camera.main.transform ) {
				if ( child.gameObject.name == "weaponInscreted" ) {
					child.gameObject.SetActive ( true );
				}
				
			}
		StartCoroutine ( "StopCatchItem" );
		GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).WeaponLevel ++;
		}
		else {
		if ( Obj == null ) {
		Obj = Instantiate ( noMoney, new Vector3 ( Player.transform.position.x, Player.transform.position.y + 0.3f,0), Quaternion.identity ) as GameObject;
		Obj.SetActive ( true );
		StartCoroutine ( "DelayNoMoney" );
		}
	}
	}
	
	void Haste ( ) {

		if ( HasteAmount < 1 ) {
		return;
		}
		if ( GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin >= 100 ) {
		GameObject.Find ( "GameOption" ).GetComponent<GameGUI> ( ).TotalCoin -= 100;
		audio.PlayOneShot ( SoundItens );
		HasteAmount --;
		// A bare new object carrying this name is what gets passed to the player's GetItem.
		var obj = new GameObject();
		obj.name = "HasteSpell(Clone)";
		Player.GetComponent<CharacterController> ( ).GetItem ( obj );
		}
		else {
		if ( Obj == null ) {
		Obj = Instantiate ( noMoney, new Vector3 ( Player.transform.position.x, Player.transform.position.y + 0.3f,0), Quaternion.identity ) as GameObject;
		Obj.SetActive ( true );
		StartCoroutine ( "DelayNoMoney" );
		}
		}
	}
}

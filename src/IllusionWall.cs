/*
 * Draws a breakable wall made of three sprite children, which tint red while the player's AllSee
 * flag is set. Start saves each child's starting color so Update can restore it. Every frame,
 * Update refreshes the tint and keeps the wall's visibility and collider in step with Dead. A
 * Weapon trigger breaks the wall only while the player's WeaponBrokenRock flag is set. Dead is the
 * only state shared with the outside: clearing it elsewhere makes Update rebuild the wall.
 */
using UnityEngine;

public class IllusionWall : MonoBehaviour {
	public Animator AnimMonster;
	public AudioClip AudioEffect;
	private AnimatorStateInfo currentBaseState;
	public bool Dead;
	public bool See;
	static int Destroi = Animator.StringToHash ("Base Layer.Destroy");
	private Color colorStart1;
	private Color colorStart2;
	private Color colorStart3;

	void Start (){
		// Children 0 to 2 must each carry a SpriteRenderer, and the same three indexes are used
		// everywhere below.
		colorStart1 = this.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color;
		colorStart2 = this.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color;
		colorStart3 = this.transform.GetChild (2).gameObject.GetComponent<SpriteRenderer> ().color;
		AnimMonster = GetComponent<Animator>();
	}

	void Update (){
		currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);
		// If no object tagged Player exists, See keeps its value from the last frame that found
		// one.
		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		if (Player != null) {
			See = Player.GetComponent<CharacterController> ().AllSee;
		}

		if (See) {
			this.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = Color.red;
			this.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = Color.red;
			this.transform.GetChild (2).gameObject.GetComponent<SpriteRenderer> ().color = Color.red;
		} else {
			this.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = colorStart1;
			this.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = colorStart2;
			this.transform.GetChild (2).gameObject.GetComponent<SpriteRenderer> ().color = colorStart3;
		}

		// A disabled collider marks a broken wall. When Dead is cleared while the collider is
		// still off, this branch runs once and re-enables the collider. On later frames neither
		// branch matches until the wall breaks again.
		if (!Dead && !this.transform.GetComponent<BoxCollider2D>().enabled){
			this.transform.GetComponent<BoxCollider2D>().enabled = true;
			this.transform.GetChild(0).gameObject.SetActive(true);
			this.transform.GetChild(1).gameObject.SetActive(true);
			this.transform.GetChild(2).gameObject.SetActive(true);
			AnimMonster.SetBool("Restart", true);
			AnimMonster.SetBool("Dead", false);
		}else if (Dead) {
			this.transform.GetChild(0).gameObject.SetActive(false);
			this.transform.GetChild(1).gameObject.SetActive(false);
			this.transform.GetChild(2).gameObject.SetActive(false);
			this.transform.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	void OnTriggerEnter2D (Collider2D coll){
		if (coll.gameObject.tag == "Weapon"){
			GameObject Player = GameObject.FindGameObjectWithTag("Player");
			// Weapon contacts made while WeaponBrokenRock is false are ignored.
			if (Player.GetComponent<CharacterController>().WeaponBrokenRock){
			Dead = true;
			this.transform.GetComponent<BoxCollider2D>().enabled = false;
			this.audio.PlayOneShot(AudioEffect);
			this.transform.GetChild(0).gameObject.SetActive(false);
			this.transform.GetChild(1).gameObject.SetActive(false);
			this.transform.GetChild(2).gameObject.SetActive(false);
			AnimMonster.SetBool("Restart", false);
			AnimMonster.SetBool("Dead", true);
			}
		}
	}
}

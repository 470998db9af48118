/*
 * Opens a door for the player. When a "Player"-tagged collider enters and its CharacterController
 * has KeyStone, the door disables the second child's BoxCollider2D and sets the Animator's Open
 * bool. Without KeyStone, it shows the first child for three seconds. Leaving the trigger sets
 * Exit and re-enables that collider.
 */
using UnityEngine;
using System.Collections;

public class Doors : MonoBehaviour {
	
	public Animator AnimMonster;
	private AnimatorStateInfo currentBaseState;
    public AudioClip AudioEffect;
    private bool menssage;

	// Use this for initialization
	void Start () {

		AnimMonster = GetComponent<Animator>();
	

	}
	
	// Update is called once per frame
	void Update () {

	
	}

	void OnTriggerEnter2D(Collider2D coll) {

		if(coll.gameObject.tag == "Player"){
		
		AnimMonster.SetBool("Exit", false);

        if (coll.GetComponent<CharacterController>().KeyStone)
        {
            transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            // The sound plays only when Open goes from false to true, so entering again after the
            // door is open stays silent.
            if (!AnimMonster.GetBool("Open"))
            {
				audio.PlayOneShot(AudioEffect);
            }
            AnimMonster.SetBool("Open", true);
        }else {
            transform.GetChild(0).transform.gameObject.SetActive(true);
            // menssage stays true while DelayMessage runs, so repeated entries do not start
            // overlapping three-second timers.
            if (!menssage)
            {
                StartCoroutine("DelayMessage");
            }
        }

	
		}
		
	}

	void OnTriggerExit2D(Collider2D coll) {

		if(coll.gameObject.tag == "Player"){
            AnimMonster.SetBool("Exit", true);
			transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
			
		}
	
	}

    IEnumerator DelayMessage()
    {
        menssage = true;
        yield return new WaitForSeconds(3f);
        transform.GetChild(0).transform.gameObject.SetActive(false);
        menssage = false;
    }
}

/*
 * Runs a one-time conversation with a troll after the player has killed the shadow boss. Update
 * shows the troll and enables this trigger only while the player's KilledShadowBoss is set.
 * Touching the trigger freezes the player, stops the main camera's music and starts Talking.
 * Talking alternates troll and Anya speech bubbles on a timer and ends by setting the player's
 * BloodStone, which the trigger checks so the talk never repeats.
 */
using UnityEngine;
using System.Collections;

public class TrollEvent : MonoBehaviour {

    public GameObject Troll;
    public GameObject Player;
    public Animator anim;

    public SpriteRenderer TrollTalk;
    public SpriteRenderer AnyaTalk;
    public Sprite[] Conversation;
    public Sprite[] ConversationKorean;

    AnimatorStateInfo currentBaseState;
    
    bool StartTalk;
    
    public SystemLanguage Language;

    void Start () {

        // On a Korean system the Korean sprites replace the conversation, so that array must hold
        // as many entries as Talking reads.
        Language = Application.systemLanguage;
        if (Language == SystemLanguage.Korean)
        {
            Conversation = ConversationKorean;
        }

        anim = Troll.GetComponent<Animator>();
        TrollTalk.enabled = false;
        AnyaTalk.enabled = false;
        StartTalk = false;
	}

    /// <summary>
    /// Re-running Start on every enable hides both bubbles and clears StartTalk; on the first
    /// enable Start therefore runs twice.
    /// </summary>
    void OnEnable () {
        Start();
    }
	
	void Update () {

        currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        Player = GameObject.FindGameObjectWithTag("Player");

        // Player is looked up again each frame; without one, nothing is shown or toggled.
        if (Player == null)
        {
            return;
        }

        // The troll and its trigger are switched on or off every frame to follow KilledShadowBoss.
        if (Player.GetComponent<CharacterController>().KilledShadowBoss) {

            Troll.SetActive(true);
            GetComponent<BoxCollider2D>().enabled = true;

        } else {

            Troll.SetActive(false);
            GetComponent<BoxCollider2D>().enabled = false;

        }
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        // StartTalk blocks a second start while Talking runs, and BloodStone, set when Talking
        // ends, blocks it afterwards.
        if (StartTalk) { return; }
        if (Player.GetComponent<CharacterController>().BloodStone) { return; }

        //Começar conversa troll
        if (coll.gameObject.tag == "Player") {
            // Stops the music on the main camera; Talking restarts it when the conversation ends.
            Player.GetComponent<CharacterController>().CancelControl = true;
            StartTalk = true;
            Camera.main.GetComponent<AudioSource>().audio.Stop();
            StartCoroutine("Talking");
        }

    }

    /// <summary>
    /// Needs at least 15 sprites: troll lines are entries 0, 1, 3, 4, 6, 7, 9, 10, 12 and 14, and
    /// Anya's are 2, 5, 8, 11 and 13. After a 1 second pause each line shows for 3 seconds, 46
    /// seconds in all, with the Animator's Start bool on while the troll speaks.
    /// </summary>
    IEnumerator Talking () {

        yield return new WaitForSeconds(1);

        TrollTalk.sprite = Conversation[0];
        TrollTalk.enabled = true;
        anim.SetBool("Start", true);

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[1];

        yield return new WaitForSeconds(3);

        anim.SetBool("Start", false);
        TrollTalk.enabled = false;

        AnyaTalk.sprite = Conversation[2];
        AnyaTalk.enabled = true;

        yield return new WaitForSeconds(3);

        anim.SetBool("Start", true);
        TrollTalk.sprite = Conversation[3];
        AnyaTalk.enabled = false;
        TrollTalk.enabled = true;

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[4];

        yield return new WaitForSeconds(3);

        TrollTalk.enabled = false;
        anim.SetBool("Start", false);
        AnyaTalk.sprite = Conversation[5];
        AnyaTalk.enabled = true;

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[6];
        AnyaTalk.enabled = false;
        TrollTalk.enabled = true;
        anim.SetBool("Start", true);

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[7];

        yield return new WaitForSeconds(3);

        TrollTalk.enabled = false;
        anim.SetBool("Start", false);
        AnyaTalk.sprite = Conversation[8];
        AnyaTalk.enabled = true;

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[9];
        AnyaTalk.enabled = false;
        TrollTalk.enabled = true;
        anim.SetBool("Start", true);

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[10];

        yield return new WaitForSeconds(3);

        TrollTalk.enabled = false;
        anim.SetBool("Start", false);
        AnyaTalk.sprite = Conversation[11];
        AnyaTalk.enabled = true;

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[12];
        AnyaTalk.enabled = false;
        TrollTalk.enabled = true;
        anim.SetBool("Start", true);

        yield return new WaitForSeconds(3);

        TrollTalk.enabled = false;
        anim.SetBool("Start", false);
        AnyaTalk.sprite = Conversation[13];
        AnyaTalk.enabled = true;

        yield return new WaitForSeconds(3);

        TrollTalk.sprite = Conversation[14];
        AnyaTalk.enabled = false;
        TrollTalk.enabled = true;
        anim.SetBool("Start", true);

        yield return new WaitForSeconds(3);

        TrollTalk.enabled = false;
        anim.SetBool("Start", false);

        // Control returns only here, after BloodStone is set, so the trigger cannot start the talk
        // again.
        Player.GetComponent<CharacterController>().BloodStone = true;
        Player.GetComponent<CharacterController>().CancelControl = false;

        Camera.main.GetComponent<AudioSource>().Play();

    }
}

/*
 * Runs a harpy boss intro when the player enters this trigger and the player's KilledHarpiaBoss
 * flag is false. The trigger sets the camera limits, raises two pillars and starts StartEvento,
 * which stops the camera's music, flashes the statue's eyes, breaks the statue, spawns the harpy
 * and plays a short sprite flicker before handing control back. Update watches the spawned harpy
 * and, once its life reaches zero, RetornMusic lowers the pillars, restores the camera limits and
 * restarts the music.
 */
using UnityEngine;
using System.Collections;

public class BossHarpiaEvento : MonoBehaviour
{
    public GameObject Estatua;
    public GameObject ExploStone;
    public Sprite EstatuaBroken;
    public Sprite[] HarpiaSprites;
    public GameObject Harpia;
    public GameObject Pilar1;
    public GameObject Pilar2;
    public AudioClip BrokenSound;
    public AudioClip EyesSound;
    public AudioClip HarpiaSound;
    public GameObject CameraMain;
    public GameObject Eyes;
    private GameObject Player;
    private bool Bstart;
    private GameObject Harp;

    /// <summary>
    /// Re-enabling resets the encounter so the trigger can fire again.
    /// </summary>
    void OnEnable ()
    {
        this.GetComponent<BoxCollider2D>().enabled = true;
        Pilar1.SetActive(false);
        Pilar2.SetActive(false);
        Eyes.SetActive(false);
        Bstart = false;
    }

    // Use this for initialization
    void Start ()
    {
	}

    // Update is called once per frame
    void Update ()
    {
        Player = GameObject.FindGameObjectWithTag("Player");

        // The statue stays broken on later visits once the boss has been killed.
        if (Player.GetComponent<CharacterController>().KilledHarpiaBoss)
            Estatua.GetComponent<SpriteRenderer>().sprite = EstatuaBroken;

        // Bstart is cleared as RetornMusic starts, so the restore runs once after the harpy dies.
        if (Harp != null && Harp.GetComponent<HarpiaBoss>().HarpiaLife <= 0 && Bstart)
        {
            Bstart = false;
            StartCoroutine("RetornMusic");
        }
    }
    void OnTriggerEnter2D (Collider2D coll)
    {
        // Bstart blocks a second start while the event or fight is running.
        if (Bstart)
            return;

        if (coll.gameObject.tag == "Player")
        {
            if (Player.GetComponent<CharacterController>().KilledHarpiaBoss)
                return;

            this.GetComponent<BoxCollider2D>().enabled = false;
            Bstart = true;
            Player.GetComponent<CharacterController>().CancelControl = true;
            // The left and right limits get the same value for the fight.
            CameraMain.GetComponent<CameraBehavior>().CameraMaxLeft = -48.52905f;
            CameraMain.GetComponent<CameraBehavior>().CameraMaxRight = -48.52905f;
            Pilar1.SetActive(true);
            Pilar2.SetActive(true);
            StartCoroutine("StartEvento");
        }
    }

    IEnumerator StartEvento()
    {
        CameraMain.GetComponent<AudioSource>().Stop();
        yield return new WaitForSeconds (2.0f);
        Eyes.SetActive(true);
        audio.PlayOneShot(EyesSound);
        yield return new WaitForSeconds (3.0f);

        GameObject obj = Instantiate(ExploStone, transform.position, Quaternion.identity)as GameObject;
        obj.GetComponent<StatuaEventoExplo>().StartEvento = true;
        audio.PlayOneShot(BrokenSound);
        Eyes.SetActive(false);
        Estatua.GetComponent<SpriteRenderer>().sprite = EstatuaBroken;

        Harp = Instantiate(Harpia, transform.position, Quaternion.identity)as GameObject;
        yield return new WaitForSeconds(0.3f);
        audio.PlayOneShot(HarpiaSound);
        // Alternates the two harpy sprites four times, 0.3 seconds apart, so HarpiaSprites needs
        // at least two entries; the harpy's Animator is enabled only after this.
        Harp.GetComponentInChildren<SpriteRenderer>().sprite = HarpiaSprites[0];
        yield return new WaitForSeconds(0.3f);
        Harp.GetComponentInChildren<SpriteRenderer>().sprite = HarpiaSprites[1];
        yield return new WaitForSeconds(0.3f);
        Harp.GetComponentInChildren<SpriteRenderer>().sprite = HarpiaSprites[0];
        yield return new WaitForSeconds(0.3f);
        Harp.GetComponentInChildren<SpriteRenderer>().sprite = HarpiaSprites[1];
        yield return new WaitForSeconds(0.3f);
        Harp.GetComponentInChildren<Animator>().enabled = true;
	    // Control returns about 6.5 seconds after StartEvento begins: 2 + 3 + five waits of 0.3.
	    Player.GetComponent<CharacterController>().CancelControl = false;
    }
    IEnumerator RetornMusic ()
    {
        yield return new WaitForSeconds (5.0f);
        Pilar1.SetActive(false);
        Pilar2.SetActive(false);
        // Restores a horizontal range wider than the fight's single value and sets both vertical
        // limits to the same value.
        CameraMain.GetComponent<CameraBehavior>().CameraMaxLeft = -66.87563f;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxRight = -47.07228f;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxUp = 3.03f;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxDown = 3.03f;
        CameraMain.GetComponent<AudioSource>().audio.Play();
    }
}

/*
 * Turns a portal into a two-step teleporter: the player's first touch activates it and shows a
 * short message, and each later touch opens a yes/no prompt. A yes runs DelayTeleport, which hides
 * the player and walks forward through the shared Portals array of the GameGUI on the GameOption
 * object to the next activated portal. It then moves the player there, copies that portal's camera
 * bounds and background color onto the main camera, and shows the player again. The Cancel flag
 * keeps the prompt from reopening until the player is at least 1 unit away, and the player's
 * CancelControl stays true while a message, prompt or teleport runs.
 */
using UnityEngine;
using System.Collections;

public class TeleportBehavior : MonoBehaviour {

    public int PortalNumber;
    GameObject[] Portais;
    GameObject Destination;
    public bool ActivedPortal;
    public Vector4 RoomPositionCamera;
    GameObject Player;
    public GameObject mesh;
    public bool Cancel;
    public GameObject TextSprite;
    public Sprite[] mensagensSprite;
    public Sprite[] KoreanMensagemSprite;
    public Sprite[] KoreanYesNo;
    public AudioClip SoundButtons;
    public AudioClip SoundTeleport;
    public AudioClip SoundActive;
    public GameObject noButton;
    public GameObject yesButton;
    GameObject CameraMain;
    public GameObject TeleportObj;
    public GameObject TeleportObjR;

    public float CameraMaxLeft;
    public float CameraMaxRight;
    public float CameraMaxUp;
    public float CameraMaxDown;

    public Color CameraColor;

    GameObject EffectCreate;
    private bool playsoundactive;

    private Vector3 velocity = Vector3.zero;

    public SystemLanguage Language;

    void Start () {

        // On a Korean system the message sprites are replaced, and the yes and no buttons take
        // entries 0 and 1 of KoreanYesNo.
        Language = Application.systemLanguage;
        if (Language == SystemLanguage.Korean)
        {
            mensagensSprite = KoreanMensagemSprite;
            yesButton.GetComponent<SpriteRenderer>().sprite = KoreanYesNo[0];
            noButton.GetComponent<SpriteRenderer>().sprite = KoreanYesNo[1];
        }

        Portais = GameObject.Find("GameOption").GetComponent<GameGUI>().Portals;

        var i = 0;
        // PortalNumber becomes this portal's index in the shared array, and DelayTeleport starts
        // its search from it; if the portal is not in the array, the inspector value stays.
        foreach (GameObject portalTemp in Portais) {

            if (portalTemp.gameObject == this.gameObject) {
                PortalNumber = i;
            }

            i++;
        }
    }

    void Update () {

        // Nothing runs while no object carries the Player tag; the camera and player are looked up
        // again every frame after that.
        if (GameObject.FindGameObjectWithTag("Player") == false)
        {
            return;
        }

        CameraMain = GameObject.FindGameObjectWithTag("MainCamera");
        Player = GameObject.FindGameObjectWithTag("Player");

        var distancePlayer = Vector3.Distance(transform.position, Player.transform.position);

        // Stepping 1 unit or more away clears Cancel, so the next trigger entry can show the
        // yes/no prompt again.
        if (distancePlayer >= 1) {
            Cancel = false;
        }
            
        if (ActivedPortal) {

            // The activation sound plays at most once per activation, and only if the player is
            // within 1 unit on the first frame the portal is seen active; the flag is set either
            // way.
            if (!playsoundactive) {
                
                if (distancePlayer < 1) {

                    GetComponent<AudioSource>().PlayOneShot(SoundActive);
                    
                }
                playsoundactive = true;

            }
            // Grows the mesh toward full size with a smoothing time of 1 second; velocity carries
            // the damping state between frames.
            mesh.transform.localScale = Vector3.SmoothDamp(mesh.transform.localScale, new Vector3(1,1,1), ref velocity, 1);

        } else {

            // An inactive portal keeps its mesh shrunk to almost nothing and rearms the activation
            // sound.
            mesh.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            playsoundactive = false;

        }
    
    }

    void OnTriggerEnter2D(Collider2D coll) {
        
        //Ativar o portal
        if (coll.gameObject.tag == "Player" && !ActivedPortal) {

			// Activation sets Cancel at its end, so the prompt block below is skipped in this same
			// call. Only a later entry, after the player steps away, can open the prompt.
			ActivedPortal = true;

            Player.GetComponent<CharacterController>().CancelControl = true;

            TextSprite.GetComponent<SpriteRenderer>().sprite = mensagensSprite[0];
            TextSprite.SetActive(true);

			StartCoroutine("DelayActivedPortal");

            Cancel = true;

        }
        
        //Já esta ativo e quer usar
		if (coll.gameObject.tag == "Player" && !Cancel) {
			// Sprite 2 asks the question, and the player stays frozen until CancelPortal or
			// EnterPortal closes the prompt.
			GetComponent<AudioSource>().PlayOneShot(SoundButtons);
			
            TextSprite.GetComponent<SpriteRenderer>().sprite = mensagensSprite[2];
            TextSprite.SetActive(true);

            Player.GetComponent<CharacterController>().CancelControl = true;

            noButton.SetActive(true);
            yesButton.SetActive(true);
            
		}

    }
    
    /// <summary>
    /// Shows message sprite 0 for 3 seconds and sprite 1 for 1 second, then hides the text and
    /// gives control back.
    /// </summary>
    IEnumerator DelayActivedPortal () {

        yield return new WaitForSeconds(3);
        TextSprite.GetComponent<SpriteRenderer>().sprite = mensagensSprite[1];
        
        yield return new WaitForSeconds(1);
        TextSprite.SetActive(false);
        Player.GetComponent<CharacterController>().CancelControl = false;

    }
    
    /// <summary>
    /// Closes the prompt and returns control; Cancel stays true until the player steps away, so
    /// standing inside the trigger does not reopen the prompt.
    /// </summary>
    void CancelPortal () {

        GetComponent<AudioSource>().PlayOneShot(SoundButtons);
        TextSprite.SetActive(false);
        Player.GetComponent<CharacterController>().CancelControl = false;
        noButton.SetActive(false);
        yesButton.SetActive(false);
        Cancel = true;


    }

    /// <summary>
    /// Closes the prompt but leaves player control off; DelayTeleport gives it back when the
    /// arrival finishes, about 9.1 seconds later.
    /// </summary>
    void EnterPortal () {

        GetComponent<AudioSource>().PlayOneShot(SoundButtons);

        TextSprite.SetActive(false);

        noButton.SetActive(false);
        yesButton.SetActive(false);
        Cancel = true;

        // The departure effect is placed 0.22 units below the player at z 0, and DelayTeleport
        // destroys it later.
        EffectCreate = Instantiate(TeleportObjR, new Vector3(Player.transform.position.x, Player.transform.position.y - 0.22f, 0), Quaternion.identity) as GameObject;
        StartCoroutine("DelayTeleport");

	}
    
    /// <summary>
    /// Turns the main camera back on 0.3 seconds after the jump, so the change of position and
    /// bounds happens while nothing is drawn.
    /// </summary>
    IEnumerator DelayTransfer () {

        yield return new WaitForSeconds(0.3f);
        CameraMain.transform.GetComponent<Camera>().enabled = true;

    }

    /// <summary>
    /// Timeline: 4.2 s of effect before the player's KidForm is hidden, 0.4 s more before the
    /// camera goes dark and the player moves, 0.2 s before the arrival effect, 0.4 s before KidForm
    /// shows again, and 3.9 s before control returns.
    /// </summary>
    IEnumerator DelayTeleport () {

        GetComponent<AudioSource>().pitch = 1;
        GetComponent<AudioSource>().PlayOneShot(SoundTeleport);

        yield return new WaitForSeconds(4.2f);

        Player.GetComponent<CharacterController>().KidForm.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        Destroy(EffectCreate);
        CameraMain.transform.GetComponent<Camera>().enabled = false;

        var numberAtual = PortalNumber;
        Destination = null;

        // Searches forward from this portal, wrapping to 0, for the first active portal. With four
        // portals, PortalNumber 2 and only portals 0 and 2 active, it checks 3, then 0, and picks
        // 0. When this portal is the only active one, the search comes back to it.
        while (Destination == null)
        {

            numberAtual++;

            if (numberAtual > Portais.Length - 1) {
                numberAtual = 0;
            }
            if (Portais[numberAtual].GetComponent<TeleportBehavior>().ActivedPortal) {
                Destination = Portais[numberAtual];
            }

        }

        Player.transform.position = Destination.transform.position;
        
        // The camera takes the destination portal's bounds and background color, so each portal
        // carries the settings of its own room.
        CameraMain.GetComponent<CameraBehavior>().CameraMaxUp = Destination.GetComponent<TeleportBehavior>().CameraMaxUp;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxDown = Destination.GetComponent<TeleportBehavior>().CameraMaxDown;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxLeft = Destination.GetComponent<TeleportBehavior>().CameraMaxLeft;
        CameraMain.GetComponent<CameraBehavior>().CameraMaxRight = Destination.GetComponent<TeleportBehavior>().CameraMaxRight;
        
        CameraMain.transform.GetComponent<Camera>().backgroundColor = Destination.GetComponent<TeleportBehavior>().CameraColor;

        // The destination's parent object is switched on before the camera returns, so the room
        // the player lands in is active.
        Destination.transform.parent.gameObject.SetActive(true);

        // Setting Cancel on the destination keeps the arriving player from being prompted there
        // until they step at least 1 unit away.
        Destination.GetComponent<TeleportBehavior>().Cancel = true;
        
        StartCoroutine("DelayTransfer");

        Destination = null;

        yield return new WaitForSeconds(0.2f);

        EffectCreate = Instantiate(TeleportObj, new Vector3(Player.transform.position.x, Player.transform.position.y - 0.22f, 0), Quaternion.identity) as GameObject;

        // A pitch of -1 plays the teleport clip backward for the arrival; the pitch is set back to
        // 1 at the end.
        GetComponent<AudioSource>().pitch = -1;
        GetComponent<AudioSource>().PlayOneShot(SoundTeleport);

        yield return new WaitForSeconds(0.4f);

        Player.GetComponent<CharacterController>().KidForm.SetActive(true);
        
        yield return new WaitForSeconds(3.9f);

        GetComponent<AudioSource>().pitch = 1;
        Player.GetComponent<CharacterController>().CancelControl = false;
        Destroy(EffectCreate);

    }
    
}

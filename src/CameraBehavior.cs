/*
 * Makes the camera follow the Player-tagged object inside fixed bounds and keeps the on-screen
 * controls pinned to the view. Each frame Update toggles the control colliders by pause state and
 * starts the CastlePlace hiding timer. It then clamps the player position into the bounds, or
 * locks x to BossPosition during a boss, and smooth-damps toward it. Last, it places the HUD
 * objects from the main camera's extents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CameraBehavior : MonoBehaviour
{
	public float CameraMaxLeft;
    public float CameraMaxRight;
    public float CameraMaxUp;
    public float CameraMaxDown;
    public float CameraAdjustHigh;
    public GameObject Player;
    public GameObject GameOver;
    public float AxisX;
    public float AxisY;
    private float StartX;

    public bool BossActive;
    public float BossPosition;
    public GameObject CastlePlace;

    public GameObject HeartToAdjust;
    public GameObject ButtonPauseAdjust;
    public GameObject ButtonLeftAdjust;
    public GameObject ButtonRightAdjust;
    public GameObject ButtonAttackAdjust;
    public GameObject ButtonJumpAdjust;
    public GameObject ManaBarAdjust;
    public float dampTime = 0.15f;
    Vector3 velocity = Vector3.zero;
    public float test = 1;



	// Use this for initialization
	void Start ()
    {
      StartX = transform.position.x;
    }

    void Update()
    {
        // Pause is read from timeScale: at zero the five control colliders stop taking touches,
        // and any other scale turns them back on.
        if (Time.timeScale == 0)
        {
            ButtonPauseAdjust.GetComponent<BoxCollider>().enabled = false;
            ButtonLeftAdjust.GetComponent<BoxCollider>().enabled = false;
            ButtonRightAdjust.GetComponent<BoxCollider>().enabled = false;
            ButtonAttackAdjust.GetComponent<BoxCollider>().enabled = false;
            ButtonJumpAdjust.GetComponent<BoxCollider>().enabled = false;
            
        }
        else
        {
            ButtonPauseAdjust.GetComponent<BoxCollider>().enabled = true;
            ButtonLeftAdjust.GetComponent<BoxCollider>().enabled = true;
            ButtonRightAdjust.GetComponent<BoxCollider>().enabled = true;
            ButtonAttackAdjust.GetComponent<BoxCollider>().enabled = true;
            ButtonJumpAdjust.GetComponent<BoxCollider>().enabled = true;
        }
        if (CastlePlace.activeSelf)
        {
            // This runs every frame while CastlePlace is active, so several delays can be pending;
            // the first to finish hides it.
            StartCoroutine("CastlePlaceDelay");
        }

        // The lookup gives null when nothing has the tag, which converts to false, so the camera
        // and HUD stay put that frame.
        if (GameObject.FindGameObjectWithTag("Player") == false)
        {
            return;
        }
        Player = GameObject.FindGameObjectWithTag("Player");

		// Clamp x: with bounds 0 and 50, a player at -3 gives 0 and one at 60 gives 50; the right
		// check runs last, so it wins if the bounds cross.
		if (Player.transform.position.x < CameraMaxLeft)
        {
			AxisX = CameraMaxLeft;
        }
		else
        {
            AxisX = Player.transform.position.x;
        }
		if(Player.transform.position.x > CameraMaxRight)
        {
            AxisX = CameraMaxRight;
        }

		// Same clamp on y, with the lower bound checked last.
		if (Player.transform.position.y > CameraMaxUp)
        {
			AxisY = CameraMaxUp;
        }
		else
        {
            AxisY = Player.transform.position.y;
        }
		if(Player.transform.position.y < CameraMaxDown)
        {
            AxisY = CameraMaxDown;
        }
        // During a boss only x is locked; y still follows the player.
        if (BossActive)
        {
            AxisX = BossPosition;
        }

		// The velocity field carries over between frames so the damping stays smooth; z is fixed
		// at -0.5.
		transform.position = Vector3.SmoothDamp(transform.position, new Vector3 (AxisX, CameraAdjustHigh + AxisY, -0.5f), ref velocity, dampTime);

        if (GetComponent<Camera>().enabled) {
            float vertExtent = Camera.main.orthographicSize;
            float horizExtent = Camera.main.aspect * vertExtent;

            // orthographicSize is half the view height. With size 5 and aspect 16/9, horizExtent
            // is about 8.89, so the jump button sits about 8.61 right of and 3.52 below the
            // camera.
            Vector3 TopleftCorner = new Vector3(-horizExtent + 1.56f, vertExtent/2f, 0) + Camera.main.transform.position;
            Vector3 TopleftCorner1 = new Vector3(-horizExtent + 0.02f, vertExtent - 0.28f, 0) + Camera.main.transform.position;
            Vector3 TopRight = new Vector3(horizExtent - 0.15f, vertExtent/1.15f, 0) + Camera.main.transform.position;
            Vector3 BottomLeft = new Vector3(-horizExtent + 0.29f, -vertExtent/1.42f, 0) + Camera.main.transform.position;
            Vector3 BottomLeft1 = new Vector3(-horizExtent + 0.83f, -vertExtent/1.42f, 0) + Camera.main.transform.position;
            Vector3 BottomLeft2 = new Vector3(horizExtent - 0.83f, -vertExtent/1.42f, 0) + Camera.main.transform.position;
            Vector3 BottomLeft3 = new Vector3(horizExtent - 0.28f, -vertExtent/1.42f, 0) + Camera.main.transform.position;

            HeartToAdjust.transform.position = TopleftCorner;
            ButtonPauseAdjust.transform.position = TopRight;
            ButtonLeftAdjust.transform.position = BottomLeft;
            ButtonRightAdjust.transform.position = BottomLeft1;
            ButtonAttackAdjust.transform.position = BottomLeft2;
            ButtonJumpAdjust.transform.position = BottomLeft3;
            ManaBarAdjust.transform.position = TopleftCorner1;
        }
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stops while timeScale is zero.
    /// </summary>
    IEnumerator CastlePlaceDelay()
    {
        yield return new WaitForSeconds(3);
        CastlePlace.SetActive(false);
    }

}

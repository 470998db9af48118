/*
 * Slides a wall along x between its start position and DestinyPosition while Active is set, and
 * ends the activation after TimeToChange seconds. During an activation the wall moves toward the
 * point for its current status: Closed toward DestinyPosition, Opened toward the start. The status
 * flips only when the time runs out, so a Closed wall ends an activation at DestinyPosition marked
 * Opened, and the next activation takes it back. The sound plays once per activation and is
 * rearmed at timeout.
 */
using UnityEngine;

public enum StatusWall {
    Closed,
    Opened
}

public class WallBoss : MonoBehaviour {

    public float DestinyPosition;
    float StartPosition;
    public bool Active;
    public AudioClip SoundEffect;
    public StatusWall CurrentStatus;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;
    public float TimeToChange = 3;
    float TimeNewStatus;
    public bool PlaySound;

	void Start () {
        StartPosition = transform.position.x;
    }
	
	void Update () {

        if (Active)
        {

            if (!PlaySound)
            {
                GetComponent<AudioSource>().PlayOneShot(SoundEffect);
                PlaySound = true;
            }

            TimeNewStatus += Time.deltaTime;

            if (TimeNewStatus > TimeToChange)
            {
                Active = false;
                PlaySound = false;
                TimeNewStatus = 0;

                if (CurrentStatus == StatusWall.Closed)
                {
                    CurrentStatus = StatusWall.Opened;
                } else
                {
                    CurrentStatus = StatusWall.Closed;
                }
            }

            if (CurrentStatus == StatusWall.Closed)
            {
                transform.position = Vector3.SmoothDamp(transform.position, new Vector3(DestinyPosition, transform.position.y, 0), ref velocity, dampTime);
            }
            else if (CurrentStatus == StatusWall.Opened)
            {
                transform.position = Vector3.SmoothDamp(transform.position, new Vector3(StartPosition, transform.position.y, 0), ref velocity, dampTime);
            }

        }

    }

}

/*
 * Relays a press to the object tagged Player: Update looks the player up every frame, and
 * PressButton sends it MoveLeft or MoveRight, with MoveLeft winning if both flags are set.
 */
using UnityEngine;

public class ButtonMove : MonoBehaviour {
    
    private GameObject oPlayer;
	public bool MoveRight;
	public bool MoveLeft;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        oPlayer = GameObject.FindGameObjectWithTag("Player");

    }


    void PressButton()
    {
        if (oPlayer == null) {
            return;
        }
        if (MoveLeft)
        {
			oPlayer.SendMessage ("MoveLeft", SendMessageOptions.DontRequireReceiver);
		}
		else if(MoveRight)
        {
			oPlayer.SendMessage ("MoveRight", SendMessageOptions.DontRequireReceiver);
		}
	}
}

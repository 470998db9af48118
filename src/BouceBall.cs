/*
 * Moves an object diagonally and bounces it off objects tagged Ground, using four rays of length
 * RayDistance cast each LateUpdate from its centre. Each ray that hits the player calls
 * GiveDamage(2) on it, so one frame can deal damage more than once. The position taken on enable
 * is put back on disable.
 */
using UnityEngine;

public class BouceBall : MonoBehaviour
{
	public float MoveSpeed;
	public float JumpHeight;
	public float MovUpDown;
	public float MovLeftRight;
	public bool UpHit;
	public bool DownHit;
	public bool LeftHit;
	public bool RightHit;
	public GameObject Player;
	public Vector3 StartPosition;
	public float RayDistance = 1;
	public int MonsterDamage = 1;
	
    void OnEnable ()
    {
        StartPosition = this.transform.position;
    }
    void OnDisable()
    {
        this.transform.position = StartPosition;
    }
	void Start ()
	{
		MovLeftRight = MoveSpeed;
		MovUpDown = MoveSpeed;
	}
	void LateUpdate ()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		RaycastHit2D hitUp = Physics2D.Raycast (transform.position, Vector2.up, RayDistance);
		RaycastHit2D hitDown = Physics2D.Raycast (this.transform.position, -Vector2.up, RayDistance);
		RaycastHit2D hitLeft = Physics2D.Raycast (this.transform.position, -Vector2.right, RayDistance);
		RaycastHit2D hitRight = Physics2D.Raycast (this.transform.position, Vector2.right, RayDistance);
		
		if (hitUp.collider != null)
		{
			if (hitUp.collider.tag == "Player")
			{
				Player.GetComponent<CharacterController>().GiveDamage(2);
			}
			if (hitUp.collider.tag == "Ground")
				UpHit = true;
			else
				UpHit = false;
		}
		else
			UpHit = false;
		
		if (hitDown.collider != null)
		{
			if (hitDown.collider.tag == "Player")
			{
				Player.transform.GetComponent<CharacterController>().GiveDamage(2);
			}
			
			if (hitDown.collider.tag == "Ground")
				DownHit = true;
			else
				DownHit = false;
		}
		else
			DownHit = false;
		if (hitLeft.collider != null)
		{
			if (hitLeft.collider.tag == "Player")
			{
				Player.transform.GetComponent<CharacterController>().GiveDamage(2);	
			}
			
			if (hitLeft.collider.tag == "Ground")
				LeftHit = true;
			else
				LeftHit = false;
		}
		else
			LeftHit = false;
		
		if (hitRight.collider != null)
		{
			if (hitRight.collider.tag == "Player")
			{
				Player.transform.GetComponent<CharacterController>().GiveDamage(2);
			}
			if (hitRight.collider.tag == "Ground")
				RightHit = true;
			else
				RightHit = false;
		}
		else
			RightHit = false;
		
		// Each hit sets a direction rather than flipping it, so the ball keeps moving away from a
		// wall it still touches; if both opposite rays hit, the later check (down, then right)
		// wins.
		if (UpHit)
			MovUpDown = -MoveSpeed;
		if (DownHit)
			MovUpDown = MoveSpeed;
		if (LeftHit)
			MovLeftRight = MoveSpeed;
		if (RightHit)
			MovLeftRight = -MoveSpeed;
		
		// Example: with MoveSpeed 2 it starts at (2, 2) per second; a ceiling hit changes that to
		// (2, -2).
		transform.position += new Vector3 (MovLeftRight, MovUpDown, 0) * Time.deltaTime;
	}

}

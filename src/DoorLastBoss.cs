/*
 * When enabled, sets each of three statues to its boss's sprite if that boss was killed, or to
 * SpritesBoss[0] if not, and opens both walls only when all three are dead. Disabling resets every
 * statue to SpritesBoss[0].
 */
using UnityEngine;

public class DoorLastBoss : MonoBehaviour {

	public GameObject Wall1, Wall2;
	/// <summary>
	/// Index 0 is the default statue sprite; 1, 2 and 3 belong to Statue1, Statue2 and Statue3.
	/// </summary>
	public Sprite[]  SpritesBoss;
	public GameObject Statue1, Statue2, Statue3;
	private GameObject Player;

	void Start () {
	

		
	}
	
	void OnEnable() {
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Player.GetComponent<CharacterController>().KilledShadowBoss == true){
				Statue1.GetComponent<SpriteRenderer>().sprite = SpritesBoss[1];
			}else{
				Statue1.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];
			}
			if(Player.GetComponent<CharacterController>().KilledCrawlerBoss == true){
				Statue2.GetComponent<SpriteRenderer>().sprite = SpritesBoss[2];
			}else{
				Statue2.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];
			}
			if(Player.GetComponent<CharacterController>().KilledHarpiaBoss == true){
				Statue3.GetComponent<SpriteRenderer>().sprite = SpritesBoss[3];
			}else{
				Statue3.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];
			}
		
		// The flags are read only on enable, so a kill made while this object is active shows the
		// next time it is enabled.
		if(Player.GetComponent<CharacterController>().KilledShadowBoss == true &&
			Player.GetComponent<CharacterController>().KilledCrawlerBoss == true &&
			Player.GetComponent<CharacterController>().KilledHarpiaBoss == true){
			Wall1.GetComponent<WallBoss>().Active = true;
			Wall2.GetComponent<WallBoss>().Active = true;
		}
	}
	
	void OnDisable() {
		Statue3.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];
		Statue2.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];
		Statue1.GetComponent<SpriteRenderer>().sprite = SpritesBoss[0];	
	}
	void Update () {
		Player = GameObject.FindGameObjectWithTag("Player");
		
	}

}

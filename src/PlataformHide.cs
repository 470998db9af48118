/*
 * Each frame shows the mesh only while the tagged player's CharacterController has AllSee set.
 */
using UnityEngine;

public class PlataformHide : MonoBehaviour {

	private GameObject Player;
	public GameObject mesh;



	void Update () 
	{
		Player=GameObject.FindGameObjectWithTag("Player");
		if(Player.GetComponent<CharacterController>().AllSee)
		{
			mesh.SetActive(true);
		}else
		{
			mesh.SetActive(false);
		}


	
	}
}

/*
 * Every 2.5 seconds, counts how many Orbs report Actived. Once all of them do, it sets Active on
 * both walls' WallBoss components and stops checking.
 */
using UnityEngine;

public class OrbActivedController : MonoBehaviour {
	public GameObject Wall1;
	public GameObject Wall2;
	public GameObject[] Orbs;
	public float timeToEvent;
	public int count;
	private bool EventActived;
	void Start () {
	
	}

	void Update () {
		timeToEvent += Time.deltaTime;
		if (timeToEvent > 2.5f && !EventActived) {
			count = 0;
			for(int i = 0; i < Orbs.Length; i++){
				if (Orbs[i].GetComponent<OrbActivation>().Actived){
					count++;
				}
			}
			// An empty Orbs array also matches, so the walls activate at the first check.
			if (count == Orbs.Length){
					Wall1.GetComponent<WallBoss>().Active = true;
					Wall2.GetComponent<WallBoss>().Active = true;
					EventActived = true;
			}
			timeToEvent = 0;
		}
	}
}

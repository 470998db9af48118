/*
 * Aims once, at spawn, at the player's position flattened to z 0, then flies straight along its
 * forward axis at Speed units per second without tracking.
 */
using UnityEngine;

public class ThrowObject : MonoBehaviour {

    public float Speed;
    public float MonsterDamage = 1;
    Vector3 Destiny;
	
    void Start () {

        Destiny = GameObject.FindGameObjectWithTag("Player").transform.position;
        Destiny = new Vector3(Destiny.x, Destiny.y, 0);

        transform.LookAt(Destiny);
    }
	
	void Update () {
        transform.Translate(Vector3.forward * Speed * Time.deltaTime);
	}

}

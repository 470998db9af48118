/*
 * Sends the named message to target when a collider with the configured tag enters the trigger; a
 * target with no receiver raises no error.
 */
using UnityEngine;

public class SendOnTrigger : MonoBehaviour {

	 public GameObject target;
    public string message;

    public string TagCollider;
    public int MonsterDamage=1;

	void OnTriggerEnter2D(Collider2D coll) {


     if(coll.gameObject.tag==TagCollider)
        target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
  

    }
}

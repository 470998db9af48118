using UnityEngine;

public class AutoDisableSpell : MonoBehaviour
{
    public float timecount = 0;
	// Use this for initialization
	void Start () 
    {	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (this.gameObject.activeSelf)
        {
            timecount += Time.deltaTime;
            // The counter resets before deactivating, so the next time the object is enabled it
            // stays active another full 2 seconds.
            if (timecount >= 2)
            {
                timecount = 0;
                this.gameObject.SetActive(false);
            }
        }
	}
}

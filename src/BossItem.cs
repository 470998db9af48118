/*
 * Shrinks an object from scale 2 down to MinSize at speed units per second, playing the first
 * effect clip once as it starts, then spawns ItemInside, hides the child sprite and destroys
 * itself after DestroyTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BossItem : MonoBehaviour
{
    public GameObject ItemInside;
    public float speed = 1.0f;
    public float MinSize = 1;
    public float DestroyTime = 5;
    private bool destroy;
    public AudioClip[] AudioEffects;
    bool PlayAudioInicial;

	// Use this for initialization
	void Start () 
    {
        transform.localScale = new Vector3(2, 2, 0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Example: with speed 1 and MinSize 1, the shrink from 2 takes about one second.
        if (transform.localScale.x > MinSize)
        {
            if (!PlayAudioInicial)
            {
                audio.PlayOneShot(AudioEffects[0]);
                PlayAudioInicial = true;
            }
            transform.localScale -= new Vector3 (speed, speed, 0) * Time.deltaTime;
        }
        else
        {
            // The destroy flag guards the spawn so the item appears only once.
            if (!destroy)
            {
                Instantiate (ItemInside, transform.position, Quaternion.identity);
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                StartCoroutine("DelayDestroy");
                destroy = true;
            }
        }
	}
    IEnumerator DelayDestroy ()
    {
        yield return new WaitForSeconds (DestroyTime);
        Destroy (this.gameObject);
    }
}

using UnityEngine;

public class DestroyHimself : MonoBehaviour {
	public float timeToDestroy;
		float TimeDestroy;
	
	public bool fader;
	private float Timefader;
	
	void Start () {
	
	}
	
	void Update () {
		TimeDestroy += Time.deltaTime;
		
		if(fader == true){
			Timefader+= Time.deltaTime;
			
			if(Timefader > 0.4f){
			
				// Colour components (0..1) are cast straight to bytes.
				GetComponent<SpriteRenderer>().color = new Color32((byte)GetComponent<SpriteRenderer>().color.r,(byte)GetComponent<SpriteRenderer>().color.g,(byte)GetComponent<SpriteRenderer>().color.b, (byte)(GetComponent<SpriteRenderer>().color.a - 1));
				Timefader = 0;
			}
		}
		// The object is removed once timeToDestroy seconds have passed; with 0 it goes on its
		// first Update.
		if(TimeDestroy >= timeToDestroy){
			Destroy(gameObject);	
		}
	}
}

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
			
				// The colour is read in bytes (0..255), and the alpha loses one of them.
				Color32 color = GetComponent<SpriteRenderer>().color;
				GetComponent<SpriteRenderer>().color = new Color32(color.r,color.g,color.b, (byte)(color.a - 1));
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

using UnityEngine;

/// <summary>
/// Cycles the sprite colour through Colors while Actived is set; Colors needs at least six slots
/// because Start overwrites the first six.
/// </summary>
public class ShieldSpell : MonoBehaviour {
	
	public Color32[] Colors;
	private float timecount;
	private int countColor;
	public float TimeChangeColor = 1;
	public bool Actived;
	// Use this for initialization
	void Start () {
	
		Colors[ 0 ] = Color.red;
		Colors[ 1 ] = Color.blue;
		Colors[ 2 ] = Color.cyan;
		Colors[ 3 ] = Color.white;
		Colors[ 4 ] = Color.yellow;
		Colors[ 5 ] = Color.green;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
			timecount +=  Time.deltaTime;
			// The colour changes once every TimeChangeColor seconds.
			if ( timecount > TimeChangeColor ) {
			if ( Actived ) {
			timecount = 0;
			countColor ++;
			if ( countColor >= Colors.Length ) {
			countColor = 0;
			}
			
			gameObject.GetComponent<SpriteRenderer> ( ).color = Colors[ countColor ];
			}
		}
	}
}

/*
 * When StartEvento is set, makes each object in Objetos dynamic, zeroes its velocity and pushes it
 * with a force that steps through a grid of directions. The flag then clears, so the burst happens
 * once, and this object is destroyed after DestroyTime seconds.
 */
using UnityEngine;
using System.Collections;

public class  StatuaEventoExplo : MonoBehaviour {
	
	public GameObject[] Objetos;
	
	public bool StartEvento;
	
	public int DestroyTime = 2;
	
	private int X;
	 
	private int Y;
	 
	public float ExploStr = 1;
	
	public float Gravity = 1;
	
	
	// Use this for initialization
	void Start () {
		X = -1;
		X = -1;
			
	}
	
	// Update is called once per frame
	void Update () {
	 
		if ( StartEvento ) {
			for ( var i = 0; i < Objetos.Length; i ++ ) {
			 
				Objetos[i].rigidbody2D.gravityScale = Gravity;
				 
				Objetos[i].rigidbody2D.isKinematic = false;
				 
				Objetos[i].rigidbody2D.velocity = Vector2.zero;
			
				// X cycles through -1, 0 and 1, and Y rises by one after each cycle. Starting from
				// Y 0, the first four pushes are (-1,0), (0,0), (1,0) and (-1,1), each multiplied
				// by ExploStr.
				Objetos[i].rigidbody2D.AddForce ( new Vector2 ( X, Y ) * ExploStr  );
			
				X ++;
			
				if ( X == 2 ) {
			 
					X = -1;
				
					Y ++;
				
				}
			StartEvento = false;
			}
			StartCoroutine ( "DelayDestroy" );
		
		}
	
	} 
	IEnumerator DelayDestroy ( ) {
		

		yield return new WaitForSeconds ( DestroyTime );

    	Destroy ( gameObject );
	
	}
}

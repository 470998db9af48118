/*
 * Shows the orb sprite dark gray until Actived is set and white while it is set, checking the flag
 * every frame.
 */
using UnityEngine;

public class OrbActivation : MonoBehaviour {
	public bool Actived;
	void Start () {
		gameObject.GetComponent<SpriteRenderer> ().color = new Color32 (41, 41, 41, 255);
	}

	void Update () {
		if (Actived) {
			gameObject.GetComponent<SpriteRenderer> ().color = Color.white;
		} else {
			gameObject.GetComponent<SpriteRenderer> ().color = new Color32 (41, 41, 41, 255);
		}
	}
}

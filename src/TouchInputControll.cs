/*
 * On each frame with at least one touch, casts a 3D ray from every touch through this object's
 * camera, limited to touchInputMask. It sends PressButton with the hit point to each object that
 * was hit. touchList is rebuilt with those objects on every such frame, after its previous
 * contents are copied into touchesOld.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInputControll : MonoBehaviour {

	public LayerMask touchInputMask;
	private List<GameObject> touchList = new List<GameObject>();
	private GameObject[] touchesOld;
	private RaycastHit hit;
	
	void Update () {
		
		if (Input.touchCount > 0)
		{

			touchesOld = new GameObject[touchList.Count];
			touchList.CopyTo(touchesOld);
			touchList.Clear();

            foreach (Touch touch in Input.touches) {
					
				// camera is this component's own Camera, so the ray starts from the camera this
				// script is attached to.
				Ray ray = camera.ScreenPointToRay(touch.position);

				if(Physics.Raycast(ray, out hit, Mathf.Infinity, touchInputMask))
				{
					GameObject recipient = hit.transform.gameObject;
					touchList.Add(recipient);

                    // A touch has exactly one phase per frame, and every phase sends the same
                    // message, so a held touch calls PressButton once per frame. Objects without
                    // that method are skipped without error.
                    if (touch.phase == TouchPhase.Began) {
						recipient.SendMessage("PressButton", hit.point, SendMessageOptions.DontRequireReceiver);
					}
                    if (touch.phase == TouchPhase.Stationary) {
						recipient.SendMessage("PressButton", hit.point, SendMessageOptions.DontRequireReceiver);
					}
                    if (touch.phase == TouchPhase.Moved) {
						recipient.SendMessage("PressButton", hit.point, SendMessageOptions.DontRequireReceiver);
					}

                    if (touch.phase == TouchPhase.Canceled) {
						recipient.SendMessage("PressButton", hit.point, SendMessageOptions.DontRequireReceiver);
					}
                    if (touch.phase == TouchPhase.Ended) {
						recipient.SendMessage("PressButton", hit.point, SendMessageOptions.DontRequireReceiver);
					}	
				}
					
            }

		}
		
	}

}

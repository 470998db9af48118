using UnityEngine;

/// <summary>
/// Flags for the ad banner on the camera. The banner itself is an ad service, which is not part of
/// this project: nothing here shows an ad.
/// </summary>
public class Menu : MonoBehaviour {

	public bool ActiveBanner;
	public bool TopBanner;
}

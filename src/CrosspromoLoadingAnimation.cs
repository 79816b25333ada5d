/*
 * Spins two circles clockwise, at 100 and 80 degrees per second.
 */
using UnityEngine;

public class CrosspromoLoadingAnimation : MonoBehaviour {
	public GameObject OuterCircle;
	public GameObject InnerCircle;
	
	void Update () {
		OuterCircle.transform.Rotate (0, 0, -100 * Time.deltaTime);
		InnerCircle.transform.Rotate (0, 0, -80 * Time.deltaTime);
	}
}

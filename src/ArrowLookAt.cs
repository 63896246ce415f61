/*
 * Turns its object every frame to face the target transform.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour {
	public Transform target;
	void Update () {
		transform.LookAt (target);
	}
}

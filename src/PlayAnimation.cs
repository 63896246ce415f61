using UnityEngine;

public class PlayAnimation : MonoBehaviour {

	public string animName;

	// Use this for initialization
	void Start () {
		// The clip name comes from the GameObject name, so both must match.
		GetComponent<Animation>().Play (gameObject.name);
	}
}

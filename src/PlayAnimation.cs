using UnityEngine;

public class PlayAnimation : MonoBehaviour {

	public string animName;

	// Use this for initialization
	void Start () {
		GetComponent<Animation>().Play (animName);
	}
}

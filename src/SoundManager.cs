/*
 * Keeps one SoundManager across scene loads; later copies destroy their own GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	// Use this for initialization
	void Start () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}
	
}

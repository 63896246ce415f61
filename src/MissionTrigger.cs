/*
 * Counts deliveries into this trigger toward target, from either a Stone-tagged object or a crane
 * carrying active stones. Each delivery raises counter, updates the shared progress bar and
 * completes the mission once counter reaches target.
 */
using UnityEngine;

public class MissionTrigger : MonoBehaviour {
	public int target;
	public int counter;
	string Stone = "Stone";
	string Crane = "Crane";
	void Start () {
		counter = 0;
	}
	void OnTriggerEnter(Collider col){
		if (col.CompareTag (Stone)) {
			Destroy (col.gameObject);
			counter++;
			// Fill is the delivered fraction; with target 4, three deliveries give 0.75.
			GameManager.instance.progressBar.fillAmount = (float)counter / target;
			if (counter>=target) {
				GameManager.instance.MissionComplete ();
			}
		}else if(col.CompareTag(Crane)){
			// Counts a crane only while its stones object is active; hiding it afterwards stops
			// one load from counting twice.
			if (col.GetComponentInParent<CraneController> ().stones.activeSelf) {
				col.GetComponentInParent<CraneController> ().stones.SetActive (false);
				transform.GetChild (0).gameObject.SetActive (true);
				counter++;
				GameManager.instance.progressBar.fillAmount = (float)counter / target;
				if (counter>=target) {
					GameManager.instance.MissionComplete ();
				}
			}
		}

	}
}

/*
 * Counts Trigger-tagged objects hit while GameManager allows it, and completes the mission after
 * 22.
 */
using UnityEngine;

public class WaterShower : MonoBehaviour {
	int counter;
	int target = 22;
	string Trigger = "Trigger";
	void OnTriggerEnter(Collider col){
		if (col.CompareTag (Trigger)) {
			if (GameManager.instance.canTriggerEnter) {
				// Deactivating the hit object stops it from being counted a second time.
				col.gameObject.SetActive (false);
				counter++;
				GameManager.instance.progressBar.fillAmount = (float)counter / target;
				if (counter >= target) {
					GameManager.instance.MissionComplete ();
				}
			}
		}
	}
}

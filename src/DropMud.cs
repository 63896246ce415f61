using UnityEngine;

public class DropMud : MonoBehaviour {
	public GameObject mudPrefab;
	public Transform carriedObj;
	int counter;
	int target = 22;
	string Trigger = "Trigger";
	void OnTriggerEnter(Collider col){
		if (col.CompareTag (Trigger)) {
			if (GameManager.instance.canTriggerEnter) {
				// Each road segment gets one pile; at 22 the load is spent.
				col.gameObject.SetActive (false);
				Transform segment = col.transform.parent;
				GameObject mud = Instantiate (mudPrefab, segment.position, Quaternion.identity);
				mud.transform.parent = segment;
				counter++;
				GameManager.instance.progressBar.fillAmount = (float)counter / (float)target;
				if (counter >= target) {
					carriedObj.gameObject.SetActive (false);
					GameManager.instance.MissionComplete ();
				}
			}
		}
	}
}

using UnityEngine;

public class ChangeMaterial : MonoBehaviour {
	public Material targetMat;
	public Transform carriedObj;
	int counter;
	int target = 22;
	string Trigger = "Trigger";
	void OnTriggerEnter(Collider col){
		if (col.CompareTag (Trigger)) {
			if (GameManager.instance.canTriggerEnter) {
				// Each road segment gets the new surface once; carriedObj is unset in missions 5, 6 and 9.
				col.gameObject.SetActive (false);
				col.transform.parent.GetComponent<Renderer> ().material = targetMat;
				counter++;
				GameManager.instance.progressBar.fillAmount = (float)counter / (float)target;
				if (counter >= target) {
					if (carriedObj != null)
						carriedObj.gameObject.SetActive (false);
					GameManager.instance.MissionComplete ();
				}
			}
		}
	}
}

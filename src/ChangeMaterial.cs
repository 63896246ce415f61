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
				// Each road segment is covered once; carriedObj is unset in missions 5, 6 and 9.
				col.gameObject.SetActive (false);
				Cover (col.transform.parent);
				counter++;
				GameManager.instance.progressBar.fillAmount = (float)counter / target;
				if (counter >= target) {
					if (carriedObj != null)
						carriedObj.gameObject.SetActive (false);
					GameManager.instance.MissionComplete ();
				}
			}
		}
	}
	// Gives the road segment the new surface.
	protected virtual void Cover(Transform segment){
		segment.GetComponent<Renderer> ().material = targetMat;
	}
}

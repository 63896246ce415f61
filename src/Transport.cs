/*
 * Tracks whether an MC-tagged collider is inside this trigger and shows or hides the drop button's
 * first child to match.
 */
using UnityEngine;

public class Transport : MonoBehaviour
{
	public bool isIn;
	string Stone = "Stone";
	string MC = "MC";
	void OnTriggerExit(Collider col)
	{
		if (col.CompareTag(Stone))
		{
			// A stone leaving counts as a failure only while GameManager's canTriggerEnter is
			// false.
			if(!GameManager.instance.canTriggerEnter)
				GameManager.instance.MissionFail();
		}
		else if (col.CompareTag(MC))
		{
			isIn = false;
			GameManager.instance.dropButton.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	void OnTriggerEnter(Collider col){
		if (col.CompareTag (MC)) {
			isIn = true;
			GameManager.instance.dropButton.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
}

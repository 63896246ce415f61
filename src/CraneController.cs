using UnityEngine;

public class CraneController : MonoBehaviour {
	// The load the crane carries; MissionTrigger counts it and hides it.
	public GameObject stones;
}

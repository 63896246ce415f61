using UnityEngine;

// Counts the road segments as ChangeMaterial does, but leaves a pile on each instead of a new surface.
public class DropMud : ChangeMaterial {
	public GameObject mudPrefab;
	protected override void Cover(Transform segment){
		GameObject mud = Instantiate (mudPrefab, segment.position, Quaternion.identity);
		mud.transform.parent = segment;
	}
}

/*
 * Destroys this object once it is more than two viewport widths left of the main camera's view.
 */
using UnityEngine;

public class BrockenWallControll : MonoBehaviour {
	void Update() {
		if (Camera.main.WorldToViewportPoint(transform.position).x < -2) {
			Destroy(gameObject);
		}
	}
}

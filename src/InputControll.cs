using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mouse and touch input in one place: the buttons and screen points that went down this frame.
/// </summary>
public class InputControll {
	public static bool getMouse (int button) {
		return Input.GetMouseButtonDown (button);
	}

	public static List<Vector3> getAllMouseDown () {
		List<Vector3> downs = new List<Vector3> ();
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				downs.Add (Input.GetTouch (i).position);
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			downs.Add (Input.mousePosition);
		}
		return downs;
	}
}

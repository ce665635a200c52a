using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating score text: it stands where it was earned, then rises and fades over a second and
/// removes itself.
/// </summary>
public class GameTextControll : MonoBehaviour {
	private Vector3 start_position;
	private float time;

	public void Initialize (Vector3 position) {
		start_position = position;
		time = 0f;
		transform.position = position;
	}

	void Update () {
		time += Time.deltaTime;
		transform.position = start_position + new Vector3 (0f, time, 0f);
		Color c = GetComponent<Text> ().color;
		c.a = 1f - Mathf.Clamp01 (time);
		GetComponent<Text> ().color = c;
		if (time >= 1f) {
			Destroy (gameObject);
		}
	}
}

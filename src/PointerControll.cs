/*
 * Pulses the sprite. current moves back and forth between 0 and 1 at one unit per second, and
 * lerps the scale between min_scale and max_scale and the red channel between min_color and
 * max_color.
 */
using UnityEngine;

public class PointerControll : MonoBehaviour {
	public float min_scale;
	public float max_scale;
	public float min_color;
	public float max_color;

	float current = 0f;
	float add = 1f;

	void Start () {
		UpdateColors (0f);
	}

	void Update () {
		UpdateColors (Time.deltaTime);
	}

	void UpdateColors(float delta){
		current += add * delta;
		if (add>0){
			if (current>1f){
				add=-1f;
				current=1f;
			}
		} else {
			if (current<0f){
				add=1f;
				current=0f;
			}
		}
		transform.localScale = Vector3.one * Mathf.Lerp (min_scale, max_scale, current);
		GetComponent<SpriteRenderer> ().color = new Color (Mathf.Lerp (min_color, max_color, current), 0f, 0f, 1f);
	}
}

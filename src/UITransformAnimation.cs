/*
 * Bounces a UI element. Every animation_time seconds, it makes jump_time hops, each launched at
 * jump_speed and slowed by gravity. Then it restores normal_position and normal_rotation and waits
 * again. A hop ends when y comes back to zero or below, which starts the next hop in that same
 * branch.
 */
using UnityEngine;

public class UITransformAnimation : MonoBehaviour {
	public Vector3 normal_position;
	public Vector3 normal_rotation;
	public float animation_time;
	public int jump_time;
	public float jump_speed;
	public float gravity;

	float current_time=0f;
	int jump_current=0;
	bool isAnimation;
	float y=0f;
	float y_speed;

	void Update () {
		if (!isAnimation) {
			current_time+=Time.deltaTime;
			if (current_time>animation_time){
				current_time=0f;
				jump_current=0;
				isAnimation=true;
			}
		} else {
			if (y <= 0f) {
				y = 0f;
				if (jump_current < jump_time) {
					y_speed = jump_speed;
					y += Time.deltaTime * y_speed;
					jump_current++;
				} else {
					isAnimation=false;
					GetComponent<RectTransform> ().anchoredPosition3D = normal_position;
					GetComponent<RectTransform> ().eulerAngles = normal_rotation;
				}
			} else {
				y_speed += -Time.deltaTime * gravity;
				y += Time.deltaTime * y_speed;
				GetComponent<RectTransform> ().anchoredPosition3D = normal_position + new Vector3 (0, y, 0);
				GetComponent<RectTransform> ().eulerAngles = normal_rotation;
			}
		}
	}
}

/*
 * Drifts a UI element along x at speed units per second from start_x. Once start_x plus the offset
 * passes ±1600, it wraps back to start_x; StartCloud resets it.
 */
using UnityEngine;

public class UICloudControll : MonoBehaviour {
	public float start_x;
	public float start_y;
	public float speed;
	private float current_x;

	public void StartCloud(){
		GetComponent<RectTransform>().anchoredPosition3D=new Vector3(start_x,start_y,0f);
		current_x = 0f;
	}

	void Update () {
		current_x += Time.deltaTime * speed;
		if (Mathf.Abs(current_x+start_x) > 1600) {
			current_x=0f;
		}
		GetComponent<RectTransform>().anchoredPosition3D=new Vector3(start_x+current_x,start_y,0f);
	}
}

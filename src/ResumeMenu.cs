/*
 * Shows a 3-2-1 countdown. StartTimer drops time_current_state to 0, and Update raises it toward 3
 * at 1.5 per second, so the countdown takes two seconds. UpdateUI shows 3 minus the whole part and
 * grows the scale from 1 to 2 within each step. Reaching 3 hides the text and calls
 * ResumeMenuFinished; CancelTimer hides it without that call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeMenu : MonoBehaviour {
	public static ResumeMenu instance;

	private float time;

	[HideInInspector]
	public float time_current_state;

	public Text time_text;

	void Awake(){
		instance = this;

		time = 3;
		time_current_state = 3f;
	}

	void Update () {
		if (time != time_current_state) {
			if (time_current_state < time) {
				time_current_state += Time.deltaTime * 1.5f;
				if (time_current_state > time) {
					time_current_state = time;
				}
			} else  if (time_current_state > time) {
				time_current_state -= Time.deltaTime * 1.5f;
				if (time_current_state < time) {
					time_current_state = time;
				}
			}
			UpdateUI ();
		}
	}

	public void StartTimer(){
		time = 3;
		time_current_state = 0f;
	}

	public void CancelTimer(){
		time = 3;
		time_current_state = 3;
		time_text.gameObject.SetActive (false);
	}

	void UpdateUI(){
		time_text.gameObject.SetActive (time_current_state != 3);
		if (time_current_state != 3) {
			time_text.text = "" + (3 - (int)time_current_state);
			time_text.transform.localScale = Vector3.one * (1f+(time_current_state-(int)time_current_state));
		} else {
			GameControll.instance.ResumeMenuFinished ();
		}
	}
}

/*
 * Moves this object from off screen at the left edge (SetAlpha ≤ 0.5) to viewport x 0.1 (SetAlpha
 * 1). While MenuControll.show_stats is set, it stays off screen.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PlayerMenuControll : MonoBehaviour {
	public static PlayerMenuControll instance;

	void Awake(){
		instance = this;
	}

	void Update(){
		if (!Application.isPlaying) {
			SetAlpha (1f);
		}
	}

	public void SetAlpha(float alpha_current_state){
		if (MenuControll.show_stats) {
			alpha_current_state = 0f;
		}
		Vector3 pos = Camera.main.ViewportToWorldPoint (new Vector3 (-Mathf.Clamp (2f - (alpha_current_state) * 2f, 0f, 1f) + 0.1f, 0.6f, 0f));
		pos.z = 10f;
		transform.position = pos;
	}
}

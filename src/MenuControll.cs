using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: its alpha eases toward 0 or 1 as the pause menu's does and places the running
/// figure; PLAY and TUTORIAL start a run, and the end of a run shows the stats and the ad.
/// </summary>
public class MenuControll : MonoBehaviour {
	public static MenuControll instance;
	public static bool show_stats;

	public Text stats_text;
	public UICloudControll[] clouds;

	private float alpha;
	[HideInInspector]
	public float alpha_current_state;

	void Awake () {
		instance = this;
		show_stats = false;
		alpha = 1f;
		alpha_current_state = 1f;
	}

	void Start () {
		for (int i = 0; i < clouds.Length; i++) {
			clouds[i].StartCloud ();
		}
		stats_text.gameObject.SetActive (false);
		PlayerMenuControll.instance.SetAlpha (alpha_current_state);
	}

	void Update () {
		if (alpha != alpha_current_state) {
			if (alpha_current_state < alpha) {
				alpha_current_state += Time.deltaTime * 1.5f;
				if (alpha_current_state > alpha) {
					alpha_current_state = alpha;
				}
			} else if (alpha_current_state > alpha) {
				alpha_current_state -= Time.deltaTime * 1.5f;
				if (alpha_current_state < alpha) {
					alpha_current_state = alpha;
				}
			}
			PlayerMenuControll.instance.SetAlpha (alpha_current_state);
		}
	}

	public void Play () {
		StartRun (false);
	}

	public void PlayTutorial () {
		StartRun (true);
	}

	void StartRun (bool tutorial) {
		if (GameControll.game_started || GameControll.instance.died) { return; }
		alpha = 0f;
		GameControll.instance.StartGame (tutorial);
	}

	public void ShowStats () {
		show_stats = true;
		stats_text.text = "SCORE " + GameControll.instance.GetFormattedString (GameControll.score)
			+ "  KILLS " + GameControll.instance.kills
			+ "  MULTI KILLS " + GameControll.instance.multi_kills
			+ "  ROPE KILLS " + GameControll.instance.rope_kills;
		stats_text.gameObject.SetActive (true);
		alpha = 1f;
		AdvertismentControll.instance.ShowAdd ();
	}
}

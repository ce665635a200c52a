using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's state: speed and pause factor, score and counters, the tutorial's checkpoint lists,
/// and the start, pause, resume and end of a run.
/// </summary>
public class GameControll : MonoBehaviour {
	public static GameControll instance;
	public static bool game_started;
	public static int score;

	[HideInInspector] public bool died;
	[HideInInspector] public bool play_tutorial;
	[HideInInspector] public float pause_factor;
	[HideInInspector] public int score_addition;
	[HideInInspector] public int kills, multi_kills, rope_kills;

	[HideInInspector] public List<float> check_points = new List<float>();
	[HideInInspector] public List<string> check_point_texts = new List<string>();
	[HideInInspector] public List<bool> allow_jump = new List<bool>();
	[HideInInspector] public List<bool> allow_kick = new List<bool>();
	[HideInInspector] public List<bool> allow_rope = new List<bool>();
	[HideInInspector] public int check_point_nr;

	public Text tutorial_text;
	public CloudLayer[] cloud_layers;

	private float speed;

	void Awake () {
		instance = this;
		// Statics outlive a scene, so they are set afresh each time it loads.
		game_started = false;
		score = 0;
		pause_factor = 1f;
		speed = 10f;
	}

	/// <summary>
	/// The speed is 0 while paused, so everything that moves by it stands still.
	/// </summary>
	public float GetSpeed () {
		return speed * pause_factor;
	}

	public void SetSpeed (float speed_) {
		speed = speed_;
	}

	public void StartGame (bool tutorial) {
		play_tutorial = tutorial;
		// The camera keeps its starting distance ahead of the player.
		CameraControll.instance.offset_x = CameraControll.instance.transform.position.x - PlayerControll.instance.transform.position.x;
		game_started = true;
		WorldControll.instance.GenerateWorld ();
		for (int i = 0; i < cloud_layers.Length; i++) {
			cloud_layers[i].StartClouds ();
		}
		if (play_tutorial) {
			UpdateTutorial ();
		}
	}

	public void Pause () {
		if (!game_started) { return; }
		pause_factor = 0f;
		ResumeMenu.instance.CancelTimer ();
		PauseMenuControll.instance.SetAlpha (1);
	}

	public void Resume () {
		if (pause_factor != 0f) { return; }
		PauseMenuControll.instance.SetAlpha (0);
		ResumeMenu.instance.StartTimer ();
	}

	public void ResumeMenuFinished () {
		pause_factor = 1f;
	}

	public void Die () {
		game_started = false;
		died = true;
		MenuControll.instance.ShowStats ();
	}

	public void UpdateTutorial () {
		tutorial_text.text = check_point_texts[check_point_nr];
	}

	public void EndTutorial () {
		play_tutorial = false;
	}

	/// <summary>
	/// Groups the thousands with spaces, for example 12345 gives "12 345".
	/// </summary>
	public string GetFormattedString (int value) {
		NumberFormatInfo format = new NumberFormatInfo ();
		format.NumberGroupSeparator = " ";
		return value.ToString ("#,0", format);
	}
}

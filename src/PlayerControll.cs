/*
 * Runs the player character. A coroutine at the end of every frame applies gravity and forward
 * motion unless a rope holds the player. Update picks the body's motion mode and times an active
 * kick. LateUpdate settles the zombies that MeetZombie queued during the frame: it scores them
 * while kicking and kills the player otherwise. OnTriggerStay2D pushes the player out of blocks,
 * which covers landing, bumping from below and hitting a wall. In tutorial mode, Jump and Kick are
 * gated by per-checkpoint flags in GameControll, while RopeControll sets isRope and places the
 * player directly during a swing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControll : MonoBehaviour {
	public static PlayerControll instance;
	public BodyControll.MotionMode motion;
	public float speed_y;
	public bool isGrounded;
	public bool ready_for_rope;
	public bool isRope;
	public bool isJumped;
	public Button button_jump;
	public Button button_kick;
	public GameObject game_texts_parent;
	public GameObject game_text_prefab;
	public bool in_falling;

	private float kick_time;
	private bool isKick;
	private int kill_with_one_kick_count;
	/// <summary>
	/// Zombies touched since the last LateUpdate; MeetZombie adds each one once, and LateUpdate
	/// empties the list by replacing it.
	/// </summary>
	private List<GameObject> met_zombie=new List<GameObject>();

	void Awake () {
		instance = this;
		StartCoroutine (FrameEnd ());
	}

	/// <summary>
	/// Waiting for the end of the frame applies movement after LateUpdate, so RopeControll's
	/// placement has already run. While roped, neither axis moves here.
	/// </summary>
	IEnumerator FrameEnd () {
		while (true) {
			yield return new WaitForEndOfFrame ();
			if (GameControll.game_started) { if (!isRope) {
					MoveY ();
					if (!in_falling) {
						MoveX ();
					}
				}
			}
		}
	}

	void Update(){
		if (!GameControll.game_started) {
			if (motion == BodyControll.MotionMode.Run) {
				if (!GameControll.instance.died) {
					motion = BodyControll.MotionMode.Stand;
				}
			}
			return;
		}

		if (isRope) {
			CheckDeath();
		} else {
			if (in_falling) {
				motion = BodyControll.MotionMode.Fall;
				CheckDeath();
			} else {
				if (isGrounded) {
					motion = BodyControll.MotionMode.Run;
				} else {
					motion = BodyControll.MotionMode.Fall;
				}
				CheckDeath();
			}
		}
		if (Application.isEditor) {
			if (InputControll.getMouse (1)) {
				Kick();
			}
			if (Input.GetKeyDown(KeyCode.Space)) {
				Jump();
			}
		}
		if (isKick){
			kick_time+=Time.deltaTime;
			// A kick lasts 3 / GetSpeed seconds, for example 0.3 s at speed 10. When it runs out,
			// 2, 3 or 4 kills earn a multi-kill text; any higher count gets none.
			if (kick_time>3f/GameControll.instance.GetSpeed()){
				kick_time=0f;
				if (kill_with_one_kick_count>1){
					if (kill_with_one_kick_count==2){
						CreateText(0,"DOUBLE KILL",Vector3.up);
						GameControll.instance.multi_kills++;
					} else if (kill_with_one_kick_count==3){
						CreateText(0,"TRIPLE KILL",Vector3.zero);
						GameControll.instance.multi_kills++;
					} else if (kill_with_one_kick_count==4){
						CreateText(0,"QUADRUPLE KILL",Vector3.up);
						GameControll.instance.multi_kills++;
					}
				}
				kill_with_one_kick_count=0;

				isKick=false;
			} else {
				// This overrides the Run or Fall mode chosen above for as long as the kick lasts.
				if (isRope){
					motion = BodyControll.MotionMode.RopeKick;
				} else {
					motion = BodyControll.MotionMode.Kick;
				}
			}
		}
	}

	void LateUpdate(){
		// a is decremented after RemoveAt so the next zombie is not skipped. The first contact
		// without a kick calls Die and ends the loop. Returning before the game starts skips the
		// reset at the end, so those zombies stay queued.
		for (int a=0;a<met_zombie.Count;a++){
			if (!GameControll.game_started) { return; }
			if (isKick){
				GameControll.instance.kills++;
				// The first kill of a kick shows a text worth 50, or worth 100 on a rope. Later
				// kills of the same kick silently add 100, or 150 on a rope.
				if (kill_with_one_kick_count==0){
					if (isRope){
						CreateText(0,"ROPE KICK",Vector3.up);
						CreateText(100,"+100",Vector3.zero);
						GameControll.instance.rope_kills++;
					} else {
						CreateText(50,"+50",Vector3.zero);
					}
				} else {
					int add=100;
					if (isRope){
						add+=50;
					}
					GameControll.instance.score_addition += add;
				}
				Destroy (met_zombie [a]);
				met_zombie.RemoveAt (a);
				a--;

				kill_with_one_kick_count++;
			} else {
				GameControll.instance.Die ();
				break;
			}
		}
		met_zombie = new List<GameObject>();
	}

	void MoveX(){
		Vector3 pos = transform.position;
		pos.x += Time.deltaTime * GameControll.instance.GetSpeed ();
		if (GameControll.instance.play_tutorial){
			// In the tutorial, x is clamped to the current checkpoint and the index advances.
			// check_point_texts has one more entry than check_points, so the log line is still
			// valid after the last checkpoint. Speed 0 then waits for that checkpoint's action;
			// passing the last checkpoint restores speed 10 and ends the tutorial.
			if (pos.x>GameControll.instance.check_points[GameControll.instance.check_point_nr]){
				pos.x = GameControll.instance.check_points[GameControll.instance.check_point_nr];
				GameControll.instance.check_point_nr++;
				Debug.Log(GameControll.instance.check_point_texts[GameControll.instance.check_point_nr]);
				GameControll.instance.UpdateTutorial();
				if (GameControll.instance.check_point_nr<GameControll.instance.check_points.Count){
					GameControll.instance.SetSpeed(0);
				} else {
					GameControll.instance.SetSpeed(10);
					GameControll.instance.EndTutorial();
				}
			}
		}
		transform.position = pos;
	}

	void MoveY(){
		// Gravity scales with game speed. At GetSpeed 10, speed_y drops 18.75 per second and y
		// moves by speed_y·dt·10/8, so a jump starting at 10 peaks after about 0.53 s.
		speed_y -= 1.875f*Time.deltaTime * GameControll.instance.GetSpeed ();
		Vector3 move = transform.position;
		move.y += speed_y* Time.deltaTime* GameControll.instance.GetSpeed()/8f;

		transform.position = move;
	}

	public void ButtonDown(Button b_){
		// While pause_factor is zero, button presses are ignored.
		if (GameControll.instance.pause_factor == 0f) {
			return;
		}
		if (b_==button_kick) {
			if (GameControll.game_started) { Kick();}
		} else if (b_==button_jump) {
			// A jump needs the ground and no rope or wall hit. Kick has no such checks, so it
			// works in the air and on the rope.
			if (!isRope && !in_falling && isGrounded && GameControll.game_started) { Jump(); }
		}
	}

	public void GetRope(){
		if (isKick){
			motion=BodyControll.MotionMode.RopeKick;
		} else {
			motion = BodyControll.MotionMode.Rope;
		}
	}

	public void LostRope(){
		if (isKick){
			motion=BodyControll.MotionMode.Kick;
		} else {
			motion=BodyControll.MotionMode.Fall;
		}
	}

	void CheckDeath(){
		// Uses the top edge of the collider, so death comes only once the whole body is below the
		// bottom of the viewport.
		Vector3 view = Camera.main.WorldToViewportPoint(GetComponent<BoxCollider2D> ().bounds.center + new Vector3(0, GetComponent<BoxCollider2D> ().bounds.extents.y, 0));
		if (view.y < 0f) {
			GameControll.instance.Die ();
		}
	}

	public void Jump(){
		if (GameControll.instance.play_tutorial){
			// In the tutorial, a jump is accepted once per checkpoint whose allow_jump flag is
			// set. The flag is then cleared, speed is restored and the tutorial text is replaced;
			// otherwise the jump is ignored.
			if (GameControll.instance.allow_jump[GameControll.instance.check_point_nr]){
				GameControll.instance.allow_jump[GameControll.instance.check_point_nr]=false;
				GameControll.instance.SetSpeed(10f);
				GameControll.instance.check_point_texts[GameControll.instance.check_point_nr]="NICE JUMP";
				GameControll.instance.UpdateTutorial();
			} else {
				return;
			}
		}
		speed_y = 10f;
		isJumped = true;
	}

	public void Kick(){
		if (GameControll.instance.play_tutorial){
			if (GameControll.instance.allow_kick[GameControll.instance.check_point_nr]){
				GameControll.instance.allow_kick[GameControll.instance.check_point_nr]=false;
				GameControll.instance.SetSpeed(10f);
				GameControll.instance.check_point_texts[GameControll.instance.check_point_nr]="AWESOME KICK";
				GameControll.instance.UpdateTutorial();
			} else {
				return;
			}
		}
		// Pressing again during a kick does not extend it.
		if (!isKick){
			isKick = true;
			kick_time = 0f;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (!GameControll.game_started) { return; }

		// Leaving any trigger clears isGrounded, zombie triggers included. OnTriggerStay2D sets it
		// again while a block is still touched.
		isGrounded = false;
		if (!isRope) {
			motion = BodyControll.MotionMode.Fall;
		}
	}

	public void MeetZombie(Transform other){
		if (!met_zombie.Contains(other.gameObject)){
			met_zombie.Add (other.gameObject);
		}
	}

	void CreateText(int add, string add_text, Vector3 pos){
		GameControll.instance.score_addition += add;
		GameObject text_ = Instantiate (game_text_prefab);
		text_.transform.SetParent (game_texts_parent.transform,true);
		text_.transform.localScale = Vector3.one / 2f;
		text_.transform.eulerAngles = new Vector3(0, 0, Random.Range(-45f, 45f));
		text_.GetComponent<Text> ().text = add_text;

		text_.GetComponent<GameTextControll>().Initialize(transform.position+pos);
	}

	void OnTriggerStay2D(Collider2D other){
		// Zombie contact goes through MeetZombie, not through this handler.
		if (other.tag == "Zombie") {
			return;
		}
		if (!GameControll.game_started) { return; }

		if (in_falling) {
			return;
		}

		// Penetration depth on each axis is the sum of the half extents minus the distance between
		// centers. Example: half heights 0.5 and 2 with centers 2.3 apart give overlapY = 0.2.
		float overlapY = GetComponent<BoxCollider2D> ().bounds.extents.y + other.bounds.extents.y - Mathf.Abs (GetComponent<BoxCollider2D> ().bounds.center.y - other.bounds.center.y);
		float overlapX = GetComponent<BoxCollider2D> ().bounds.extents.x + other.bounds.extents.x - Mathf.Abs (GetComponent<BoxCollider2D> ().bounds.center.x - other.bounds.center.x);

		isRope = false;
		isJumped = false;
		// The shallower axis is resolved. Here that is vertical: the player lands if above the
		// block and is pushed down if below it.
		if (overlapX > overlapY) {
			if (GetComponent<BoxCollider2D> ().bounds.center.y > other.bounds.center.y) {
				if (speed_y < 0) {
					speed_y = 0f;
				}
				Vector3 pos = transform.position;
				pos.y += overlapY;
				transform.position = pos;
				isGrounded = true;
				ready_for_rope = true;
				motion = BodyControll.MotionMode.Run;
			} else {
				if (speed_y > 0) {
					speed_y = 0f;
				}
				Vector3 pos = transform.position;
				pos.y -= overlapY;
				transform.position = pos;
				motion = BodyControll.MotionMode.Fall;
			}
		} else {
			// Only a block to the right is resolved horizontally. The push back sets in_falling,
			// which stops MoveX and later landings for as long as it stays set.
			if (GetComponent<BoxCollider2D> ().bounds.center.x < other.bounds.center.x) {
				Vector3 pos = transform.position;
				pos.x -= overlapX;
				transform.position = pos;

				in_falling = true;
				motion = BodyControll.MotionMode.Fall;
			}
		}
	}
}

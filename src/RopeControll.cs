/*
 * Swings the player on a rope. While the player is airborne and has landed since the last rope, a
 * tap above the player is hooked if the tap lies at 0–90° from the attach point and no non_player
 * collider lies in between. SetRope then rotates the player around the hook every frame and
 * stretches the child rope sprite. The swing ends past its mirrored angle, or when the rope's
 * collider touches a block in WorldControll.blocks. In the tutorial, isNewRope also spawns a
 * pointer and accepts only taps within 2 units of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RopeControll : MonoBehaviour {
	public static RopeControll instance;

	private Vector3 pos_hook= Vector3.zero;
	private Vector3 pos_current=Vector3.zero;
	private float start_angle;
	private float scale=1f;
	private float scale_fac=1f;
	private float current_angle;
	private float speed=1f;
	private Vector3 mouse_pos = Vector3.zero;
	private float visible;
	private bool created_brocken_texture;

	public LayerMask non_player;
	GameObject pointer;
	bool destroyed_pointer;
	[HideInInspector]
	public Vector3 target_position_tutorial=Vector3.zero;
	Vector3 hook_position_tutorial=Vector3.zero;

	void Awake () {
		instance = this;
		// The rope child starts with zero scale.
		transform.GetChild (0).localScale = Vector3.zero;
	}
	
	void LateUpdate () {
		if (GameControll.instance.pause_factor == 0f) {
			return;
		}


		if (PlayerControll.instance.isRope) {
			SetRope(Time.deltaTime);
		} else {
			if (isNewRope()) {
				pos_hook = Camera.main.ScreenToWorldPoint (mouse_pos);
				pos_hook.z = 0;
				// (0.65, 0.65) from the player's origin is the rope attach point; SetRope
				// subtracts the same offset.
				pos_current = PlayerControll.instance.transform.position+new Vector3 (0.65f, 0.65f, 0);
				start_angle = Mathf.Atan2 (pos_hook.y - pos_current.y, pos_hook.x - pos_current.x) * Mathf.Rad2Deg;
				if (start_angle > 0 && start_angle < 90) {
					Vector2 point1=new Vector2(pos_current.x,pos_current.y);
					Vector2 point2=new Vector2(pos_hook.x,pos_hook.y);
					//raycast for block-collision
					if (!Physics2D.Raycast (point1, point2 - point1, Vector2.Distance (point1, point2),non_player)) {
						// Adding 180 turns the angle into the player's direction as seen from the
						// hook. A tap at 45° gives 225°, with the player below and to the left of
						// the hook.
						start_angle += 180;
						current_angle = start_angle;
						// Ropes store length ×100; SetRope divides by 100 to get the radius.
						scale = Vector3.Distance (pos_current, pos_hook) * 100;
						scale_fac = 1f;
						visible = 0;
						created_brocken_texture=false;
						// The swing runs from start_angle to the same distance past 270, over
						// twice the horizontal gap. Example: gap 3 and start 225 give 90° over 6
						// units, so speed is 15°/unit. At GetSpeed 10 that is 150°/s, covering 6
						// units in 0.6 s, as running would.
						float dis = Mathf.Abs (pos_hook.x - pos_current.x) * 2f;
						float end_angle = 270 - start_angle;
						end_angle *= 2;
						speed = end_angle / dis;

						PlayerControll.instance.isJumped = false;
						PlayerControll.instance.ready_for_rope = false;
						PlayerControll.instance.speed_y = 0;
						// A zero delta places the rope and player at once without advancing the
						// swing.
						SetRope (0f);
					}
				}
			} else {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		}
	}

	bool isNewRope () {
		if (GameControll.instance.play_tutorial){
			if (GameControll.instance.allow_rope[GameControll.instance.check_point_nr]){
				// The pointer is spawned once per tutorial. Its hook point lies halfway between
				// the player and the target in x, at 90% of the viewport height.
				if (!pointer && !destroyed_pointer){
					target_position_tutorial.y=PlayerControll.instance.transform.position.y;
					hook_position_tutorial.x=(target_position_tutorial.x+PlayerControll.instance.transform.position.x)/2f;
					hook_position_tutorial.y=Camera.main.ViewportToWorldPoint(new Vector3(0,0.9f,0)).y;
					hook_position_tutorial.z=0f;
					pointer=(GameObject)Instantiate(Resources.Load("Prefabs/Pointer"));
					pointer.transform.position=hook_position_tutorial+new Vector3 (Mathf.Cos (45f * Mathf.Deg2Rad), -Mathf.Cos (45f * Mathf.Deg2Rad),0f)*0.5f;
				}
			} else {
				return false;
			}
		}
		// No new rope while roped, grounded or after a wall hit. ready_for_rope is only set again
		// by landing.
		if (PlayerControll.instance.isRope){ return false; }
		if (PlayerControll.instance.isGrounded){ return false; }
		if (PlayerControll.instance.in_falling){ return false; }
		if (!PlayerControll.instance.ready_for_rope){ return false; }

		List<Vector3> mouse_downs = InputControll.getAllMouseDown();
		for (int a = 0; a < mouse_downs.Count; a++) {
			// The first press above the player's height is used.
			if (Camera.main.ScreenToWorldPoint(mouse_downs[a]).y>PlayerControll.instance.transform.position.y){
				if (GameControll.instance.play_tutorial && GameControll.instance.allow_rope[GameControll.instance.check_point_nr] && pointer){
					Vector3 cur_mouse_pos=Camera.main.ScreenToWorldPoint(mouse_downs[a]);
					cur_mouse_pos.z=0;
					// A tutorial press farther than 2 units from the hook point rejects the whole
					// check for this frame.
					if (Vector3.Distance(cur_mouse_pos,hook_position_tutorial)>2f){
						return false;
					}
					GameControll.instance.SetSpeed(10f);
					GameControll.instance.check_point_texts[GameControll.instance.check_point_nr]="VERY NICE";
					GameControll.instance.UpdateTutorial();
					Destroy(pointer);
					destroyed_pointer=true;
				}
				mouse_pos=mouse_downs[a];
				return true;
			}
		}

		return false;
	}

	void SetRope (float delta_) {
		// Before the game starts, the rope is drawn but frozen.
		if (!GameControll.game_started) { delta_=0; }

		PlayerControll.instance.GetRope ();
		PlayerControll.instance.isRope = true;
		transform.GetChild (0).gameObject.SetActive (true);
		current_angle += delta_* GameControll.instance.GetSpeed() * speed;
		// The swing ends once the angle passes 270 by as much as it started below 270.
		if (current_angle - 270 > 270 - start_angle) {
			current_angle = 180 - start_angle;
			PlayerControll.instance.isRope = false;
			PlayerControll.instance.LostRope();
		}
		// The rope fades in over 0.1 s; at full visibility, a BrockenWall prefab is spawned once
		// at the hook.
		visible+=delta_*10;
		if(visible>1){
			visible=1;
			if (!created_brocken_texture){
				created_brocken_texture=true;
				GameObject brocken=(GameObject)Instantiate(Resources.Load("Prefabs/BrockenWall"));
				brocken.transform.position=pos_hook;
			}
		}
		// Over 0.2 s the radius shrinks to 90%, lifting the player toward the hook.
		scale_fac-=delta_*0.5f;
		if (scale_fac<0.9f){
			scale_fac=0.9f;
		}
		transform.GetChild (0).localScale = new Vector3 (scale*scale_fac*visible, 10, 0);
		pos_current = pos_hook+new Vector3 (Mathf.Cos (current_angle / 180 * Mathf.PI), Mathf.Sin (current_angle / 180 * Mathf.PI), 0) * scale*scale_fac/100;
		// middle_of_line moves from the player to the hook as visible rises from 0 to 1. Centering
		// the sprite between the two points makes the rope grow from the player outward.
		Vector3 middle_of_line=pos_hook+(pos_current-pos_hook)*(1f-visible);
		transform.GetChild (0).position = (pos_current + middle_of_line) / 2;
		transform.GetChild (0).eulerAngles = new Vector3 (0, 0, current_angle);

		PlayerControll.instance.transform.position = pos_current + new Vector3 (-0.65f, -0.65f, 0);
		// Touching any live block cuts the rope. The loop keeps going, so LostRope can run more
		// than once.
		for (int a =0;a<WorldControll.instance.blocks.Count;a++){
			if (WorldControll.instance.blocks[a]!=null){
				if (transform.GetChild (0).GetComponent<BoxCollider2D> ().IsTouching (WorldControll.instance.blocks[a].GetComponent<BoxCollider2D> ())) {
					PlayerControll.instance.isRope = false;
					PlayerControll.instance.LostRope();
					transform.GetChild (0).gameObject.SetActive (false);
				}
			}
		}
	}
}

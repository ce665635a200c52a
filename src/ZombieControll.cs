/*
 * Moves a zombie each frame after the game starts, with its own gravity and walking speed both
 * scaled by GameControll.instance.GetSpeed(). Within 10 units of the player it walks toward them;
 * otherwise it paces between min_x and max_x, turning at each bound. Its facing is stored in the
 * sibling BodyControll's move_dir. Overlaps with non-player triggers either set it on top of the
 * other collider or push it sideways and switch it to falling, after which it only drops until it
 * leaves the screen and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZombieControll : MonoBehaviour {
	public BodyControll.MotionMode motion;

	float speed_y;

	bool in_falling = false;

	/// <summary>
	/// Patrol limits, used only when the player is 10 units or more away.
	/// </summary>
	[HideInInspector] public float min_x, max_x;
	[HideInInspector] public float speed_fac = 1f;
	// Use this for initialization
	void Start () {
		motion = BodyControll.MotionMode.ZombieRun;
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameControll.game_started) {
			return;
		}
		// GetSpeed() scales both the speed change here and the position step below, so game speed
		// affects the fall quadratically.
		speed_y -= 30f / 16f * Time.deltaTime * GameControll.instance.GetSpeed();
		Vector3 pos = transform.position;
		pos.y += speed_y * Time.deltaTime * GameControll.instance.GetSpeed() / 8f;
		transform.position = pos;
		if (in_falling) {
			CheckDeath();
			return;
		}
		pos = transform.position;
		Vector3 player_pos = PlayerControll.instance.transform.position;
		// Chasing ignores min_x and max_x, so the zombie can walk outside its patrol range.
		if (Vector3.Distance(pos, player_pos) < 10f) {
			if (player_pos.x < pos.x) {
				GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Left;
				pos.x -= Time.deltaTime * GameControll.instance.GetSpeed() * 0.15f * speed_fac;
			} else {
				GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Right;
				pos.x += Time.deltaTime * GameControll.instance.GetSpeed() * 0.15f * speed_fac;
			}
		} else if (GetComponent<BodyControll>().move_dir == BodyControll.MoveDirection.Left) {
			pos.x -= Time.deltaTime * GameControll.instance.GetSpeed() * 0.15f * speed_fac;
			if (pos.x <= min_x) {
				pos.x = min_x;
				GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Right;
			}
		} else if (GetComponent<BodyControll>().move_dir == BodyControll.MoveDirection.Right) {
			pos.x += Time.deltaTime * GameControll.instance.GetSpeed() * 0.15f * speed_fac;
			if (pos.x >= max_x) {
				pos.x = max_x;
				GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Left;
			}
		}
		transform.position = pos;
		CheckDeath();
	}

	void CheckDeath() {
		// Destroys only once the collider's top edge is below the viewport bottom (y < 0), meaning
		// the whole box is off-screen.
		if (Camera.main.WorldToViewportPoint(GetComponent<BoxCollider2D>().bounds.center + new Vector3(0f, GetComponent<BoxCollider2D>().bounds.extents.y, 0f)).y < 0f) {
			Destroy(gameObject);
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (in_falling) {
			return;
		}
		if (other.tag == "Player") {
			return;
		}
		// Overlap depth per axis: sum of half-sizes minus the distance between centres, e.g. 0.5 +
		// 0.5 - 0.8 = 0.2.
		var col_add_y = GetComponent<BoxCollider2D>().bounds.extents.y + other.bounds.extents.y - Mathf.Abs(GetComponent<BoxCollider2D>().bounds.center.y - other.bounds.center.y);
		var col_add_x = GetComponent<BoxCollider2D>().bounds.extents.x + other.bounds.extents.x - Mathf.Abs(GetComponent<BoxCollider2D>().bounds.center.x - other.bounds.center.x);
		// The axis with the smaller overlap is the one resolved.
		if (col_add_x > col_add_y) {
			if (GetComponent<BoxCollider2D>().bounds.center.y > other.bounds.center.y) {
				// Cancels only downward speed, so gravity restarts from zero while it rests on the
				// collider.
				if (speed_y < 0f) {
					speed_y = 0f;
				}
				Vector3 pos = transform.position;
				pos.y += col_add_y;
				transform.position = pos;
			}
		} else {
			if (GetComponent<BoxCollider2D>().bounds.center.x < other.bounds.center.x) {
				// A side hit switches the zombie to falling, and every later trigger contact is
				// then ignored.
				in_falling = true;
				Vector3 pos = transform.position;
				pos.x -= col_add_x;
				transform.position = pos;
			} else {
				in_falling = true;
				Vector3 pos = transform.position;
				pos.x += col_add_x;
				transform.position = pos;
			}
		}
	}
}

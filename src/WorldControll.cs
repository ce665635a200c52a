/*
 * Manages the level's blocks. GenerateWorld starts a coroutine that builds either the fixed
 * tutorial course with its checkpoints or a 35×10 opening area. Each frame it then adds random
 * block areas until the newest lies past viewport x 2. LateUpdate destroys blocks left of viewport
 * x −2, frees their material slot in BlockCreator, and prunes destroyed entries from blocks, which
 * RopeControll checks for rope contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldControll : MonoBehaviour {
	public static WorldControll instance;

	public Transform blocks_parent;
	public List<BlockControll> blocks;

	void Awake(){
		instance = this;
	}

	void LateUpdate(){
		for (int a = 0; a < blocks.Count; a++) {
			// Destroyed blocks test false and are removed on a later pass; a-- keeps the index on
			// the next entry.
			if (blocks [a]) {
				if (Camera.main.WorldToViewportPoint (blocks [a].transform.position).x < -2f) {
					BlockCreator.instance.material_free [blocks [a].use_material] = true;
					Destroy (blocks [a].gameObject);
				}
			} else {
				blocks.RemoveAt (a);
				a--;
			}
		}
	}

	bool generate_world;
	public void GenerateWorld(){
		generate_world = true;
		StartCoroutine (GenerateWorldCoroutine ());
	}

	IEnumerator GenerateWorldCoroutine(){
		int last_x = 0;
		int last_y = 5;
		Transform last = null;
		bool create = true;

		int start_x = 0;
		int start_y = 0;
		int size_x = 35;
		int size_y = 10;

		if (GameControll.instance.play_tutorial) {
			last=BlockCreator.instance.CreateBlockArea(0,0,40,4,0);
			// The checkpoint x is the area's x plus its collider half width, minus the player's
			// half width.
			GameControll.instance.check_points.Add(last.position.x+last.GetComponent<BoxCollider2D>().bounds.extents.x-PlayerControll.instance.GetComponent<BoxCollider2D>().bounds.extents.x);
			GameControll.instance.check_point_texts.Add("RUN AS FAR AS YOU CAN GET");
			// The allow_jump, allow_kick and allow_rope lists run in step with check_point_texts
			// and are indexed by check_point_nr.
			GameControll.instance.allow_jump.Add(false);
			GameControll.instance.allow_kick.Add(false);
			GameControll.instance.allow_rope.Add(false);
			
			last=BlockCreator.instance.CreateBlockArea(45,0,20,5,0);
			GameControll.instance.check_points.Add(last.position.x+last.GetComponent<BoxCollider2D>().bounds.extents.x-PlayerControll.instance.GetComponent<BoxCollider2D>().bounds.extents.x);
			GameControll.instance.check_point_texts.Add("PRESS THE JUMP BUTTON");
			GameControll.instance.allow_jump.Add(true);
			GameControll.instance.allow_kick.Add(false);
			GameControll.instance.allow_rope.Add(false);
			
			last=BlockCreator.instance.CreateBlockArea(82,0,80,2,1);
			GameControll.instance.check_points.Add(GameControll.instance.check_points[GameControll.instance.check_points.Count-1]+3f);
			GameControll.instance.check_point_texts.Add("AGAIN THE JUMP BUTTON");
			GameControll.instance.allow_jump.Add(true);
			GameControll.instance.allow_kick.Add(false);
			GameControll.instance.allow_rope.Add(false);

			// The rope target is the top-left corner of the last area, shifted by the player's
			// half extents.
			RopeControll.instance.target_position_tutorial=last.position;
			RopeControll.instance.target_position_tutorial+=new Vector3(-last.GetComponent<BoxCollider2D>().bounds.extents.x,last.GetComponent<BoxCollider2D>().bounds.extents.y,0f);
			RopeControll.instance.target_position_tutorial+=new Vector3(PlayerControll.instance.GetComponent<BoxCollider2D>().bounds.extents.x,PlayerControll.instance.GetComponent<BoxCollider2D>().bounds.extents.y,0f);

			GameControll.instance.check_points.Add(last.position.x-PlayerControll.instance.GetComponent<BoxCollider2D>().bounds.extents.x);
			GameControll.instance.check_point_texts.Add("OHH THIS GAP IS TOO LARGE. PRESS AT THE SHOWN POINT TO CREATE A PERFECT ROPE TO CROSS IT");
			GameControll.instance.allow_jump.Add(false);
			GameControll.instance.allow_kick.Add(false);
			GameControll.instance.allow_rope.Add(true);

			GameControll.instance.check_points.Add(last.position.x+last.GetComponent<BoxCollider2D>().bounds.extents.x/4f);
			GameControll.instance.check_point_texts.Add("KILL THE ZOMBIE WITH A KICK");
			GameControll.instance.allow_jump.Add(false);
			GameControll.instance.allow_kick.Add(true);
			GameControll.instance.allow_rope.Add(false);

			// This text and its flags have no checkpoint of their own. MoveX reads them once the
			// index passes the last checkpoint, so these lists hold 6 entries against 5
			// checkpoints.
			GameControll.instance.check_point_texts.Add("CONGRATULATIONS! YOU ARE READY TO PLAY");
			GameControll.instance.allow_jump.Add(true);
			GameControll.instance.allow_kick.Add(true);
			GameControll.instance.allow_rope.Add(true);

			// The zombie spawned with the 80-wide area is moved to its x plus its own half width,
			// faces left and gets speed_fac 0.
			Vector3 pos=BlockCreator.instance.last_zombie.transform.position;
			pos.x=last.position.x+BlockCreator.instance.last_zombie.GetComponent<BoxCollider2D>().bounds.extents.x;
			BlockCreator.instance.last_zombie.transform.position=pos;
			BlockCreator.instance.last_zombie.GetComponent<BodyControll>().move_dir=BodyControll.MoveDirection.Left;
			BlockCreator.instance.last_zombie.GetComponent<ZombieControll>().speed_fac=0f;

			// 161 is the last column of the area at 82 with width 80, and 2 is its height.
			last_x=161;
			last_y=2;
		} else {
			last=BlockCreator.instance.CreateBlockArea(start_x,start_y,size_x,size_y,0);
			last_x=start_x+size_x-1;
			last_y=size_y;
		}

		// The outer loop never ends. The inner loop adds areas within one frame until the last one
		// is far enough right, then waits one frame.
		while (true) {
			while (create) {
				if (last){
					if (Camera.main.WorldToViewportPoint(last.position).x>2f){
						create=false;
					}
				}
				if (create){
					// The gap is 7–19 and the width 15–44, since Random.Range excludes the upper
					// int bound.
					start_x=last_x+Random.Range(7,20);
					start_y=0;
					size_x=Random.Range(15,45);
					size_y=GetY (last_y);

					int zombie_count=0;
					if (GameControll.instance.play_tutorial){
						zombie_count=1;
					} else if (GameControll.score>600){
						zombie_count=Random.Range(1,4);
					} else {
						zombie_count=Random.Range(1,3);
					}

					last=BlockCreator.instance.CreateBlockArea(start_x,start_y,size_x,size_y,zombie_count);
					last_x=start_x+size_x-1;
					last_y=size_y;
				}
			}
			create=true;
			yield return null;
		}
	}

	/// <summary>
	/// Height changes by −2..+2, clamped to 2..10. For example, last_y 9 gives 7..10, and last_y 3
	/// gives 2..5.
	/// </summary>
	int GetY(int last_y){
		int min=2;
		int max=10;
		int minus_max=-2;
		int plus_max=2;
		if (last_y+minus_max<min){
			minus_max=min-last_y;
		}
		if (last_y+plus_max>max){
			plus_max=max-last_y;
		}
		return last_y+Random.Range(minus_max,plus_max+1);
	}
}

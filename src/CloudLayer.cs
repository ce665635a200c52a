/*
 * Spawns clouds in a row across the view and scrolls them each frame, destroying those far off to
 * the left. StartClouds launches the Spawn coroutine, which appends to the clouds list; Update
 * moves and prunes that same list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudLayer : MonoBehaviour {
	bool isSpawned;
	public List<Transform> clouds;
	public GameObject cloud_prefab;
	public float speed;
	public float y;
	Transform last;
	public void StartClouds(){
		isSpawned = true;
		StartCoroutine(Spawn());
	}
	void Update () {
		for (int i = 0; i < clouds.Count; i++) {
			if(clouds[i]){
				if(Camera.main.WorldToViewportPoint(clouds[i].transform.position).x < -2.0f){ // если облако уже за экраном, то мы его удаляем
					Destroy(clouds[i].gameObject);
				}else{
					Vector3 pos = clouds[i].transform.position;
					// The per-layer speed is multiplied by the game speed and by frame time.
					pos.x += speed * GameControll.instance.GetSpeed() * Time.deltaTime;
					clouds[i].transform.position = pos;
				}
			}else{
				// A destroyed cloud compares as null here, so it is removed and i steps back so
				// that the next entry is not skipped.
				clouds.RemoveAt(i);
				i--;
			}
		}
	}

	IEnumerator Spawn () {
		last = null;
		bool create = true;
		while (true) {
			// Clouds are added within a single frame until the newest one is past two viewport
			// widths to the right; the loop then waits a frame and checks again.
			while (create) {
				if(last != null){
					if(Camera.main.WorldToViewportPoint(last.position).x > 2.0f){
						create = false;
					}
				}
				if(create){
					float x = -1;
					if(last != null){
						// The first cloud starts at viewport x -1, and each later cloud is placed
						// 0.5 to 1 viewport widths right of the previous one.
						x = Camera.main.WorldToViewportPoint(last.position).x + Random.Range(0.5f, 1);
					}

					Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(x, y, 0));
					// With depth 0, ViewportToWorldPoint returns a point on the camera's plane, so
					// z is reset to 0.
					pos.z = 0;
					Transform new_cloud = Instantiate(cloud_prefab).transform;
					new_cloud.SetParent(transform, true);
					new_cloud.position = pos;
					clouds.Add(new_cloud);
					last = new_cloud;
				}
			}
			create = true;
			yield return null;
		}
	}
}

/*
 * Before each cull, the camera follows the player's x position shifted by offset_x. The displayed
 * score is then computed from the camera's x position.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControll : MonoBehaviour {
	public static CameraControll instance;
	[HideInInspector]
	public float offset_x;
	public Text text_score;
	void Awake(){
		instance = this;
	}
	void OnPreCull () {
		if(PlayerControll.instance.in_falling){ // если падает, то останавливаем слежение за игроком
			return;
		}
		// Until the game starts, both the camera and the score stay put.
		if (!GameControll.game_started) { return;}
		transform.position = new Vector3(PlayerControll.instance.transform.position.x + offset_x, transform.position.y, transform.position.z);
		// The x position is truncated toward zero and then the bonus is added; for example, x 12.7
		// with score_addition 5 gives 17.
		GameControll.score = (int)transform.position.x + GameControll.instance.score_addition;
		text_score.text = GameControll.instance.GetFormattedString(GameControll.score);
	}
}

/*
 * Places the player's marker on the race strip: x goes from startX to finishX as t goes from 0 to
 * 1, with t clamped by Lerp.
 */
using UnityEngine;

public class ImageStrathBihaviour : MonoBehaviour {
	public static ImageStrathBihaviour instance;
	public RectTransform imagePlayer;
	public float startX;
	public float finishX;

	void Awake () {
		instance = this;
	}
	// t: 0 at the start, 1 at the finish
	public void SetPlayerPos(float t){
		imagePlayer.position = new Vector3(Mathf.Lerp(startX, finishX, t), imagePlayer.position.y, imagePlayer.position.z);
	}
}

/*
 * Shows a timing verdict and fades it out. Each colour method sets the text, its colour and a
 * transparent copy of that colour, then arms state 1. Update turns the text white for one frame,
 * then blends from the colour toward the transparent copy and returns to idle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextControllerBihaviour : MonoBehaviour {
	public static TextControllerBihaviour instance;
	public Text textMess;
	int state=0;
	float k=0;
	Color c1;
	Color c2;
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if(state==1){
			textMess.color = Color.white;
			// Color.Lerp clamps t to 0..1, so starting k at 3 holds the full colour for about 40
			// frames, then fades over about 20. The step is per frame, not per second.
			k = 3;
			state = 2;
		}else if(state==2){
			textMess.color = Color.Lerp(c2, c1,k);
			if(k<0){
				state = 0;
			}else{
				k-=0.05f;
			}
		}

	}
	public void GreyText(){
		c1 = Color.grey;
		c2 = new Color(c1.r, c1.g, c1.b, 0);
		textMess.color = c1;
		textMess.text = "In bad time!";
		state = 1;

	}
	public void BlueText(){
		c1 = Color.blue;
		c2 = new Color(c1.r, c1.g, c1.b, 0);
		textMess.color = c1;
		textMess.text = "In right time!";
		state = 1;
	}
	public void GreenText(){
		c1 = Color.green;
		c2 = new Color(c1.r, c1.g, c1.b, 0);
		textMess.color = c1;
		textMess.text = "In best time!";
		state = 1;
	}
	public void RedText(){
		c1 = Color.red;
		c2 = new Color(c1.r, c1.g, c1.b, 0);
		textMess.color = c1;
		textMess.text = "Too late!";
		state = 1;
	}
}

/*
 * Runs a start light countdown as a per-frame state machine. StartLight moves from idle state 0
 * into three red flashes, then three yellow flashes, each about 0.6 s on and 0.4 s off. It then
 * lights green, invokes callBackFunc, calls GameBihaviour.OnStartLightEnd and stops in state 7.
 * Restart turns every lamp off and returns to idle, so StartLight can run again.
 */
using UnityEngine;
using UnityEngine.Events;

public class SphetophorBihaviour : MonoBehaviour {
	public static SphetophorBihaviour instance;
	public UnityEvent callBackFunc;
	GameObject objRed;
	GameObject objYellow;
	GameObject objGreen;
	int state=0;
	float pause=0;
	int iter1 = 0;
	int iter2 = 0;
	// Use this for initialization
	void Start () {
		instance = this;
		// Children 0, 1 and 2 must be the red, yellow and green lamps, in that order.
		objRed = transform.GetChild(0).gameObject;
		objYellow = transform.GetChild(1).gameObject;
		objGreen = transform.GetChild(2).gameObject;
	}
	
	// Update is called once per frame
	void Update () {

		if(state==1){
			iter1--;
			objRed.SetActive(true);
			pause = 0.6f;
			state = 2;
		}else if(state==2){
			if(pause < 0){
				objRed.SetActive(false);
				pause = 0.4f;
				state = 3;
			}else{
				pause -= Time.deltaTime;
			}
		}else if(state==3){
			if(pause < 0){
				// iter1 starts at 3 and drops in state 1, so going 3 to 2 to 1 to 0 gives exactly
				// three flashes.
				if(iter1 > 0){
					state = 1;
				}else{
					state = 4;
				}
			}else{
				pause -= Time.deltaTime;
			}
		}else if(state==4){
			iter2--;
			objYellow.SetActive(true);
			pause = 0.6f;
			state = 5;
		}else if(state==5){
			if(pause < 0){
				objYellow.SetActive(false);
				pause = 0.4f;
				state = 6;
			}else{
				pause -= Time.deltaTime;
			}
		}else if(state==6){
			if(pause < 0){
				if(iter2 > 0){
					state = 4;
				}else{
					if(callBackFunc!=null){
						callBackFunc.Invoke();
					}
					objGreen.SetActive(true);
					GameBihaviour.instance.OnStartLightEnd();
					state = 7;
				}
			}else{
				pause -= Time.deltaTime;
			}
		}
	}

	[ContextMenu("StartLight")]
	public void StartLight(){
		// Ignored unless idle, so a call during the sequence or after green does nothing until
		// Restart.
		if(state==0){
			state = 1;
			iter1 = 3;
			iter2 = 3;
		}
	}
	public void Restart(){
		objRed.SetActive(false);
		objYellow.SetActive(false);
		objGreen.SetActive(false);
		state = 0;
	}
}

/*
 * Animates a rev gauge needle. While the button is held, k rises; otherwise it falls. Each frame,
 * k sets the engine sound pitch through GameBihaviour and the needle angle between minAngle and
 * maxAngle. GetBonus reports whether k lies strictly inside the green window.
 */
using UnityEngine;

public class SpeedometrBihaviour : MonoBehaviour {
	public static SpeedometrBihaviour instance;
	[Range(0f,1f)]public float k;
	public float minAngle;
	public float maxAngle;
	public RectTransform arrow;
	float currAngle = 0;
	bool flagUpArrow = false;
	public float minGreen;
	public float maxGreen;
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateArrow();
	}
	void UpdateArrow(){
		if(flagUpArrow){
			k += Time.deltaTime*0.5f;
		}else{
			if(k > 0)k -= Time.deltaTime*0.9f;
		}
		// Beyond 1.01, k is pulled back by one to three times its excess. For example, k = 1.05
		// drops to between 0.90 and 1.00, which makes the needle shake at the limit.
		if(k>1.01f){
			k -= (k-1f)*(1+Random.Range(0f,2f));
		}
		GameBihaviour.instance.SetSoundPitch(k);
		arrow.rotation=Quaternion.Euler(0, 0, Mathf.Lerp(minAngle,maxAngle,k));
	}
	public void PressDown(){
		flagUpArrow = true;
	}
	public void PressUp(){
		flagUpArrow = false;
	}
	public bool GetBonus(){
		if(k>minGreen && k<maxGreen)return true;
		return false;
	}
 	public void Reset(){
		k = 0;
		flagUpArrow = false;
		arrow.rotation=Quaternion.Euler(0, 0, minAngle);
	}
}

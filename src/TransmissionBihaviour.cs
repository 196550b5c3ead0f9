/*
 * Drives a transmission gauge. SetValue stores a target that Update copies into k each frame; k
 * turns the needle from 97 to -98 degrees, and k1 trails it upward. GetZone sorts k into gray,
 * blue, green or red using three thresholds, or returns end when the end flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ZoneType{
	grаy, blue, green,red,end
}
public class TransmissionBihaviour : MonoBehaviour {
	public Text textGear;
	public Text textMPH;

	bool flagUpArrow = false;
	[Range(0f,1f)]public float k;
	[Range(0f,1f)]public float k1;
	[Header("Zones")]
	public float maxGray;
	public float maxBlue;
	public float maxGreen;
	[Space(10f)]
	public RectTransform arrow;
	public bool end;
	float minAngle = 97f;
	float maxAngle = -98f;
	float nextValue;
	float pauseDecrease;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		k = nextValue;
		// Near the top of the range, k loses up to 0.03 at random each frame, so the needle
		// shakes.
		if(k>0.99f)k -= Random.Range(0, 0.03f);
		arrow.rotation=Quaternion.Euler(0, 0, Mathf.Lerp(minAngle,maxAngle,k));
		// k1 only rises, by 1/50 of the gap each frame. With k = 0.5 and k1 = 0, the first step
		// gives k1 = 0.01.
		if(k1<k){
			k1 += (k-k1)/50f;
		}
	}

	public ZoneType GetZone(){
		if(end)return ZoneType.end;
		// Zones only come out right if maxGray < maxBlue < maxGreen.
		if(k < maxGray)return ZoneType.grаy;
		if(k < maxBlue)return ZoneType.blue;
		if(k < maxGreen)return ZoneType.green;
		return ZoneType.red;
	}
	public void SetValue(float val){
		nextValue = val;
	}
	/// <summary>
	/// The next Update copies nextValue back into k, so this value lasts one frame unless SetValue
	/// gives the same target.
	/// </summary>
	public void SetValueHard(float val){
		k = val;
		arrow.rotation=Quaternion.Euler(0, 0, Mathf.Lerp(minAngle,maxAngle,k));
	}
	public void SetTextGear(int i){
		textGear.text = i.ToString();
	}
	public void SetTextMPH(int i){
		textMPH.text = i.ToString();
	}
}

using UnityEngine;

public class CarBihaviour : MonoBehaviour {
	public CarType carType;
	// Metres per second for one unit of speed
	public float speedScale = 0.04f;
	public GameObject smoke;
	Rigidbody rig;
	bool breaking;

	void Awake () {
		rig = GetComponent<Rigidbody>();
	}
	public void SetSpeed(float speed){
		if(!breaking)
			rig.velocity = new Vector3(0, 0, speed * speedScale);
	}
	// No longer driven: the body's drag brings the car to a stop
	public void BreakTorgue(){
		breaking = true;
	}
	public void TimeSmoke(){
		smoke.SetActive(true);
		Invoke("HideSmoke", 1f);
	}
	void HideSmoke(){
		smoke.SetActive(false);
	}
}

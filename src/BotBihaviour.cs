using UnityEngine;

public class BotBihaviour : MonoBehaviour {
	public static BotBihaviour instance;
	public bool end;
	public float maxSpeed;
	// Share of the gap to maxSpeed gained each second
	public float accel;
	CarBihaviour carBih;
	Rigidbody rig;
	float startZ;
	float currSpeed;
	bool go;

	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		carBih = GetComponent<CarBihaviour>();
		rig = GetComponent<Rigidbody>();
		startZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		if(!go || end)
			return;
		currSpeed += (maxSpeed - currSpeed) * accel * Time.deltaTime;
		carBih.SetSpeed(currSpeed);
		if(transform.position.z - startZ > GameBihaviour.instance.pathLength){
			end = true;
			rig.drag = 2;
			carBih.BreakTorgue();
		}
	}
	public void Go(){
		go = true;
	}
}

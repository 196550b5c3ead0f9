using UnityEngine;

public class GameBihaviour : MonoBehaviour {
	public static GameBihaviour instance;
	public float pathLength;
	// One tachometer for each transmission upgrade
	public TransmissionBihaviour[] transmissions;
	public TransmissionBihaviour endTransmission;
	public AudioSource engineSound;
	public PlayerBihaviour player;
	public BotBihaviour bot;
	public SphetophorBihaviour sphetophor;
	public GameObject panelWin;
	public GameObject panelLose;
	[Header("Stage screen")]
	public int lavelsInStage;

	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		sphetophor.StartLight();
	}
	public TransmissionBihaviour GetTransmissions(int n){
		for (int i = 0; i < transmissions.Length; i++) {
			transmissions[i].gameObject.SetActive(i == n);
		}
		return transmissions[n];
	}
	public TransmissionBihaviour GetEndTransmission(){
		return endTransmission;
	}
	// k from 0 (idle) to 1 (full revs)
	public void SetSoundPitch(float k){
		engineSound.pitch = 1 + k;
	}
	// Green light: the cars set off, the player with the bonus of a launch in the speedometer's green zone
	public void OnStartLightEnd(){
		player.PlayerGo(SpeedometrBihaviour.instance.GetBonus());
		bot.Go();
		SpeedometrBihaviour.instance.enabled = false;
	}
	public void Win(){
		panelWin.SetActive(true);
		string key = "levelStars" + PlayerPrefs.GetInt("levelCurrent");
		if(PlayerPrefs.GetInt(key) < 1)
			PlayerPrefs.SetInt(key, 1);
		// The furthest level of the stage screen won opens the next one, after a stage's last level the next stage
		if(StagesLavelChoiceController.stage == StagesLavelChoiceController.maxStage && StagesLavelChoiceController.lavel == StagesLavelChoiceController.maxLavel){
			if(StagesLavelChoiceController.maxLavel < lavelsInStage){
				StagesLavelChoiceController.maxLavel++;
			}else{
				StagesLavelChoiceController.maxStage++;
				StagesLavelChoiceController.maxLavel = 1;
			}
			PlayerPrefs.SetInt("stage", StagesLavelChoiceController.maxStage);
			PlayerPrefs.SetInt("lavel", StagesLavelChoiceController.maxLavel);
		}
	}
	public void Lose(){
		panelLose.SetActive(true);
	}
}

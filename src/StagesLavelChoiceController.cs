/*
 * Handles stage and level selection. Start reads the furthest stage and level from PlayerPrefs
 * keys "stage" and "lavel", raises each to at least 1, and shows overlay images on stages beyond
 * the furthest one. Choosing a stage switches to the level panel. Every level is open in earlier
 * stages; in the furthest stage, only levels up to maxLavel are open. A valid choice is stored in
 * the static fields and the Game scene is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StagesLavelChoiceController : MonoBehaviour {
	public Image[] imStage;
	public Image[] imLavel;
	public Text[] textLavel;
	public GameObject objPanelStage;
	public GameObject objPanelLavel;

	public static int lavel;
	public static int stage;
	public Text textStage;
	public static int maxLavel;
	public static int maxStage;
	// Use this for initialization
	void Start () {
		maxLavel = PlayerPrefs.GetInt("lavel");
		maxStage = PlayerPrefs.GetInt("stage");
		if(maxLavel<1)maxLavel=1;
		if(maxStage<1)maxStage=1;
		print("MaxLavel = "+maxLavel+" MaxStage = "+maxStage);
		for (int i = 0; i < imStage.Length; i++) {
			// Image i belongs to stage i+1. With maxStage 2, images 0 and 1 are hidden and the
			// rest are shown.
			if(i < maxStage){
				imStage[i].enabled=false;
			}else{
				imStage[i].enabled=true;
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
	public void StageChoice(int i){
		// Stage numbers are 1-based, so any i from 1 up to maxStage is accepted.
		if(i<maxStage+1){
			stage = i;
			objPanelLavel.SetActive(true);
			objPanelStage.SetActive(false);
			textStage.text = "Stage "+stage;
			for (int j = 0; j < textLavel.Length; j++) {
				textLavel[j].text = (j+1).ToString();
			}
			// Only the furthest stage shows level overlays, for levels numbered above maxLavel.
			if(i == maxStage){
				for (int j = 0; j < imLavel.Length; j++) {
					if(j < maxLavel){
						imLavel[j].enabled=false;
					}else{
						imLavel[j].enabled=true;
					}
				}
			}else{
				foreach (var item in imLavel) {
					item.enabled = false;
				}
			}
		}
	}
	public void LavelChoice(int i){
		// Levels in a stage below the furthest one are always allowed; in the furthest stage, i
		// must not exceed maxLavel.
		if(stage < maxStage){
			lavel = i;
			SceneManager.LoadScene("Game");
		}else if(i <= maxLavel){
			lavel = i;
			SceneManager.LoadScene("Game");
		}
	}
	public void BackToStages(){
		objPanelLavel.SetActive(false);
		objPanelStage.SetActive(true);
	}
}

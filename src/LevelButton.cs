using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public int LevelNumber;
	public Text TextLevelNumber;
	public GameObject ImageLock;
	public GameObject[] ImageStars;
	public MenuManager menuManager;

	// n: -1 locked, else the stars earned
	public void SetStars(int n){
		ImageLock.SetActive(n == -1);
		for (int i = 0; i < ImageStars.Length; i++) {
			ImageStars[i].SetActive(i < n);
		}
	}
	// The button's click; a locked level does nothing
	public void OnClick(){
		if(!ImageLock.activeSelf)
			menuManager.btnLevel(LevelNumber);
	}
}

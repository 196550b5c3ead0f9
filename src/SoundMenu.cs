/*
 * Keeps one menu music object alive across scene loads. The first instance sets a static flag and
 * persists; later copies destroy themselves. Its audio source is off in the Game scene and on
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundMenu : MonoBehaviour
{
	public AudioSource audioSource;
	public static bool createFlag = false;

	void Start()
	{
		if (createFlag == true)
			Destroy(gameObject);
		else
			createFlag = true;

		DontDestroyOnLoad(gameObject);
	}


	void OnLevelWasLoaded()
	{
		print("OnLevelWasLoaded " + name + " " + SceneManager.GetActiveScene().name);
		if(SceneManager.GetActiveScene().name == "Game")
			audioSource.enabled = false;
		else
			audioSource.enabled = true;
	}
	
	void Update()
	{

	}
}

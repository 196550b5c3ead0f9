/*
 * Drives the main menu. On Awake it seeds PlayerPrefs defaults, unlocks the next level after any
 * level with stars, builds one button per level and restores the sound state; UI handlers then
 * load the Game scene or toggle sound. Progress lives in the keys "levelMax", "levelCurrent",
 * "sound" and "levelStars" followed by a level number. A star value of -1 means not yet unlocked,
 * because a level scoring above zero raises its successor from -1 to 0. btnStart goes straight
 * into the game only when there is a single level; otherwise it opens the level popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{
	[Header("GUI")]
	public GameObject PopupMainMenu;
	public GameObject PopupLevels;
	public GameObject PopupOptions;

	public GameObject TextLoading;
	public GameObject TextLoadingLevel;

	[Header("Кнопка Звук Вкл/Выкл")]
	public Image ImageSoundButton;
	public Sprite SoundEnabled;
	public Sprite SoundDisabled;

	[Header("Кнопки выбора уровня")]
	public GameObject PanelLevels;
	public GameObject LevelButton;
	/// <summary>
	/// Index i-1 holds the button for level i. Index 0 is the LevelButton template object itself,
	/// not a copy.
	/// </summary>
	public LevelButton[] LevelButtons;
	[Header("Главная камера")]
	public Camera CameraMain;
	public AudioListener CameraAudioListener;
	[Header("Звуки")]
	float ftimer;
	[Header("Игровые параметры")]
	public int LevelMax = 6;
	// Открыть ссылку
	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
	// Кнопка выхода из игры
	public void btnQuit()
	{
		Application.Quit();
	}
	// Кнопка СТАРТ - начать игру
	public void btnStart()
	{
		// Restoring timeScale to 1 before loading keeps the next scene from starting frozen if the
		// menu was entered with time stopped.
		Time.timeScale = 1;
		// "levelMax" was just set from LevelMax in Awake, so this checks whether the game has only
		// one level.
		if (PlayerPrefs.GetInt("levelMax") == 1)
		{
			PlayerPrefs.SetInt("levelCurrent", 1);
			TextLoading.SetActive(true);
			Application.LoadLevel("Game");
		}
		else
		{
			PopupMainMenu.SetActive(false);
			PopupLevels.SetActive(true);
		}
	}
	// Кнопка выбора уровня, n - номер уровня
	public void btnLevel(int n)
	{
		Debug.Log("<color=yellow><b>Уровень " + n.ToString() + " загружен</b></color>");
		Time.timeScale = 1;
		PlayerPrefs.SetInt("levelCurrent", n);
		TextLoadingLevel.SetActive(true);
		Application.LoadLevel("Game");
	}
	// Загрузка "Меню" при установке игры на телефон
	public void PlayerPrefsLoad()
	{
		PlayerPrefs.SetInt("levelMax", LevelMax);
		
		if (!PlayerPrefs.HasKey("sound"))
		{
			PlayerPrefs.SetInt("sound", 1);
		}
		if (!PlayerPrefs.HasKey("scores"))
		{
			// Максимальное кличество очков
			PlayerPrefs.SetInt("scores", 0);
		}
		if (!PlayerPrefs.HasKey("levelCurrent"))
		{
			// Текущий уровень
			PlayerPrefs.SetInt("levelCurrent", 0);
		}
		// Level 1 defaults to 0 rather than -1, so it is always open; because the key now exists,
		// the loop below leaves it alone.
		if (!PlayerPrefs.HasKey("levelStars1"))
		{
			PlayerPrefs.SetInt("levelStars1", 0);
		}
		for( int i=1;i <= LevelMax;i++)
		{
			if (!PlayerPrefs.HasKey("levelStars" + i.ToString()))
			{
				PlayerPrefs.SetInt("levelStars" + i.ToString(), -1);
			}
			else
			{
				// Unlocks one level past each level that has stars. With LevelMax 3, stars1 = 2
				// and stars2 = -1, step i = 1 sets stars2 to 0; at i = 2, stars2 is 0, so level 3
				// stays -1. The levelMax check stops a read of a key past the last level.
				if (PlayerPrefs.GetInt("levelStars" + i.ToString()) > 0)
				if (i != PlayerPrefs.GetInt("levelMax"))
						if (PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()) == -1)
						{
						PlayerPrefs.SetInt("levelStars" + (i+1).ToString(), 0);
					}
			}
		}
		// With a single level, no buttons are built and LevelButtons keeps whatever the inspector
		// assigned.
		if (LevelMax != 1)
		{
			LevelButtons = new LevelButton[LevelMax];
			LevelButtons[0] = LevelButton.GetComponent<LevelButton>();
			for (int i = 2; i <= LevelMax; i++)
			{
				GameObject GO = Instantiate(LevelButton);
				// Assigning transform.parent keeps world scale, so local scale is reset to 1
				// afterwards to match the template.
				GO.transform.parent = PanelLevels.transform;
				GO.name = "btnLevel" + i.ToString();
				GO.GetComponent<LevelButton>().LevelNumber = i;
				GO.GetComponent<LevelButton>().TextLevelNumber.text = i.ToString();
				GO.transform.localScale = new Vector3(1, 1, 1);
				LevelButtons[i - 1] = GO.GetComponent<LevelButton>();
			}
			LoadLevelButtons();
		}

		if (PlayerPrefs.GetInt("sound") == 1)
		{
			CameraAudioListener.enabled = true;
			ImageSoundButton.sprite = SoundEnabled;
		}
		else
		{
			CameraAudioListener.enabled = false;
			ImageSoundButton.sprite = SoundDisabled;
		}
	}
	// Загрузка звезд для всех кнопок уровней
	public void LoadLevelButtons()
	{
		// Expects LevelButtons to be filled for every index up to LevelMax - 1. Slot i shows the
		// stars of level i+1.
		for (int i = 0; i < LevelMax; i++)
		{
			LevelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()));
		}
	}
	// Кнопка Вкл/Выкл звук (значок с изображением колонки сверху слева)
	public void btnSoundOnOff()
	{
		bool b;
		// Each press flips "sound" between 0 and 1. A value of 1 enables the listener and shows
		// the enabled sprite.
		if (PlayerPrefs.GetInt("sound") == 0)
		{
			PlayerPrefs.SetInt("sound", 1);
			b = true;
			ImageSoundButton.sprite = SoundEnabled;
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
			b = false;
			ImageSoundButton.sprite = SoundDisabled;
		}
		// Finds the listener by object name on each press, so the scene needs an object called
		// "Main Camera" that has an AudioListener.
		GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = b;
	}
	void Awake()
	{
		PlayerPrefsLoad();
	}
	void Update()
	{
		ftimer += Time.unscaledDeltaTime;
	}
}

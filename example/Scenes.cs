// The host's part: builds "Menu" and "Game" as their scene files would (objects, components,
// inspector values and references). Art is a blank sprite with a name.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene builders for Engine.scenes. Engine.Load runs a builder and only then wakes the new
/// behaviours, so every field set here is in place before any Awake or Start reads it. The builders
/// only set fields and call no game methods.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Levels per stage, used both for the Menu's level slots and for GameBihaviour.lavelsInStage,
	/// so the two agree. With 4, winning a stage's fourth level makes Win move on to the next
	/// stage's first level.
	/// </summary>
	const int LavelsInStage = 4;

	/// <summary>
	/// Must run before Engine.Load, whose dictionary lookup throws for a scene name not registered
	/// here.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Game"] = Game;
	}

	static void Menu()
	{
		// This AudioListener is the one MenuManager gets as CameraAudioListener; the sound tests
		// read its enabled flag.
		var camera = Make("Main Camera", null, true, typeof(Camera), typeof(AudioListener));
		var menu = Make("MenuManager").AddComponent<MenuManager>();
		menu.CameraMain = camera.GetComponent<Camera>();
		menu.CameraAudioListener = camera.GetComponent<AudioListener>();
		menu.PopupMainMenu = Label("PopupMainMenu", "Main menu", null).gameObject;
		// PopupLevels, the options popup and both loading texts start inactive; only PopupMainMenu
		// shows at first.
		menu.PopupLevels = Label("PopupLevels", "Choose a level", null, false).gameObject;
		menu.PopupOptions = Make("PopupOptions", null, false);
		menu.TextLoading = Label("TextLoading", "Loading...", null, false).gameObject;
		menu.TextLoadingLevel = Label("TextLoadingLevel", "Loading level...", null, false).gameObject;
		menu.ImageSoundButton = Picture("btnSound", "sound on", null);
		// SoundEnabled is the same sprite the button starts with, named sound on; sound off is a
		// second sprite, so the button's sprite name shows the toggle state.
		menu.SoundEnabled = menu.ImageSoundButton.sprite;
		menu.SoundDisabled = new Sprite { name = "sound off" };
		menu.PanelLevels = Make("PanelLevels", menu.PopupLevels);
		// btnLevel1 sits under PanelLevels inside the inactive PopupLevels, so GameObject.Find
		// reaches it only once that popup is shown.
		var button = Make("btnLevel1", menu.PanelLevels).AddComponent<LevelButton>();
		button.LevelNumber = 1;
		button.menuManager = menu;
		button.TextLevelNumber = Label("Number", "1", button.gameObject);
		button.ImageLock = Picture("Lock", "lock", button.gameObject).gameObject;
		button.ImageStars = new GameObject[3];
		// The stars start hidden; LevelButton.SetStars shows the first n of them, and shows the
		// lock when n is -1.
		for (int i = 0; i < button.ImageStars.Length; i++) button.ImageStars[i] = Picture("Star" + (i + 1), "star", button.gameObject, false).gameObject;
		menu.LevelButton = button.gameObject;

		var music = Make("Music").AddComponent<SoundMenu>();
		music.audioSource = music.gameObject.AddComponent<AudioSource>();
		Make("btnYoutube").AddComponent<YoutubButton>();

		var stages = Make("StagesLavel").AddComponent<StagesLavelChoiceController>();
		stages.objPanelStage = Make("PanelStage", stages.gameObject);
		stages.objPanelLavel = Make("PanelLavel", stages.gameObject, false);
		stages.textStage = Label("TextStage", "", stages.objPanelLavel);
		stages.imStage = new Image[3];
		for (int i = 0; i < stages.imStage.Length; i++)
			stages.imStage[i] = Picture("Lock", "lock", Label("Stage" + (i + 1), "Stage " + (i + 1), stages.objPanelStage).gameObject);
		stages.imLavel = new Image[LavelsInStage];
		stages.textLavel = new Text[LavelsInStage];
		for (int i = 0; i < LavelsInStage; i++)
		{
			stages.textLavel[i] = Label("Lavel" + (i + 1), "", stages.objPanelLavel);
			stages.imLavel[i] = Picture("Lock", "lock", stages.textLavel[i].gameObject);
		}
	}

	static void Game()
	{
		Make("Main Camera", null, true, typeof(Camera), typeof(AudioListener));
		var game = Make("GameBihaviour").AddComponent<GameBihaviour>();
		game.engineSound = game.gameObject.AddComponent<AudioSource>();
		// BotBihaviour ends its race once it is more than pathLength (600) past its starting z.
		game.pathLength = 600;
		game.lavelsInStage = LavelsInStage;
		// Each tachometer's three limits rise (0.6, 0.8 and 0.93 for the first).
		// GetTransmissions(n) shows the n-th tachometer and hides the rest.
		game.transmissions = new[] { Tachometer("Tachometer0", 0.6f, 0.8f, 0.93f), Tachometer("Tachometer1", 0.55f, 0.75f, 0.95f) };
		game.endTransmission = Tachometer("TachometerEnd", 0, 0, 0);
		game.endTransmission.end = true;
		game.endTransmission.gameObject.SetActive(false);

		game.player = Car("Player", CarType.A).AddComponent<PlayerBihaviour>();
		game.player.countGeer = 5;
		game.bot = Car("Bot", CarType.B).AddComponent<BotBihaviour>();
		// With maxSpeed 2000 and accel 0.2, the bot closes a fifth of its gap each second: about
		// 363 after the first second. CarBihaviour's speedScale of 0.04 turns that into 14.5 m/s,
		// with 80 m/s at most.
		game.bot.maxSpeed = 2000;
		game.bot.accel = 0.2f;

		game.sphetophor = Make("Sphetophor").AddComponent<SphetophorBihaviour>();
		foreach (var light in new[] { "Red", "Yellow", "Green" })
			Picture(light, light.ToLower(), game.sphetophor.gameObject, false);
		var speedometr = Make("Speedometr").AddComponent<SpeedometrBihaviour>();
		speedometr.arrow = (RectTransform)Picture("Arrow", "needle", speedometr.gameObject).transform;
		// The arrow's angle runs from 90 down to -90; minGreen and maxGreen bound the launch's
		// green zone at 0.7 and 0.9.
		speedometr.minAngle = 90;
		speedometr.maxAngle = -90;
		speedometr.minGreen = 0.7f;
		speedometr.maxGreen = 0.9f;
		game.sphetophor.callBackFunc = new UnityEvent();
		// The light's callBackFunc calls the speedometer's PressUp; UnityEvent.Invoke runs its
		// listeners in the order they were added.
		game.sphetophor.callBackFunc.AddListener(speedometr.PressUp);

		var message = Label("Message", "", null);
		message.gameObject.AddComponent<TextControllerBihaviour>().textMess = message;
		var strath = Make("Strath").AddComponent<ImageStrathBihaviour>();
		strath.imagePlayer = (RectTransform)Picture("PlayerMarker", "car", strath.gameObject).transform;
		strath.startX = 0;
		// The marker's x runs from 0 at the start to 300 at the finish; for t = 0.5, SetPlayerPos
		// puts it at 150.
		strath.finishX = 300;
		// Both panels start hidden, each with btnMenu and btnAgain buttons that carry LoadScene.
		game.panelWin = Panel("WinPanel", "You win!");
		game.panelLose = Panel("LosePanel", "You lose!");
	}

	static TransmissionBihaviour Tachometer(string name, float maxGray, float maxBlue, float maxGreen)
	{
		var t = Make(name).AddComponent<TransmissionBihaviour>();
		t.maxGray = maxGray;
		t.maxBlue = maxBlue;
		t.maxGreen = maxGreen;
		t.arrow = (RectTransform)Picture("Arrow", "needle", t.gameObject).transform;
		t.textGear = Label("Gear", "", t.gameObject);
		t.textMPH = Label("MPH", "", t.gameObject);
		return t;
	}

	static GameObject Car(string name, CarType type)
	{
		// The Rigidbody is created together with the car, so it is there when CarBihaviour's Awake
		// fetches it. The caller adds PlayerBihaviour or BotBihaviour.
		var car = Make(name, null, true, typeof(Rigidbody), typeof(CarBihaviour));
		car.GetComponent<CarBihaviour>().carType = type;
		car.GetComponent<CarBihaviour>().smoke = Picture("Smoke", "smoke", car, false).gameObject;
		return car;
	}

	static GameObject Panel(string name, string title)
	{
		var panel = Label(name, title, null, false).gameObject;
		Label("btnMenu", "Menu", panel).gameObject.AddComponent<LoadScene>();
		Label("btnAgain", "Race again", panel).gameObject.AddComponent<LoadScene>();
		return panel;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, params System.Type[] components)
	{
		var o = new GameObject(name, components);
		// A null parent leaves the object at the root. SetActive sets only the object's own flag,
		// and activeInHierarchy still follows the parent.
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}

	static Text Label(string name, string text, GameObject parent, bool active = true)
	{
		// The RectTransform replaces the default Transform as the first component, and then Text
		// is added.
		var label = Make(name, parent, active, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, string sprite, GameObject parent, bool active = true)
	{
		var image = Make(name, parent, active, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		// Every picture gets its own blank Sprite; only its name tells pictures apart, and that
		// name is what Show prints.
		image.sprite = new Sprite { name = sprite };
		return image;
	}
}

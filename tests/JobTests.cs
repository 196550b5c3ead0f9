/*
 * Runs the example's Menu and Game scenes headless under xUnit and checks menus, settings, the
 * start light, gear shifts and race results. Open clears the engine, the game's static fields and
 * the saved settings, seeds the given settings, loads a scene and runs one frame so every Start
 * has run. Press messages an active object and runs one frame, so any scene load it asked for
 * takes place. Until, Launch, Race and ShiftIn advance game time frame by frame until a condition
 * holds. The tests share static state and the settings file, so the assembly attribute runs them
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scenes from empty settings and presses buttons as the example does
public class JobTests
{
	static void Open(string scene, params (string key, int value)[] prefs)
	{
		Engine.Reset();
		// These statics outlive a scene load and a test, so each test starts them over; stage and
		// lavel go back to 0.
		SoundMenu.createFlag = false;
		StagesLavelChoiceController.stage = StagesLavelChoiceController.lavel = 0;
		// Cleared before seeding, so only the settings a test passes exist.
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Scenes.Register();
		Engine.Load(scene);
		Engine.Frame();
	}
	static void Press(string name, string method, object argument = null)
	{
		// Find sees only active objects, so a button inside a hidden panel must be shown first;
		// the frame runs Updates and carries out any scene load the message requested.
		GameObject.Find(name).SendMessage(method, argument);
		Engine.Frame();
	}
	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, taking the first with that name.
	/// </summary>
	static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);
	static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// The one active TransmissionBihaviour: GetTransmissions hides the other upgrade's tachometer,
	/// and the end tachometer starts hidden.
	/// </summary>
	static TransmissionBihaviour Tachometer => Engine.objects.Select(o => o.GetComponent<TransmissionBihaviour>()).First(t => t != null && t.gameObject.activeSelf);
	static string Gear => Tachometer.textGear.text;

	// Runs frames until done, for at most a minute of game time
	static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			// 3600 frames of 1/60 s make 60 s of game time.
			Assert.True(i < 3600, "still waiting after a minute of game time");
			Engine.Frame();
		}
	}
	// Holds the pedal from 4.5 s (into the speedometer's green zone at green) and runs to green
	static void Launch(bool pedal = true)
	{
		// 4.5 s is 270 frames.
		Engine.Run(4.5f);
		if (pedal) Press("Speedometr", "PressDown");
		Until(() => Obj("Green").activeSelf);
		// 0.1 s, six frames, after green, so the cars have started moving.
		Engine.Run(0.1f);
	}
	// Shifts up each time the needle is in the zone, until a panel shows
	static void Race(ZoneType zone)
	{
		Launch();
		Until(() =>
		{
			// Shifts on every frame the needle is in the zone, and stops once either panel shows.
			if (Tachometer.GetZone() == zone) Press("Player", "GeerUp");
			return GameBihaviour.instance.panelWin.activeSelf || GameBihaviour.instance.panelLose.activeSelf;
		});
	}
	static void ShiftIn(ZoneType zone)
	{
		Until(() => Tachometer.GetZone() == zone && Tachometer.k > 0.3f);
		Press("Player", "GeerUp");
	}

	[Fact]
	public void MenuOpensWithSettingsAndLevelButtons()
	{
		Open("Menu");
		// From empty settings the menu turns sound on, and the listener with it.
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(Get<AudioListener>("Main Camera").enabled);
		Assert.Equal("6", Get<LevelButton>("btnLevel6").TextLevelNumber.text);
		Assert.Equal(6, Get<LevelButton>("btnLevel6").LevelNumber);
		Assert.False(Get<LevelButton>("btnLevel1").ImageLock.activeSelf);
		Assert.True(Get<LevelButton>("btnLevel2").ImageLock.activeSelf);
	}

	[Fact]
	public void StarsOpenTheNextLevelButNeverPastLevelMax()
	{
		Open("Menu", ("levelStars1", 2), ("levelStars2", -1), ("levelStars3", -1), ("levelStars6", 1));
		// levelStars2 was -1 and becomes 0 because level 1 has stars; level 3 stays -1 because
		// level 2 has none, and level 6 having a star creates no level 7.
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("levelStars3"));
		Assert.False(PlayerPrefs.HasKey("levelStars7"));
		var stars = Get<LevelButton>("btnLevel1").ImageStars;
		// levelStars1 = 2 shows stars 0 and 1, because SetStars shows star i when i < n.
		Assert.Equal(new[] { true, true, false }, stars.Select(s => s.activeSelf));
		Assert.False(Get<LevelButton>("btnLevel2").ImageLock.activeSelf);
	}

	[Fact]
	public void StartShowsTheLevelsOrLoadsTheOnlyLevel()
	{
		Open("Menu");
		Press("MenuManager", "btnStart");
		Assert.True(Obj("PopupLevels").activeSelf);
		Assert.False(Obj("PopupMainMenu").activeSelf);
		// Set after the menu has opened, so the second btnStart sees one level and loads it.
		PlayerPrefs.SetInt("levelMax", 1);
		// Sent without a frame so TextLoading can be seen before the load, which Frame carries out
		// at its end.
		GameObject.Find("MenuManager").SendMessage("btnStart");
		Assert.True(Obj("TextLoading").activeSelf);
		Engine.Frame();
		Assert.Equal("Game", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
	}

	[Fact]
	public void OpenLevelLoadsTheGameLockedLevelDoesNothing()
	{
		Open("Menu");
		Press("MenuManager", "btnStart");
		// btnLevel2's lock is shown, so OnClick does nothing and the scene stays Menu.
		Press("btnLevel2", "OnClick");
		Assert.Equal("Menu", Scene);
		GameObject.Find("btnLevel1").SendMessage("OnClick");
		Assert.True(Obj("TextLoadingLevel").activeSelf);
		Engine.Frame();
		Assert.Equal("Game", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
	}

	[Fact]
	public void SoundToggleHoldsWhenTheMenuOpensAgain()
	{
		Open("Menu");
		Press("MenuManager", "btnSoundOnOff");
		Assert.False(Get<AudioListener>("Main Camera").enabled);
		Assert.Equal("sound off", Get<Image>("btnSound").sprite.name);
		// Each load takes effect at the end of the next frame.
		SceneManager.LoadScene("Game");
		Engine.Frame();
		SceneManager.LoadScene("Menu");
		Engine.Frame();
		Assert.False(Get<AudioListener>("Main Camera").enabled);
		Assert.Equal("sound off", Get<Image>("btnSound").sprite.name);
		Press("MenuManager", "btnSoundOnOff");
		Assert.True(Get<AudioListener>("Main Camera").enabled);
		Assert.Equal("sound on", Get<Image>("btnSound").sprite.name);
	}

	[Fact]
	public void LinksOpenTheirPagesAndQuitEnds()
	{
		Open("Menu");
		var output = new StringWriter();
		var console = Console.Out;
		// OpenURL prints its address, so the console is captured to read both pages.
		Console.SetOut(output);
		Press("MenuManager", "OpenGameURL", "https://game.test/page");
		Press("btnYoutube", "Youtub");
		Console.SetOut(console);
		Assert.Contains("https://game.test/page", output.ToString());
		Assert.Contains("https://channel.example/subscribe", output.ToString());
		Press("MenuManager", "btnQuit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PanelButtonsLoadTheirScenes()
	{
		Open("Game");
		var race = GameBihaviour.instance;
		// btnAgain and btnMenu are children of hidden panels; showing a panel lets Find reach
		// them.
		race.panelLose.SetActive(true);
		Press("btnAgain", "Load", "Game");
		// Reloading Game makes a new GameBihaviour, whose Awake replaces the static instance.
		Assert.NotSame(race, GameBihaviour.instance);
		GameBihaviour.instance.panelWin.SetActive(true);
		Press("btnMenu", "Load", "Menu");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void OneMenuMusicLivesOffInTheRaceOnInTheMenu()
	{
		Open("Menu");
		SceneManager.LoadScene("Game");
		Engine.Frame();
		Assert.False(Get<AudioSource>("Music").enabled);
		SceneManager.LoadScene("Menu");
		Engine.Run(0.1f);
		// Only one Music object exists after the return to the menu.
		Assert.Single(Engine.objects, o => o.name == "Music");
		Assert.True(Get<AudioSource>("Music").enabled);
	}

	[Fact]
	public void StagesAndLevelsPastTheSavedOnesAreLocked()
	{
		Open("Menu", ("stage", 2), ("lavel", 2));
		// The shown locks leave stages 1 and 2 open and stage 3 locked when the saved stage is 2.
		Assert.Equal(new[] { false, false, true }, Get<StagesLavelChoiceController>("StagesLavel").imStage.Select(i => i.enabled));
		Press("StagesLavel", "StageChoice", 3);
		// Choosing a locked stage leaves the level panel hidden.
		Assert.False(Obj("PanelLavel").activeSelf);
		Press("StagesLavel", "StageChoice", 1);
		Assert.All(Get<StagesLavelChoiceController>("StagesLavel").imLavel, i => Assert.False(i.enabled));
		Press("StagesLavel", "BackToStages");
		Press("StagesLavel", "StageChoice", 2);
		Assert.Equal("Stage 2", Get<Text>("TextStage").text);
		Assert.Equal("3", Get<Text>("Lavel3").text);
		// Stage 2 with saved lavel 2 opens levels 1 and 2 and shows locks on 3 and 4.
		Assert.Equal(new[] { false, false, true, true }, Get<StagesLavelChoiceController>("StagesLavel").imLavel.Select(i => i.enabled));
		Press("StagesLavel", "LavelChoice", 3);
		// Level 3 is locked, so nothing loads; level 2 then loads Game.
		Assert.Equal("Menu", Scene);
		Press("StagesLavel", "LavelChoice", 2);
		Assert.Equal("Game", Scene);
	}

	[Fact]
	public void LightBlinksThenGreenSendsTheCarsOff()
	{
		Open("Game");
		Engine.Run(4.5f);
		Press("Speedometr", "PressDown");
		Engine.Run(0.5f);
		// The pedal has been held for 0.5 s before green: the needle rises and the engine pitch, 1
		// + k, goes above 1, yet the car stays still.
		Assert.True(SpeedometrBihaviour.instance.k > 0);
		Assert.True(Get<AudioSource>("GameBihaviour").pitch > 1);
		Assert.Equal(0, Get<Rigidbody>("Player").velocity.z);
		Engine.Run(2);
		Assert.True(Obj("Green").activeSelf);
		Assert.False(SpeedometrBihaviour.instance.enabled);
		Engine.Run(1);
		Assert.True(Get<Rigidbody>("Player").velocity.z > 0);
		Assert.True(Get<Rigidbody>("Bot").velocity.z > 0);
	}

	[Fact]
	public void LightShowsThreeRedAndThreeYellowBlinks()
	{
		Open("Game");
		int red = 0, yellow = 0;
		bool wasRed = false, wasYellow = false;
		Until(() =>
		{
			// Counts each switch from off to on, so a light that stays on for several frames
			// counts once.
			if (Obj("Red").activeSelf && !wasRed) red++;
			if (Obj("Yellow").activeSelf && !wasYellow) yellow++;
			wasRed = Obj("Red").activeSelf;
			wasYellow = Obj("Yellow").activeSelf;
			return Obj("Green").activeSelf;
		});
		Assert.Equal((3, 3), (red, yellow));
	}

	[Fact]
	public void PedalInTheGreenZoneGivesTheBonusLaunchFullPedalDoesNot()
	{
		Open("Game");
		Launch();
		// Holding the pedal from 4.5 s launches in the green zone with the tachometer at 0.2 or
		// more; holding from the first frame gives less.
		Assert.True(Tachometer.k >= 0.2f);
		Open("Game");
		Press("Speedometr", "PressDown");
		Launch(false);
		Assert.True(Tachometer.k < 0.2f);
	}

	[Fact]
	public void GearShiftsShowTheirZoneUntilTheEndTachometer()
	{
		Open("Game");
		Launch();
		Press("Player", "GeerUp");
		Assert.Equal("1", Gear);
		ShiftIn(ZoneType.green);
		Assert.Equal("2", Gear);
		// A shift in the green zone writes this text into Message.
		Assert.Equal("In best time!", Get<Text>("Message").text);
		for (int i = 3; i <= 5; i++) ShiftIn(ZoneType.green);
		// After the shift into fifth gear the end tachometer shows, and the first one is hidden.
		Assert.Equal("TachometerEnd", Tachometer.name);
		Assert.False(Obj("Tachometer0").activeSelf);
		Engine.Run(3);
		Press("Player", "GeerUp");
		// A shift on the end tachometer leaves the gear at 5.
		Assert.Equal("5", Gear);
	}

	[Fact]
	public void EachShiftZoneHasItsMessage()
	{
		foreach (var (zone, message) in new[] { (ZoneType.grаy, "In bad time!"), (ZoneType.blue, "In right time!"), (ZoneType.red, "Too late!") })
		{
			Open("Game");
			Launch();
			ShiftIn(zone);
			Assert.Equal(message, Get<Text>("Message").text);
		}
	}

	[Fact]
	public void UpgradesRaiseTopSpeedAndPickTheTachometer()
	{
		Open("Game", ("AmaxSpeed", 2), ("Aaccel", 1), ("Atransmission", 1));
		// Atransmission 1 picks the second tachometer through GetTransmissions(1).
		Assert.Equal(2800, Get<PlayerBihaviour>("Player").maxSpeed);
		Assert.True(Obj("Tachometer1").activeSelf);
		Assert.False(Obj("Tachometer0").activeSelf);
	}

	[Fact]
	public void TrackStripFollowsThePlayerToTheFinish()
	{
		Open("Game");
		Launch();
		Engine.Run(3);
		float x = Obj("PlayerMarker").transform.position.x;
		// Three seconds into the race the marker lies between the two ends.
		Assert.InRange(x, 1, 299);
		Race(ZoneType.green);
		// The marker is at exactly 300 at the finish, because Lerp clamps t at 1.
		Assert.Equal(300, Obj("PlayerMarker").transform.position.x);
	}

	[Fact]
	public void WinOpensTheNextLevelOnBothScreensLoseDoesNot()
	{
		Open("Menu");
		Press("MenuManager", "btnStart");
		Press("btnLevel1", "OnClick");
		Launch();
		// The player reaches the finish without shifting; a shift after that only reaches gear 1.
		// The race is lost, which leaves levelStars1 at 0.
		Until(() => Obj("PlayerMarker").transform.position.x == 300);
		Press("Player", "GeerUp");
		Assert.Equal("1", Gear);
		Until(() => GameBihaviour.instance.panelWin.activeSelf || GameBihaviour.instance.panelLose.activeSelf);
		Assert.True(GameBihaviour.instance.panelLose.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars1"));
		Press("btnMenu", "Load", "Menu");
		Press("MenuManager", "btnStart");
		Press("btnLevel1", "OnClick");
		Race(ZoneType.green);
		Assert.True(GameBihaviour.instance.panelWin.activeSelf);
		Press("btnMenu", "Load", "Menu");
		// The win saved a star for levelCurrent 1, and the level list now opens level 2.
		Assert.False(Get<LevelButton>("btnLevel2").ImageLock.activeSelf);
		Press("StagesLavel", "StageChoice", 1);
		Press("StagesLavel", "LavelChoice", 1);
		Race(ZoneType.green);
		Press("btnMenu", "Load", "Menu");
		Press("StagesLavel", "StageChoice", 1);
		// A win played through StageChoice and LavelChoice unlocks stage 1's second level slot.
		Assert.False(Get<StagesLavelChoiceController>("StagesLavel").imLavel[1].enabled);
	}

	[Fact]
	public void WinAtAStagesLastLevelOpensTheNextStage()
	{
		Open("Menu", ("stage", 1), ("lavel", 4));
		Press("StagesLavel", "StageChoice", 1);
		Press("StagesLavel", "LavelChoice", 4);
		// Traced through Win: stage 1 level 4 is the furthest level, and maxLavel 4 is not below
		// lavelsInStage 4, so maxStage becomes 2 and maxLavel 1, and both are saved.
		GameBihaviour.instance.Win();
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("stage"), PlayerPrefs.GetInt("lavel")));
	}

	[Fact]
	public void LightAndPedalReset()
	{
		Open("Game");
		Press("Speedometr", "PressDown");
		Engine.Run(1);
		Press("Speedometr", "Reset");
		// Reset drops the needle back to 0.
		Assert.Equal(0, SpeedometrBihaviour.instance.k);
		Launch(false);
		Press("Sphetophor", "Restart");
		// Restart turns off the green light; StartLight shows red again at once.
		Assert.False(Obj("Green").activeSelf);
		Press("Sphetophor", "StartLight");
		Assert.True(Obj("Red").activeSelf);
	}
}

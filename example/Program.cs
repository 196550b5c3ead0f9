// The host's part: loads "Menu", then reads one command a line until the input ends or the game quits:
// `<object> <method> [argument]` presses a button, `wait <seconds>` runs game time, `show` prints what is shown.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Load("Menu");
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	if (words[0] == "wait") Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
	else if (words[0] == "show") Show();
	else if (GameObject.Find(words[0]) is GameObject target && words.Length > 1)
	{
		object argument = words.Length < 3 ? null : int.TryParse(words[2], out int n) ? n : words[2];
		try { target.SendMessage(words[1], argument); }
		catch (Exception e) { Console.WriteLine(words[1] + ": " + (e.InnerException ?? e).Message); }
		Engine.Frame();
	}
	else Console.WriteLine("no object shown as " + words[0]);
}

// The renderer's and the speakers' part: each text and picture shown, with a picture's place and
// angle where set, and each listener and sound
static void Show()
{
	Console.WriteLine("-- " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	foreach (var o in Engine.objects)
	{
		if (!o.activeInHierarchy) continue;
		string path = (o.transform.parent == null ? "" : o.transform.parent.name + "/") + o.name + ": ";
		if (o.GetComponent<Text>() is Text text && text.enabled && text.text != "") Console.WriteLine(path + text.text);
		if (o.GetComponent<Image>() is Image image && image.enabled && image.sprite != null)
			Console.WriteLine(path + "[" + image.sprite.name + "]"
				+ (o.transform.position.x != 0 ? " x=" + o.transform.position.x.ToString("0") : "")
				+ (o.transform.rotation.eulerAngles.z != 0 ? " angle=" + o.transform.rotation.eulerAngles.z.ToString("0") : ""));
		if (o.GetComponent<AudioListener>() is AudioListener listener) Console.WriteLine(path + "listener " + (listener.enabled ? "on" : "off"));
		if (o.GetComponent<AudioSource>() is AudioSource audio) Console.WriteLine(path + "sound " + (audio.enabled ? "on" : "off") + ", pitch " + audio.pitch.ToString("0.00"));
	}
}

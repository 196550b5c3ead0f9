using UnityEngine;

public class YoutubButton : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Youtub()
	{
		// Opens the page outside the game, in the system browser or app.
		Application.OpenURL("https://channel.example/subscribe?sub_confirmation=1");
	}
}

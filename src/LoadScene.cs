using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Load(string name)
    {
        // Loads by scene name, so the name must match a scene added to the build settings.
        SceneManager.LoadScene(name);
    }
}

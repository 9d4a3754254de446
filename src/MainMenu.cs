using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers: Play loads scene 1 and Quit exits the application.
/// </summary>
public class MainMenu : MonoBehaviour {

    public void Play()
    {
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }
}

/*
 * Plays gameOverSound at the main camera when shown, then any left click loads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverText : MonoBehaviour
{
    public AudioClip gameOverSound;
    void Start()
    {
        AudioSource.PlayClipAtPoint(gameOverSound, Camera.main.transform.position);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            SceneManager.LoadScene(1);
    }
}

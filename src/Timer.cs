/*
 * Counts down timeLeft by frame time. At zero it clamps timeLeft and, once, disables the
 * CameraController, shows the game-over text and raises timerFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public delegate void TimerFinished();
    public event TimerFinished timerFinished;

    public float timeLeft = 10f;
    public GameObject gameOverText;
    public CameraController cameraController;
    public Image imageToFill;
    bool finished = false;
    float totalTime;

    void Start()
    {
        totalTime = timeLeft;
    }
    
    void Update()
    {
        if (timeLeft > 0)
            timeLeft -= Time.deltaTime;
        else
        {
            timeLeft = 0f;
            Finished();
        }

        // The fill is the elapsed fraction: with 10 seconds in total and 2.5 left, it is 0.75.
        imageToFill.fillAmount = 1 - (timeLeft / totalTime);
    }

    void Finished()
    {
        if (finished)
            return;

        cameraController.enabled = false;
        gameOverText.SetActive(true);

        if (timerFinished != null) timerFinished();

        finished = true;
    }
}

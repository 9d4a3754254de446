using UnityEngine;

/// <summary>
/// Start subscribes to the IPuzzle on puzzleToFinish, and when that puzzle finishes,
/// objectToActivate is shown.
/// </summary>
public class PuzzleFinishActivator : MonoBehaviour
{

    public GameObject objectToActivate;
    public GameObject puzzleToFinish;

    void Start()
    {
        puzzleToFinish.GetComponent<IPuzzle>().onFinished += onPuzzleFinished;
    }

    void onPuzzleFinished(object o, System.EventArgs ea)
    {
        objectToActivate.SetActive(true);
    }
}

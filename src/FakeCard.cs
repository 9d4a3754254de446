/*
 * Start subscribes to the linked puzzle's onFinished and then hides both this object and
 * actualCard. Finishing the puzzle shows this object, and clicking it reveals actualCard and
 * destroys this object.
 */
using UnityEngine;

public class FakeCard : MonoBehaviour {

    public GameObject puzzle;
    public GameObject actualCard;

    void Start()
    {
        // Subscribing happens in Start before the object hides itself, because the handler is what
        // reactivates it.
        puzzle.GetComponent<IPuzzle>().onFinished += onPuzzleFinished;

        gameObject.SetActive(false);

        actualCard.SetActive(false);
    }

    void onPuzzleFinished(object o, System.EventArgs ea)
    {
        gameObject.SetActive(true);
    }

    void OnMouseDown()
    {
        actualCard.SetActive(true);
        Destroy(gameObject);
    }
}

using UnityEngine;

/// <summary>
/// Flips every child's active state, so one of two children shows at a time, then re-flows the
/// route.
/// </summary>
public class CandlePuzzleStartposSwitcher : MonoBehaviour
{
    public bool locked = false;
    public CandlePuzzle candlePuzzle;

    void OnMouseDown()
    {
        if (locked)
            return;

        // toggle on off between start and end green cube
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            child.SetActive(!child.activeSelf);
        }

        // reset route pos
        candlePuzzle.Reset();
    }
}

using UnityEngine;

/// <summary>
/// A marked difference; a click reports it to paintingPuzzle, which destroys it.
/// </summary>
public class PaintingPuzzleDifference : MonoBehaviour {

    public PaintingPuzzle paintingPuzzle;

    void OnMouseDown()
    {
        paintingPuzzle.DifferenceFound(this);
    }
}

using UnityEngine;

/// <summary>
/// A nail that forwards clicks to nailPuzzle; needsTag is the tagID it wants, and hasTag is the
/// hung one, with 0 for empty.
/// </summary>
public class Nail : MonoBehaviour
{
    public NailPuzzle nailPuzzle;
    public int needsTag;
    public int hasTag;

    void OnMouseDown()
    {
        nailPuzzle.NailClicked(this);
    }
}

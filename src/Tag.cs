using UnityEngine;

/// <summary>
/// A tag that starts lost: its first click hands it to NailPuzzle.AddTag to be collected, and later
/// clicks go to TagClicked for selecting, hanging or returning it.
/// </summary>
public class Tag : MonoBehaviour
{
    public bool isLost = false;
    public int tagID;
    public Nail curNail;
    public Transform homePos;
    public NailPuzzle nailPuzzle;

    void OnMouseDown()
    {
        print("clicked tag");
        if (isLost)
        {
            nailPuzzle.AddTag(gameObject);
            isLost = false;
        }
        else
            nailPuzzle.TagClicked(this);
    } 
}

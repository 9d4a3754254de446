using UnityEngine;
using System;

/// <summary>
/// Runs the spot-the-difference puzzle. differenceCount starts as the number of children, each
/// expected to be a difference. Clicking one plays ripSound, leaves a ripSprite clone in its place,
/// destroys it and lowers the count. At zero, a Rigidbody is added to the parent so the painting
/// falls under physics, fallSound plays and onFinished is raised once.
/// </summary>
public class PaintingPuzzle : MonoBehaviour, IPuzzle {

    public AudioClip ripSound;
    public AudioClip fallSound;
    public AudioClip doneSound;
    public GameObject ripSprite;
    public int differenceCount;
    bool finished = false;
    public event EventHandler onFinished;

    void Start()
    {
        differenceCount = transform.childCount;
    }

    internal void DifferenceFound(PaintingPuzzleDifference diff)
    {
        AudioSource.PlayClipAtPoint(ripSound, transform.position);
        GameObject ripClone = Instantiate(ripSprite);
        // Clones are parented after Start has counted the children, so they never add to
        // differenceCount.
        ripClone.transform.parent = transform;
        ripClone.transform.position = diff.gameObject.transform.position;
        ripClone.transform.rotation = diff.gameObject.transform.rotation;
        Destroy(diff.gameObject);

        differenceCount--;
        if (differenceCount <= 0)
            FinishPuzzle();
    }

    void FinishPuzzle()
    {
        if (finished)
            return;

        AudioSource.PlayClipAtPoint(fallSound, transform.position);
        transform.parent.gameObject.AddComponent<Rigidbody>();
        print("pizle finsiht");
        if (onFinished != null) onFinished(this, null);
        finished = true;
    }
}

/*
 * A rotatable tile. Unless it is locked, a click turns it a quarter turn and makes its direct
 * parent's CandlePuzzle recompute the flow.
 */
using UnityEngine;

public class CandlePuzzlePiece : MonoBehaviour
{
    public bool locked = false;
    public AudioClip turnSound;

    void OnMouseDown()
    {
        if (locked)
            return;

        transform.Rotate(Vector3.forward, -90);
        transform.parent.GetComponent<CandlePuzzle>().Reset();
        AudioSource.PlayClipAtPoint(turnSound, transform.position);
    }
}

/*
 * Runs the wax-routing puzzle. Start turns each unlocked child piece by a random multiple of 90
 * degrees and then recomputes the flow: every route position is cleared, then each source pushes
 * its color along the chain. Update finishes the puzzle when every entry in endPosList holds a
 * color. Finishing locks all start switchers and pieces, enables the LineRenderer and raises
 * onFinished once.
 */
using UnityEngine;
using System;

public class CandlePuzzle : MonoBehaviour, IPuzzle
{
    public CandlePuzzleRoutePos[] endPosList;
    public AudioClip doneSound;
    bool finished = false;
    public event EventHandler onFinished;

    void Start()
    {
        foreach (CandlePuzzlePiece piece in GetComponentsInChildren<CandlePuzzlePiece>())
            if (!piece.locked) {
                // Integer Range(0, 4) yields 0 to 3, so the turn is 0, 90, 180 or 270 degrees.
                piece.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(0, 4) * 90);
            }

        foreach (CandlePuzzleRoutePos pos in GetComponentsInChildren<CandlePuzzleRoutePos>())
            pos.Reset();

        // Clearing must come before flowing, because FlowInternal only enters positions still at
        // None, so stale colors would block the new route.
        foreach (CandlePuzzleRoutePos pos in GetComponentsInChildren<CandlePuzzleRoutePos>())
            if (pos.isSource)
                pos.FlowInternal(pos.activated);
    }

    public void Reset()
    {
        // Called after every piece turn or switcher click, so colors always reflect the current
        // layout.
        foreach (CandlePuzzleRoutePos pos in GetComponentsInChildren<CandlePuzzleRoutePos>())
            pos.Reset();

        foreach (CandlePuzzleRoutePos pos in GetComponentsInChildren<CandlePuzzleRoutePos>())
            if (pos.isSource)
                pos.FlowInternal(pos.activated);
    }

    void Update()
    {
        // One uncolored end position returns early and keeps the puzzle unsolved; an empty list
        // finishes at once.
        foreach (CandlePuzzleRoutePos pos in endPosList)
            if (pos.activated == CandlePuzzleRoutePos.WaxColor.None) 
                return;

        PuzzleFinished();
    }

    void PuzzleFinished()
    {
        if (finished) // don't call more than once
            return;

        // sound
        AudioSource.PlayClipAtPoint(doneSound, transform.position);
        // lock all startswitchers
        foreach (CandlePuzzleStartposSwitcher swapper in GetComponentsInChildren<CandlePuzzleStartposSwitcher>())
            swapper.locked = true;
        // lock all pieces
        foreach (CandlePuzzlePiece piece in GetComponentsInChildren<CandlePuzzlePiece>())
            piece.locked = true;
        // enable line renderer
        GetComponent<LineRenderer>().enabled = true;

        if (onFinished != null) onFinished(this, null);
        print("puzle finieshd");
        finished = true;
    }
}

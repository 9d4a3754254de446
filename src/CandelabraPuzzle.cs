/*
 * Checks every physics step whether all child candles are lit. Once they are, it plays doneSound
 * and raises onFinished a single time. The finished flag is also read by the candles to ignore
 * further clicks.
 */
using UnityEngine;
using System;

public class CandelabraPuzzle : MonoBehaviour, IPuzzle
{
    CandelbraCandle[] candles;
    public AudioClip doneSound;
    public bool finished;
    public event EventHandler onFinished;

    void Start()
    {
        candles = GetComponentsInChildren<CandelbraCandle>();
    }

    void FixedUpdate()
    {
        bool solved = true;
        foreach (CandelbraCandle candle in candles)
            if (!candle.active)
                solved = false;

        if (solved)
            FinishPuzzle();
    }

    void FinishPuzzle()
    {
        if (finished)
            return;

        AudioSource.PlayClipAtPoint(doneSound, transform.position);
        print("puzlsd finsihe");
        if (onFinished != null) onFinished(this, null);
        finished = true;
    }
}

/*
 * A common event for puzzles; listeners such as FakeCard and PuzzleFinishActivator find it with
 * GetComponent and subscribe.
 */
using System;
using UnityEngine;

public interface IPuzzle
{
	event EventHandler onFinished;
}

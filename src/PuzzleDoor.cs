using UnityEngine;
/// <summary>
/// Put this on a door to have it spring open when a puzzle is completed
/// </summary>
public class PuzzleDoor : MonoBehaviour {
	public AudioClip moveSound;
	public GameObject puzzle;
	public Transform endPosition;
	private bool moving;
	public float speed = 1;

	private void Start() {
		// Puzzle must carry an IPuzzle component, or this throws.
		puzzle.GetComponent<IPuzzle> ().onFinished += onPuzzleCompleted;
	}

	private void onPuzzleCompleted(object o, System.EventArgs ea){
		moving = true;
		if(moveSound != null){
			AudioSource.PlayClipAtPoint (moveSound, transform.position);
		}
	}

	private void Update() {
		if (moving) {
			// Each frame covers a fraction of the remaining gap, so the door eases in without
			// exactly arriving.
			transform.position = Vector3.Lerp (transform.position, endPosition.position, speed * Time.deltaTime);
		}
	}
}

/*
 * A clickable candle whose flame is its first child. A click toggles this candle and every candle
 * in toggleCandles, and lightSound plays for each one turned on. Clicks are ignored once the
 * puzzle is finished.
 */
using UnityEngine;

public class CandelbraCandle : MonoBehaviour
{
    public bool active = false;
    public CandelabraPuzzle puzzle;
    public AudioClip lightSound;
    GameObject flame;
    public CandelbraCandle[] toggleCandles;

    void Start()
    {
        flame = transform.GetChild(0).gameObject;
        flame.SetActive(active);
    }

    void OnMouseDown()
    {
        if (puzzle.finished)
            return;

        Toggle();
        foreach (CandelbraCandle c in toggleCandles)
            c.Toggle();
    }

    public void Toggle()
    {
        active = !active;
        flame.SetActive(active);

        if (active)
            AudioSource.PlayClipAtPoint(lightSound, transform.position);
    }
}

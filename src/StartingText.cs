using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the intro overlay once per run. The static textShowed survives scene reloads, so Start
/// disables the object once it has been shown; EndingText clears the flag. Texts start at alpha 0
/// and fade in one at a time. When all are opaque, the black image and the texts fade out together,
/// and the object then disables itself. A left click skips straight to the end.
/// </summary>
public class StartingText : MonoBehaviour
{
    public float speed;
    public Image blackImage;
    public Text[] texts;
    public static bool textShowed = false; 
    bool goAway = false;

    // Use this for initialization
    void Start()
    {
        if (textShowed)
            gameObject.SetActive(false);
        
        foreach (Text t in texts)
        {
            Color c = t.color;
            c.a = 0;
            t.color = c;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
            textShowed = true;
        }

        if (goAway)
        {
            Color c = blackImage.color;
            // The fade-out runs at one alpha unit per second, independent of speed.
            c.a -= Time.deltaTime;
            blackImage.color = c;

            foreach (Text t in texts)
            {
                Color c2 = t.color;
                // Texts copy the black image's alpha, so with the image at 0.6 every text is at
                // 0.6.
                c2.a = c.a;
                t.color = c2;

            }

            if (c.a <= 0)
            {
                gameObject.SetActive(false);
                textShowed = true;
            }
        }
        else
        {
            // Stays true only if the loop finds no text still below full alpha.
            goAway = true;

            foreach (Text t in texts)
            {
                Color c = t.color;

                if (c.a < 1)
                {
                    c.a += Time.deltaTime * speed;
                    t.color = c;
                    goAway = false;
                    break;
                }
            }
        }
    }
}

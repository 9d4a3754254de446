/*
 * Plays the ending text sequence. Start hides every text at alpha 0. A left click reloads scene 0
 * and clears StartingText.textShowed so the intro plays again. Otherwise, texts before the one
 * named "EP" fade in one by one in array order. Reaching "EP" switches to fading out, which fades
 * the leading texts one at a time and destroys each, up to and including "EP", after which fading
 * in resumes with the texts that follow. A text named "TP" is faded in whenever it is reached and
 * stops the pass there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingText : MonoBehaviour
{
    public float speed;
    public Image blackImage;
    public Text[] texts;
    bool goAway = false;

    // Use this for initialization
    void Start()
    {
        foreach (Text t in texts)
        {
            Color c = t.color;
            c.a = 0;
            t.color = c;
            t.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene(0);
            StartingText.textShowed = false;
        }
            

        if (goAway)
        {
            foreach (Text t in texts)
            {
                // Destroyed texts compare equal to null in Unity, so they are skipped.
                if (t == null)
                    continue;

                Color c = t.color;

                c.a -= Time.deltaTime * speed;
                t.color = c;

                // Only the frontmost remaining text fades each frame.
                if (c.a > 0)
                    return;

                Destroy(t.gameObject);

                // Destroy takes effect at the end of the frame, so the name can still be read
                // here.
                if (t.gameObject.name == "EP")
                    break;
            }
            goAway = false;
        }
        else
        {
            goAway = true;

            foreach (Text t in texts)
            {
                if (t == null)
                    continue;

                Color c = t.color;

                if (t.name == "TP")
                {
                    t.gameObject.SetActive(true); 
                    c.a += Time.deltaTime * speed;
                    t.color = c;
                    goAway = false;
                    return;
                }

                if (t.gameObject.name == "EP")
                {
                    goAway = true;
                    return;
                }

                if (c.a < 1)
                {
                    t.gameObject.SetActive(true); 
                    c.a += Time.deltaTime * speed;
                    t.color = c;
                    goAway = false;
                    break;
                }
            }
        }
    }
}

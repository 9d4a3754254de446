/*
 * Holds references to the start, end and game-over text objects, assigned in the Inspector.
 */
using UnityEngine;

public class TextsDisplayer : MonoBehaviour
{

    public GameObject startText;
    public GameObject endText;
    public GameObject gameOverText;


    void Start()
    {
        
    }
    
    void Update()
    {
    
    }
}

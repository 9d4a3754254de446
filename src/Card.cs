/*
 * A clickable card that forwards clicks to its CardPuzzle; homePos is where it returns when taken
 * out of a slot.
 */
using UnityEngine;

public class Card : MonoBehaviour
{

    public int cardID;
    public CardSlot curSlot;
    public Transform homePos;
    public CardPuzzle cardPuzzle;

    void OnMouseDown()
    {
        cardPuzzle.CardClicked(this);
    }
}

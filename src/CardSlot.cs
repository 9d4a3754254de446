using UnityEngine;

/// <summary>
/// A slot that forwards clicks to cardPuzzle; needsCard is the cardID it wants, and hasCard is the
/// placed one, with 0 for empty.
/// </summary>
public class CardSlot : MonoBehaviour
{
    public CardPuzzle cardPuzzle;
    public int needsCard;
    public int hasCard;

    void OnMouseDown()
    {
        cardPuzzle.CardSlotClicked(this);
    }
}

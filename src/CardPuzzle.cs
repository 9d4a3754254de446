/*
 * Runs the card-placing puzzle with a select-then-place flow. Clicking a loose card selects it and
 * lights its Halo. Clicking an empty slot moves the selected card onto it and records its cardID.
 * Clicking a placed card sends it home and empties its slot. Each physics step, the puzzle counts
 * as solved when every child CardSlot's hasCard equals its needsCard; solving plays doneSound and
 * raises onFinished once.
 */
using UnityEngine;
using System;

public class CardPuzzle : MonoBehaviour, IPuzzle
{
    public AudioClip cardSound;
    public AudioClip doneSound;

    Card selectedCard;
    bool finished;
    public event EventHandler onFinished;

    void FixedUpdate()
    {
        bool solved = true;
        foreach (CardSlot slot in GetComponentsInChildren<CardSlot>())
            if (slot.needsCard != slot.hasCard)
                solved = false;

        if (solved)
            FinishPuzzle();
    }

    void FinishPuzzle()
    {
        if (finished)
            return;

        AudioSource.PlayClipAtPoint(doneSound, transform.position);
        print("puvsle sfisnihe");
        if (onFinished != null) onFinished(this, null);
        finished = true;
    }

    public void CardSlotClicked(CardSlot slot)
    {
        if (finished)
            return;

        // no card and selected
        if (slot.hasCard != 0)
            return;

        // if card is selected
        if (selectedCard != null) {
            // The card rests 0.1 units above the slot.
            selectedCard.transform.position = slot.transform.position + Vector3.up * 0.1f;
            slot.hasCard = selectedCard.cardID;
            selectedCard.curSlot = slot;
            AudioSource.PlayClipAtPoint(cardSound, transform.position);
            ((Behaviour)selectedCard.gameObject.GetComponent("Halo")).enabled = false;
            selectedCard = null;
        }
    }

    public void CardClicked(Card card)
    {
        if (finished)
            return;

        // not in slot select
        if (card.curSlot == null) {
            // Clicking another loose card while one is selected does nothing; a selection only
            // ends by placing the card.
            if (selectedCard == null) {
                selectedCard = card;
               ((Behaviour)selectedCard.gameObject.GetComponent("Halo")).enabled = true;
            }
        } else {
            // The returned card is not reselected; its Halo was already turned off when it was
            // placed.
            card.transform.position = card.homePos.position;
            card.curSlot.hasCard = 0;
            card.curSlot = null;
        }
    }
}

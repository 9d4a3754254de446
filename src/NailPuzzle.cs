using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Runs the tag-hanging puzzle. AddTag collects lost tags into the next tagPos slot, which becomes
/// each tag's home. A collected tag is selected with a click, which lights its Halo. Clicking an
/// empty nail hangs the selected tag there and records its tagID, and clicking a hung tag sends it
/// home and frees its nail. Each physics step, the puzzle counts as solved when every child Nail's
/// hasTag equals its needsTag; solving plays doneSound and raises onFinished once.
/// </summary>
public class NailPuzzle : MonoBehaviour, IPuzzle {
	
	List<GameObject> tags = new List<GameObject>();
    public AudioClip doneSound;
    public AudioClip attachSound;
    public Transform[] tagPos;

    Tag selectedTag; 
    bool finished = false;
    public event EventHandler onFinished;

    void FixedUpdate()
    {
        bool solved = true;
        foreach (Nail nail in GetComponentsInChildren<Nail>())
            if (nail.needsTag != nail.hasTag)
                solved = false;

        if (solved)
            FinishPuzzle();
    }

    void FinishPuzzle()
    {
        if (finished)
            return;

        AudioSource.PlayClipAtPoint(doneSound, transform.position);
        print("piuzle finsihe");
        if (onFinished != null) onFinished(this, null);
        finished = true;
    }

	public void AddTag(GameObject tag)
	{
		// if puzzle is done skip
		if (finished)
			return;

		// tags.Count picks the slot: the first tag goes to tagPos[0] and the second to tagPos[1],
		// so tagPos needs at least as many entries as tags collected.
		tag.transform.position = tagPos[tags.Count].position;
        tag.GetComponent<Tag>().homePos = tagPos[tags.Count];
        tag.transform.rotation = tagPos[tags.Count].rotation;
		tags.Add(tag);
	}

    public void NailClicked(Nail nail)
    {
        if (finished)
            return;

        // no tag and selected
        if (nail.hasTag != 0)
            return;

        // if tag is selected
        if (selectedTag != null)
        {
            // The tag is placed 0.3 units out from the nail along the puzzle's negative forward
            // direction.
            selectedTag.transform.position = nail.transform.position - transform.forward * 0.3f;
            nail.hasTag = selectedTag.tagID;
            selectedTag.curNail = nail;
            AudioSource.PlayClipAtPoint(attachSound, transform.position);
            ((Behaviour)selectedTag.gameObject.GetComponent("Halo")).enabled = false;
            selectedTag = null;
        }
    }

    public void TagClicked(Tag tag)
    {
        if (finished)
            return;

        // not in nail select
        if (tag.curNail == null)
        {
            // A second unplaced tag clicked while one is selected is ignored.
            if (selectedTag == null)
            {
                selectedTag = tag;
                ((Behaviour)selectedTag.gameObject.GetComponent("Halo")).enabled = true;
            }
        } else
        {
            tag.transform.position = tag.homePos.position;
            tag.curNail.hasTag = 0;
            tag.curNail = null;
        }
    }
}

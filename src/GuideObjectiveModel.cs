/*
 * Holds the guide steps for one objective as a queue that callers drain through Next. Each read of
 * Next dequeues one step, and it returns null once the queue is empty.
 */
using DataModel;
using UnityEngine;
using System.Collections.Generic;

public class GuideObjectiveModel
{
    private Queue<IObjectiveGuideSequence> sequence;

    public bool IsRemainSequence
    {
        get { return sequence != null && sequence.Count > 0; }
    }

    public IObjectiveGuideSequence Next
    {
        get { return IsRemainSequence ? sequence.Dequeue() : null; }
    }

    public void StartSequence(int objectiveMId)
    {
        var sequenceList = Model.Instance.D.ObjectiveService.GetSequenceList(objectiveMId);

        // A missing or empty list ends any running sequence rather than leaving the old one in
        // place.
        if (sequenceList == null || sequenceList.Count == 0) {
            EndSequence();
            return;
        }

        sequence = new Queue<IObjectiveGuideSequence>(sequenceList);
    }

    public void EndSequence()
    {
        if (sequence == null) {
            return;
        }

        sequence.Clear();
        sequence = null;
    }
}

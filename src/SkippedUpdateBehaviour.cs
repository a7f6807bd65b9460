/*
 * Spreads a periodic SkippedUpdate across many components so that each one runs once every 10, 15
 * or 30 frames instead of every frame. Enabled instances register in one of three static lists
 * chosen by FrameSkips. A disabled instance leaves a null in its slot, so the other entries keep
 * their positions. MasterUpdate, called from elsewhere, does work at most once per frame. It
 * visits only the slots whose index matches the frame count modulo the period, so the load is
 * split across frames by slot.
 */
using UnityEngine;

public class SkippedUpdateBehaviour : MonoBehaviour {

    public enum Rate
    {
        Every10, Every15, Every30
    }

    static BetterList<SkippedUpdateBehaviour> Every10s = new BetterList<SkippedUpdateBehaviour>();
    static BetterList<SkippedUpdateBehaviour> Every15s = new BetterList<SkippedUpdateBehaviour>();
    static BetterList<SkippedUpdateBehaviour> Every30s = new BetterList<SkippedUpdateBehaviour>();

    protected virtual SkippedUpdateBehaviour.Rate FrameSkips()
    {
        return SkippedUpdateBehaviour.Rate.Every30;
    }

    protected virtual void SkippedUpdate()
    {
        // nop.
    }

    protected virtual void OnEnable()
    {
        Add(this);
    }
    protected virtual void OnDisable()
    {
        Remove(this);
    }

    static void Add(SkippedUpdateBehaviour behaviour)
    {
        switch (behaviour.FrameSkips())
        {
            case Rate.Every10: AddToFirstNullPlace(Every10s, behaviour); break;
            case Rate.Every15: AddToFirstNullPlace(Every15s, behaviour); break;
            case Rate.Every30: AddToFirstNullPlace(Every30s, behaviour); break;
            default: throw new UnityException("shouldnt happen");
        }
    }

    static void Remove(SkippedUpdateBehaviour behaviour)
    {
        // Removal finds the list by calling FrameSkips again, so an override has to return the
        // same rate on enable and on disable for the instance to be found.
        switch (behaviour.FrameSkips())
        {
            case Rate.Every10: ReplaceWithNull(Every10s, behaviour); break;
            case Rate.Every15: ReplaceWithNull(Every15s, behaviour); break;
            case Rate.Every30: ReplaceWithNull(Every30s, behaviour); break;
            default: throw new UnityException("shouldnt happen");
        }
    }
    static int lastFrame = -1;
    public static void MasterUpdate()
    {
        int currentFrame = Time.frameCount;
        // Repeated calls within one frame return here, so the scheduled updates run once per frame
        // however many callers invoke this. The initial -1 lets the first call through.
        if (lastFrame == currentFrame) { return; }
        lastFrame = currentFrame;

        // Example: on frame 23 the 10-frame list visits slots 3, 13, 23, and so on; the 15-frame
        // list visits slots 8, 23, 38, and so on; the 30-frame list visits slots 23, 53, and so
        // on. Each occupied slot therefore runs exactly once per period.
        int pos = (currentFrame % 10);
        for (int i = pos; i < Every10s.size; i += 10)
        {
            SkippedUpdateBehaviour mono = Every10s[i];
            if (mono != null) { mono.SkippedUpdate(); }
        }

        pos = (currentFrame % 15);
        for (int i = pos; i < Every15s.size; i += 15)
        {
            SkippedUpdateBehaviour mono = Every15s[i];
            if (mono != null) { mono.SkippedUpdate(); }
        }

        pos = (currentFrame % 30);
        for (int i = pos; i < Every30s.size; i += 30)
        {
            SkippedUpdateBehaviour mono = Every30s[i];
            if (mono != null) { mono.SkippedUpdate(); }
        }
    }



    /// <summary>
    /// Reusing the first null slot keeps the lists from growing as components are toggled. A newly
    /// enabled instance takes on the frame phase of whichever slot it fills.
    /// </summary>
    static void AddToFirstNullPlace(BetterList<SkippedUpdateBehaviour> lst, SkippedUpdateBehaviour item)
    {
        bool done = false;
        int i = 0;
        for (; i < lst.size; i++)
        {
            if (lst[i] == null)
            {
                done = true;
                break;
            }
        }
        if (done)
        {
            lst[i] = item;
        }
        else
        {
            lst.Add(item);
        }
    }

    /// <summary>
    /// Only the first matching slot is cleared. If none matches, a warning is logged and the list
    /// is left unchanged.
    /// </summary>
    static void ReplaceWithNull(BetterList<SkippedUpdateBehaviour> lst, SkippedUpdateBehaviour item)
    {
        for (int i = 0, imax = lst.size; i < imax; i++)
        {
            if (lst[i] == item)
            {
                lst[i] = null;
                return;
            }
        }
        Debug.LogWarning("could not find behaviour in the list. very strange.");
    }
}

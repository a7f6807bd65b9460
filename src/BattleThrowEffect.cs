/*
 * Not a MonoBehaviour, so its owner must call Update every frame, along with Pause, Resume and
 * Dispose. Emit spawns objects that Update moves by stepping position, then velocity, with gravity
 * of Gravity times 10. When a shot's flight time runs out, it is released and a hit effect spawns
 * at its given end point, not at the simulated position. Hit effects are driven from the same
 * Update and dropped once they report disposed. After Dispose, Emit and Update do nothing.
 */
using System.Collections.Generic;
using Daughters;
using UnityEngine;

/// <summary>
/// An emitter of thrown things (arrows, axes, shells, stones): each emitted one flies from the
/// shooter with the given velocity under the emitter's gravity (scaled by 10, as the arcs are
/// computed) and, when its flight time is up, leaves the hit effect where it lands.
/// </summary>
public class BattleThrowEffect
{
    /// <summary>
    /// One thrown object in flight: its spawned GameObject, simulated position and velocity,
    /// landing point, and remaining flight time in seconds.
    /// </summary>
    private class Shot
    {
        public GameObject Target;
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 End;
        public float TimeLeft;
    }

    private readonly string emitterPath;
    private readonly string hitEmitterPath;
    private readonly CategoryEnum category;
    private readonly List<Shot> shots = new List<Shot>();
    private readonly List<BattleEffect> hits = new List<BattleEffect>();
    private bool paused;

    public BattleThrowEffect(string emitterPath, string hitEmitterPath, CategoryEnum category)
    {
        this.emitterPath = emitterPath;
        this.hitEmitterPath = hitEmitterPath;
        this.category = category;
        // With the default Gravity of 1, the downward pull is 10 units per second squared.
        Gravity = 1f;
    }

    /// <summary>The pull on what is thrown, before the scaling by 10.</summary>
    public float Gravity { get; private set; }

    /// <summary>The flight speed of what flies straight; placeholder art gives none.</summary>
    public float Speed { get; private set; }

    public bool IsAlreadyDispose { get; private set; }

    public void Emit(int count, Vector3 start, Vector3 end, Vector3 velocity, float flightTime)
    {
        if (IsAlreadyDispose)
        {
            return;
        }
        // All count objects share the same start, velocity and flight time, so they travel
        // together; a count of zero or less emits nothing.
        for (int i = 0; i < count; i++)
        {
            var target = ResourceManager.Spawn(emitterPath, null, category, true);
            target.transform.position = start;
            shots.Add(new Shot { Target = target, Position = start, Velocity = velocity, End = end, TimeLeft = flightTime });
        }
    }

    public void Update()
    {
        if (paused || IsAlreadyDispose)
        {
            return;
        }
        float dt = Time.deltaTime;
        // Iterating backwards lets finished shots be removed without skipping the next entry.
        for (int i = shots.Count - 1; i >= 0; i--)
        {
            var shot = shots[i];
            shot.TimeLeft -= dt;
            // The hit appears at End, whatever the arc actually reached, so the landing point is
            // fixed by the caller.
            if (shot.TimeLeft <= 0f)
            {
                shots.RemoveAt(i);
                Release(shot.Target);
                Hit(shot.End);
                continue;
            }
            // Position moves before velocity is reduced. Example: with dt 0.1 and velocity y 5, y
            // rises by 0.5, then velocity y becomes 5 - 1*10*0.1 = 4.
            shot.Position += shot.Velocity * dt;
            shot.Velocity -= new Vector3(0f, Gravity * 10f * dt, 0f);
            if (shot.Target != null)
            {
                shot.Target.transform.position = shot.Position;
            }
        }
        // Hit effects are updated here rather than by Unity, so the paused flag stops them too;
        // each is dropped once IsAlreadyDispose turns true.
        for (int i = hits.Count - 1; i >= 0; i--)
        {
            hits[i].Update();
            hits[i].LateUpdate();
            if (hits[i].IsAlreadyDispose)
            {
                hits.RemoveAt(i);
            }
        }
    }

    public void Pause()
    {
        paused = true;
        // While paused, shots keep their remaining time, and the hits already spawned are paused
        // as well.
        for (int i = 0; i < hits.Count; i++)
        {
            hits[i].Pause();
        }
    }

    public void Resume()
    {
        paused = false;
        for (int i = 0; i < hits.Count; i++)
        {
            hits[i].Resume();
        }
    }

    public void Dispose()
    {
        if (IsAlreadyDispose)
        {
            return;
        }
        // The flag is set first, so any Emit or Update after this returns at once.
        IsAlreadyDispose = true;
        for (int i = 0; i < shots.Count; i++)
        {
            Release(shots[i].Target);
        }
        shots.Clear();
        for (int i = 0; i < hits.Count; i++)
        {
            hits[i].Dispose();
        }
        hits.Clear();
    }

    private void Hit(Vector3 position)
    {
        // With no hit path, shots land without any effect.
        if (hitEmitterPath == null)
        {
            return;
        }
        var hit = new BattleEffect(hitEmitterPath, category);
        // IsAutoDispose is set so the effect can mark itself disposed, which is what removes it
        // from hits.
        hit.IsAutoDispose = true;
        hit.Spawn(null, position);
        hit.Play();
        hits.Add(hit);
    }

    private static void Release(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        // Pooled objects go back to the pool, and any other object is destroyed.
        if (ResourceManager.IsPoolManaged(target))
        {
            ResourceManager.Unspawn(target);
        }
        else
        {
            Object.Destroy(target);
        }
    }
}

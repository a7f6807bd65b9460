using Daughters;
using DataModel;
using UnityEngine;

/// <summary>
/// The motion of a unit's model: its animators play the state the unit is in (idle, walk, run,
/// attack, ...), at a speed that Pause stops and Resume restores.
/// </summary>
public class UnitMotion
{
    private const float NormalSpeed = 1f;

    private string currentState;

    /// <summary>The animators take the controller at the resource path, when one is given; the motion's events reach the target through its animation events.</summary>
    public UnitMotion(Animator[] animators, string controllerPath, GameObject motionEventTarget, IMotionData motionData)
    {
        Animators = animators;
        if (string.IsNullOrEmpty(controllerPath))
        {
            return;
        }
        if (!ResourceManager.ReserveIfContains(controllerPath))
        {
            ResourceManager.AddLoadRequest(controllerPath, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }
        var controller = ResourceManager.Get<RuntimeAnimatorController>(controllerPath);
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].runtimeAnimatorController = controller;
        }
    }

    public Animator[] Animators { get; private set; }

    public void PlayIdle()
    {
        Play("Idle");
    }

    public void PlayWalk()
    {
        Play("Walk");
    }

    public void PlayRun()
    {
        Play("Run");
    }

    public void PlayMove()
    {
        Play("Move");
    }

    public void PlayAttack()
    {
        Play("Attack");
    }

    public void PlayPain()
    {
        Play("Pain");
    }

    public void PlayDamage()
    {
        Play("Damage");
    }

    public void PlayDead()
    {
        Play("Dead");
    }

    public void PlayBuilding()
    {
        Play("Building");
    }

    public void Pause()
    {
        SetSpeed(0f);
    }

    /// <summary>Plays on at the given speed; a negative speed is the normal one.</summary>
    public void Resume(float speed)
    {
        SetSpeed(speed < 0f ? NormalSpeed : speed);
    }

    /// <summary>Back to the start of the idle state at normal speed, for a pooled model taken again.</summary>
    public void Reset()
    {
        currentState = null;
        SetSpeed(NormalSpeed);
        PlayIdle();
    }

    public void Destroy()
    {
        for (int i = 0; i < Animators.Length; i++)
        {
            if (Animators[i] != null)
            {
                Animators[i].runtimeAnimatorController = null;
            }
        }
        Animators = new Animator[0];
        currentState = null;
    }

    private void Play(string state)
    {
        if (state == currentState)
        {
            return;
        }
        currentState = state;
        for (int i = 0; i < Animators.Length; i++)
        {
            if (Animators[i] != null)
            {
                Animators[i].Play(state, 0, 0f);
            }
        }
    }

    private void SetSpeed(float speed)
    {
        for (int i = 0; i < Animators.Length; i++)
        {
            if (Animators[i] != null)
            {
                Animators[i].speed = speed;
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace PridaDor.MotionEvent
{
    /// <summary>
    /// Holds the effects that the units' motion events spawn, so that they can be paused with the battle and
    /// cleared with the scene.
    /// </summary>
    public class MotionEventEffectContainer
    {
        private readonly List<GameObject> effects = new List<GameObject>();

        public bool IsPaused { get; private set; }

        public void Add(GameObject effect)
        {
            effects.RemoveAll(e => e == null);
            effects.Add(effect);
            if (IsPaused)
            {
                effect.SetActive(false);
            }
        }

        /// <summary>Gives every effect back to the resource manager.</summary>
        public void Clear()
        {
            foreach (GameObject effect in effects)
            {
                if (effect != null)
                {
                    ResourceManager.Unspawn(effect);
                }
            }
            effects.Clear();
            IsPaused = false;
        }

        public void Pause()
        {
            IsPaused = true;
            SetActive(false);
        }

        public void Resume()
        {
            IsPaused = false;
            SetActive(true);
        }

        private void SetActive(bool active)
        {
            effects.RemoveAll(e => e == null);
            foreach (GameObject effect in effects)
            {
                effect.SetActive(active);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// A mode machine for the objects of the home scene. Each mode has an init action run when it
    /// is entered, an exec action run every frame while it lasts, and an exit action run when it is
    /// left. Change takes effect at once.
    /// </summary>
    public class ObjectCtrl : MonoBehaviour
    {
        private class ModeHandlers
        {
            public Action Init;
            public Action Exec;
            public Action Exit;
        }

        private readonly Dictionary<int, ModeHandlers> modes = new Dictionary<int, ModeHandlers>();
        private int currentMode = -1;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            ModeHandlers handlers;
            if (modes.TryGetValue(currentMode, out handlers) && handlers.Exec != null)
            {
                handlers.Exec();
            }
        }

        /// <summary>Stops the machine and removes the object.</summary>
        protected virtual void ShutDown()
        {
            currentMode = -1;
            Destroy(gameObject);
        }

        protected void SetMode(int mode, Action init, Action exec, Action exit)
        {
            modes[mode] = new ModeHandlers { Init = init, Exec = exec, Exit = exit };
        }

        public bool IsMode(int mode)
        {
            return currentMode == mode;
        }

        /// <summary>
        /// Enters the mode. Entering the current mode again does nothing unless forced.
        /// </summary>
        public void Change(int mode, bool force = false)
        {
            if (mode == currentMode && !force)
            {
                return;
            }
            ModeHandlers handlers;
            if (modes.TryGetValue(currentMode, out handlers) && handlers.Exit != null)
            {
                handlers.Exit();
            }
            currentMode = mode;
            if (modes.TryGetValue(currentMode, out handlers) && handlers.Init != null)
            {
                handlers.Init();
            }
        }
    }
}

// Stand-in for the Unity engine: the host interface, what the engine's player does around the game's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host interface of the engine stand-in. A host registers the scene table (each scene: its root objects and
    /// the component classes each carries), loads the first scene, then calls <see cref="Frame"/> in a loop, feeding
    /// key presses with <see cref="PressKey"/>; <see cref="RootObjects"/> lists what the scene holds.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Adds a scene to the table: its build index, its name and its root objects (name, component classes), and
        /// where given the local rotations (Euler angles) of objects by name. The objects are placeholders; one named
        /// "Main Camera" is tagged MainCamera, as in a new scene of the engine.
        /// </summary>
        public static void RegisterScene(int index, string name, IEnumerable<KeyValuePair<string, Type[]>> roots, IDictionary<string, Vector3> rotations = null)
        {
            Runtime.Scenes.RemoveAll(s => s.Name == name);
            Runtime.Scenes.Add(new Runtime.Scene { Index = index, Name = name, Roots = new List<KeyValuePair<string, Type[]>>(roots), Rotations = rotations });
        }

        /// <summary>Sets on a loaded scene's objects, once they are built and before they start, what else the scene holds (the host hands this in).</summary>
        public static Action<string> SceneContent;

        /// <summary>Loads a scene now (outside the frame loop), as the player does with the first scene.</summary>
        public static bool LoadScene(string name)
        {
            var scene = Runtime.Scenes.Find(s => s.Name == name);
            if (scene == null)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            Runtime.SchedulePending(scene);
            Runtime.LoadNow();
            return true;
        }

        /// <summary>Runs one frame: Start, Update, coroutines, Invoke, LateUpdate, end of frame, destroys, scene loads.</summary>
        public static void Frame()
        {
            Runtime.Frame();
        }

        /// <summary>A key press for the next frame (Escape is the back key).</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>A press and release of the mouse button over the next two frames, as a tap or click gives.</summary>
        public static void PressMouseButton()
        {
            Input.PressMouseButton();
        }

        /// <summary>The finger on the screen from the next frame on: down (Began), moved, lifted (Ended); null for none.</summary>
        public static void Touch(Vector2? position, TouchPhase phase)
        {
            Input.SetTouch(position.HasValue ? new Touch { position = position.Value, phase = phase } : (Touch?)null);
        }

        /// <summary>A new root object of the scene with the components, as one placed in the editor (a placeholder).</summary>
        public static GameObject AddObject(string name, params Type[] components)
        {
            return Runtime.BuildObjects(new[] { new KeyValuePair<string, Type[]>(name, components) })[0];
        }

        /// <summary>The texts of the debug GUI controls that the object drew in the last frame's OnGUI.</summary>
        public static string[] GuiTexts(GameObject go)
        {
            List<string> texts;
            return GUI.Drawn.TryGetValue(go, out texts) ? texts.ToArray() : new string[0];
        }

        /// <summary>Presses the debug GUI control of that text, drawn in the last frame, on the next frame's pass.</summary>
        public static bool PressGui(string text)
        {
            foreach (var texts in GUI.Drawn.Values)
            {
                if (texts.Contains(text))
                {
                    GUI.Pressed = text;
                    return true;
                }
            }
            return false;
        }

        public static GameObject[] RootObjects()
        {
            return Runtime.SceneRoots().ToArray();
        }

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested
        {
            get { return Runtime.QuitRequested; }
        }

        /// <summary>Where Application.persistentDataPath (and so PlayerPrefs) points; set before the first scene.</summary>
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        /// <summary>The player Application.platform reports; set before the first scene.</summary>
        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        /// <summary>Ends the run: the scripts get OnApplicationQuit.</summary>
        public static void Shutdown()
        {
            Runtime.Quit();
        }
    }
}

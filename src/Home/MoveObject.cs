/*
 * Holds a walking figure's model root, body and animation, and plays the motions its controller
 * asks for. Motions go through a UnitMotion built by InitAnimation; until then the idle, walk and
 * building calls, and PlayState, do nothing. When a figure leaves, MoveCtrl calls
 * ChangeAlphaDiffuseShader once and then SetAlpha every frame with the fade time left.
 */
using System.Collections.Generic;
using DataModel;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// A walking figure of the home scene: the model root, its body and animation, and the
    /// motions its controller asks for.
    /// </summary>
    public class MoveObject : MonoBehaviour
    {
        private static UnitMaterialManager materialManager;
        private Transform cachedTransform;
        private UnitMotion motion;

        /// <summary>
        /// All figures share one material manager, taken from UnitMaterialManager.Instance on first
        /// use and kept after that.
        /// </summary>
        public static UnitMaterialManager MaterialManager
        {
            get
            {
                if (materialManager == null)
                {
                    materialManager = UnitMaterialManager.Instance;
                }
                return materialManager;
            }
        }

        public GameObject ModelObject { get; set; }

        public GameObject BodyObject { get; set; }

        public Transform CachedTransform
        {
            get
            {
                if (cachedTransform == null)
                {
                    cachedTransform = transform;
                }
                return cachedTransform;
            }
        }

        /// <summary>Hangs the model root under the given parent (none for the scene root).</summary>
        public void SetParent(GameObject model, Transform parent)
        {
            model.transform.parent = parent;
        }

        public void InitAnimation(string controllerPath, GameObject body, IMotionData motionData)
        {
            // The motion drives every Animator under the body at once, and the figure starts in
            // idle.
            motion = new UnitMotion(body.GetComponentsInChildren<Animator>(), controllerPath, body, motionData);
            motion.PlayIdle();
        }

        public void SetMotionIdle()
        {
            if (motion != null) motion.PlayIdle();
        }

        public void SetMotionWalk()
        {
            if (motion != null) motion.PlayWalk();
        }

        public void SetMotionBuilding()
        {
            if (motion != null) motion.PlayBuilding();
        }

        public void SetMotionHarvest()
        {
            PlayState("Harvest");
        }

        public void SetMotionGreeting()
        {
            PlayState("Greeting");
        }

        public void SetMotionCarring()
        {
            PlayState("Carry");
        }

        /// <summary>
        /// Harvest, greeting and carry go by state name on layer 0, restarting from the state's
        /// beginning on each animator of the motion.
        /// </summary>
        private void PlayState(string stateName)
        {
            if (motion == null) return;
            foreach (var animator in motion.Animators)
            {
                animator.Play(stateName, 0, 0f);
            }
        }

        /// <summary>Switches every material of the body to the alpha shader, so it can fade.</summary>
        public void ChangeAlphaDiffuseShader()
        {
            foreach (var material in BodyMaterials())
            {
                UnitMaterialManager.ChangeAlphaDiffuseShader(material);
            }
        }

        public void SetAlpha(float alpha)
        {
            foreach (var material in BodyMaterials())
            {
                var color = material.color;
                // MoveCtrl passes the seconds left in the fade, so 0.4 seconds left gives alpha
                // 0.4, and anything above 1 stays fully opaque.
                color.a = Mathf.Clamp01(alpha);
                material.color = color;
            }
        }

        private IEnumerable<Material> BodyMaterials()
        {
            // Without a body, the renderers of the whole object are used. They are collected again
            // on each call, and renderer.materials yields each renderer's own material instances.
            var root = BodyObject != null ? BodyObject : gameObject;
            foreach (var renderer in root.GetComponentsInChildren<Renderer>())
            {
                foreach (var material in renderer.materials)
                {
                    yield return material;
                }
            }
        }

        public virtual void Update()
        {
        }

        public virtual void OnSimpleTap()
        {
        }
    }
}

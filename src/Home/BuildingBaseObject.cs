using System.Collections.Generic;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// A building of the home scene: its model root and body, the renderers and shaders of its
    /// models, and the tap and swipe handlers the touch input calls.
    /// </summary>
    public class BuildingBaseObject : MonoBehaviour
    {
        private Transform cachedTransform;
        private readonly List<Renderer> renderers = new List<Renderer>();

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

        protected virtual void OnFinishDownload(System.Type type, string path)
        {
        }

        public virtual void ChangeModel(string assetBundleName, string textureBundleName, string keyName, int layer)
        {
        }

        protected virtual void ChangeDefaultShader(Renderer[] renderers, List<Shader> shaders)
        {
        }

        public virtual void SetEnableRenderer(bool isShow, bool isConstruction = true)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Sleep()
        {
        }

        public virtual void WakeUp()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnSimpleTap()
        {
        }

        public virtual void OnLongTapStart()
        {
        }

        public virtual void OnLongTap()
        {
        }

        public virtual void OnSwipeStart()
        {
        }

        public virtual void OnSwipe()
        {
        }
    }
}

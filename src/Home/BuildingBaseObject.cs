using System.Collections.Generic;
using Daughters;
using DataModel;
using Sisters;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// A building of the home scene: its model root and body, its place on the tile grid, the
    /// renderers and shaders of its models, and the tap and swipe handlers the touch input calls.
    /// </summary>
    public class BuildingBaseObject : MonoBehaviour
    {
        private Transform cachedTransform;
        private readonly List<Renderer> renderers = new List<Renderer>();
        private Renderer[] bodyRenderers = new Renderer[0];
        private List<Shader> bodyShaders = new List<Shader>();

        protected IBuilding buildData;
        protected BuildingStatus oldBuildDataStatus;
        protected int buildingSize;
        protected GameObject floorModel;

        public GameObject ModelObject { get; set; }

        public GameObject BodyObject { get; set; }

        public IBuilding BuildData
        {
            get { return buildData; }
            set
            {
                buildData = value;
                if (value != null)
                {
                    oldBuildDataStatus = value.Status;
                }
            }
        }

        public int TileX { get; set; }

        public int TileY { get; set; }

        /// <summary>The bundle path of the model last requested; only its download may swap the model.</summary>
        public string BuildAssetBundleName { get; set; }

        /// <summary>Name given to the construction model and its renderers.</summary>
        protected const string ConstructionName = "Construction";

        /// <summary>Name given to the floor model and its renderers.</summary>
        protected const string FloorName = "Floor";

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

        /// <summary>Replaces the body by the model of the bundle, on the given layer.</summary>
        public virtual void ChangeModel(string assetBundleName, string textureBundleName, string keyName, int layer)
        {
            var model = ResourceManager.Spawn(Utility.ConvAssetBundleName(assetBundleName, keyName), CachedTransform);
            if (model == null)
            {
                return;
            }
            model.transform.localPosition = Vector3.zero;
            if (BodyObject != null && BodyObject != model)
            {
                foreach (var rend in bodyRenderers)
                {
                    renderers.Remove(rend);
                }
                ResourceManager.Unspawn(BodyObject);
            }
            BodyObject = model;
            bodyRenderers = model.GetComponentsInChildren<Renderer>();
            AddRenderer(bodyRenderers);
            bodyShaders = GetShader(bodyRenderers);
            Utility.SetLayerRecursively(model, layer);
            SetEnableRenderer(true);
        }

        protected void AddRenderer(Renderer[] added)
        {
            renderers.AddRange(added);
        }

        protected List<Shader> GetShader(Renderer[] source)
        {
            var shaders = new List<Shader>();
            foreach (var rend in source)
            {
                shaders.Add(rend.sharedMaterial != null ? rend.sharedMaterial.shader : null);
            }
            return shaders;
        }

        protected void ChangeDefaultShader()
        {
            ChangeDefaultShader(bodyRenderers, bodyShaders);
        }

        /// <summary>Puts back the shader each renderer had when its model was made.</summary>
        protected virtual void ChangeDefaultShader(Renderer[] targets, List<Shader> shaders)
        {
            if (targets == null || shaders == null)
            {
                return;
            }
            for (int i = 0; i < targets.Length && i < shaders.Count; i++)
            {
                if (targets[i] != null && shaders[i] != null)
                {
                    targets[i].material.shader = shaders[i];
                }
            }
        }

        /// <summary>Draws the renderers of the given name as a silhouette.</summary>
        protected void ChangeSilhouetteShader(string name)
        {
            foreach (var rend in renderers)
            {
                if (rend != null && rend.gameObject.name == name)
                {
                    UnitMaterialManager.ChangeSilhouetteShader(rend.material);
                }
            }
        }

        public virtual void SetEnableRenderer(bool isShow, bool isConstruction = true)
        {
            foreach (var rend in bodyRenderers)
            {
                if (rend != null)
                {
                    rend.enabled = isShow;
                }
            }
        }

        public void SetVisible(bool isVisible)
        {
            if (BodyObject != null)
            {
                BodyObject.SetActive(isVisible);
            }
        }

        /// <summary>The bounds of every renderer of the building.</summary>
        public Bounds GetBoundingBox()
        {
            var bounds = new Bounds(CachedTransform.position, Vector3.zero);
            foreach (var rend in renderers)
            {
                if (rend != null)
                {
                    bounds.Encapsulate(rend.bounds);
                }
            }
            return bounds;
        }

        public virtual void InitUnderFloorModel(int buildingClassId, int civilizationId, int age)
        {
        }

        public virtual void CheckEffectAddTarget(BuildingCategory category, int civilizationId = 0)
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

using System.Collections.Generic;
using BattleModel;
using BehaviorDesigner.Runtime;
using Daughters;
using Pathfinding;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The view of a battle model on the field: it follows its model, shows or hides itself with the
    /// player's eyesight, takes taps, carries the unit's AI trees and the target cursor, and keeps the
    /// registries the battle looks display objects up in.
    /// </summary>
    public class DisplayObject : MonoBehaviour
    {
        /// <summary>What a display object knows of its model.</summary>
        public class DataModelAdaptor
        {
            public DataModelAdaptor(BattleBasicModel model)
            {
                BattleDataModel = model;
            }

            public BattleBasicModel BattleDataModel { get; private set; }

            public int GroupId { get { return BattleDataModel.GroupId; } }

            public Vector3 Position { get { return BattleDataModel.Position; } }

            public Vector3 CenterPosition { get { return BattleDataModel.CenterPosition; } }

            public Vector3 TargetPosition
            {
                get { return BattleDataModel.TargetPosition; }
                set { BattleDataModel.TargetPosition = value; }
            }

            public bool IsPlayerGroup()
            {
                return BattleDataModel.IsPlayerGroup();
            }

            public bool IsEnemyGroup()
            {
                return BattleDataModel.IsEnemyGroup();
            }
        }

        private static readonly List<DisplayObject> displayObjects = new List<DisplayObject>();
        private static readonly Dictionary<BattleBasicModel, DisplayObject> modelToObject = new Dictionary<BattleBasicModel, DisplayObject>();
        private static readonly List<DisplayObject> targetableObjects = new List<DisplayObject>();
        private static GameObject unitsRoot;

        private Transform cachedTransform;
        private GameObject cachedGameObject;
        private AOEPath path;
        private BattleUITargetCursor targetCursor;
        private readonly List<Renderer> addedRenderers = new List<Renderer>();
        private BehaviorTree[] aiTrees;
        private bool paused;

        /// <summary>Root of everything the battle puts on the field.</summary>
        public static GameObject WorldRoot { get; private set; }

        public static GameObject BuildingsRoot { get; private set; }

        /// <summary>True while the player steers a unit by hand.</summary>
        public static bool IsUnitControl { get; set; }

        public GameObject UnitsRoot
        {
            get { return unitsRoot; }
        }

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

        public GameObject CachedGameObject
        {
            get
            {
                if (cachedGameObject == null)
                {
                    cachedGameObject = gameObject;
                }
                return cachedGameObject;
            }
        }

        public DataModelAdaptor ModelAdaptor { get; private set; }

        public Vector3 ModelPosition
        {
            get { return ModelAdaptor.Position; }
        }

        public AOEPath Path
        {
            get
            {
                if (path == null)
                {
                    // The path searches with the seeker beside it, one that keeps to the enabled area; a
                    // hero's path is straightened, so on open ground it runs from start to end in one
                    // segment, as the scouting task's check of the path's next point expects.
                    path = GetSpecifiedComponent<AOEPath>(CachedGameObject);
                    if (path.Seeker == null)
                    {
                        path.Seeker = CachedGameObject.AddComponent<AOESeeker>();
                        if (this is Hero)
                        {
                            CachedGameObject.AddComponent<FunnelModifier>();
                        }
                    }
                }
                return path;
            }
        }

        /// <summary>Length of the path segments; a path that ends farther than this from where it was asked to is not taken.</summary>
        public float CompletionSegment
        {
            get { return PathModifier.maxSegmentLength; }
        }

        /// <summary>The AI object spawned under this one; it starts inactive.</summary>
        public GameObject aiPrefab { get; private set; }

        /// <summary>The behaviour trees of the AI, one per AI group.</summary>
        public BehaviorTree[] AITrees
        {
            set { aiTrees = value; }
        }

        public TargetEffect CampaignTargetEffect { get; set; }

        public bool inEyesight { get; set; }

        public bool IsPickupAttackTarget { get; set; }

        public bool isTapped { get; private set; }

        public bool IsInViewport
        {
            get
            {
                var camera = Camera.main;
                if (camera == null)
                {
                    return false;
                }
                Vector3 v = camera.WorldToViewportPoint(CachedTransform.position);
                return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }

        public Vector3 TargetCursorPosition
        {
            get { return targetCursor != null ? targetCursor.Position : CachedTransform.position; }
        }

        public virtual Battle.UI.BattleUIThumbBase Thumb
        {
            get { return null; }
        }

        /// <summary>Makes the roots of the field and forgets the display objects of an earlier battle.</summary>
        public static void Initialize()
        {
            displayObjects.Clear();
            modelToObject.Clear();
            targetableObjects.Clear();
            IsUnitControl = false;
            WorldRoot = new GameObject("World");
            BuildingsRoot = new GameObject("Buildings");
            BuildingsRoot.transform.parent = WorldRoot.transform;
            unitsRoot = new GameObject("Units");
            unitsRoot.transform.parent = WorldRoot.transform;
        }

        /// <summary>Takes the field of the battle down, before it is set up again.</summary>
        public static void Restart()
        {
            var objects = displayObjects.ToArray();
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] != null)
                {
                    objects[i].DestroyAiTree();
                }
            }
            if (WorldRoot != null)
            {
                Object.Destroy(WorldRoot);
            }
            WorldRoot = null;
            BuildingsRoot = null;
            unitsRoot = null;
            displayObjects.Clear();
            modelToObject.Clear();
            targetableObjects.Clear();
        }

        /// <summary>The component of the given type on the object, added when it has none.</summary>
        public static T GetSpecifiedComponent<T>(GameObject obj) where T : Component
        {
            var component = obj.GetComponent<T>();
            return component != null ? component : obj.AddComponent<T>();
        }

        public static DisplayObject GetDisplayObject(BattleBasicModel model)
        {
            DisplayObject value = null;
            if (model != null)
            {
                modelToObject.TryGetValue(model, out value);
            }
            return value;
        }

        /// <summary>An object the player can aim at by swiping near it.</summary>
        public static void RegisterTargetableObject(DisplayObject obj)
        {
            if (!targetableObjects.Contains(obj))
            {
                targetableObjects.Add(obj);
            }
        }

        /// <summary>The living targetable object nearest to the position within range; the player's own only when asked for.</summary>
        public static DisplayObject FindNearestTargetableObject(Vector3 position, int range, bool includePlayerGroup)
        {
            DisplayObject nearest = null;
            float min = range * range;
            for (int i = 0; i < targetableObjects.Count; i++)
            {
                var obj = targetableObjects[i];
                if (obj == null || obj.ModelAdaptor == null || obj.ModelAdaptor.BattleDataModel.ParameterModel.IsDead)
                {
                    continue;
                }
                if (!includePlayerGroup && obj.ModelAdaptor.IsPlayerGroup())
                {
                    continue;
                }
                Vector3 diff = obj.ModelAdaptor.CenterPosition - position;
                diff.y = 0;
                if (diff.sqrMagnitude <= min)
                {
                    min = diff.sqrMagnitude;
                    nearest = obj;
                }
            }
            return nearest;
        }

        public static void CloseAllUnitThumb()
        {
            for (int i = 0; i < displayObjects.Count; i++)
            {
                displayObjects[i].CloseUnitThumb();
            }
        }

        public static void PauseAll()
        {
            for (int i = 0; i < displayObjects.Count; i++)
            {
                displayObjects[i].Pause();
            }
        }

        public static void ResumeAll()
        {
            for (int i = 0; i < displayObjects.Count; i++)
            {
                displayObjects[i].Resume();
            }
        }

        private void Awake()
        {
            displayObjects.Add(this);
        }

        protected virtual void Start()
        {
        }

        private void Update()
        {
            if (!paused && ModelAdaptor != null)
            {
                OnUpdate();
            }
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnDestroy()
        {
            displayObjects.Remove(this);
            targetableObjects.Remove(this);
            if (ModelAdaptor != null)
            {
                DisplayObject registered;
                if (modelToObject.TryGetValue(ModelAdaptor.BattleDataModel, out registered) && registered == this)
                {
                    modelToObject.Remove(ModelAdaptor.BattleDataModel);
                }
            }
            if (targetCursor != null)
            {
                targetCursor.Destroy();
                targetCursor = null;
            }
        }

        protected virtual void OnDestroyFromMotionEvent()
        {
            Object.Destroy(CachedGameObject);
        }

        /// <summary>Ties the view to its model, so that the model finds its view again.</summary>
        protected virtual void LinkDataModel(BattleBasicModel battleModel)
        {
            ModelAdaptor = new DataModelAdaptor(battleModel);
            modelToObject[battleModel] = this;
        }

        /// <summary>Puts the child under the given parent, or under the root of the field.</summary>
        protected virtual void SetParent(GameObject child, GameObject parent = null)
        {
            child.transform.parent = (parent ?? WorldRoot).transform;
        }

        /// <summary>Puts the view where its model is; a soldier has no model of its own, its caller places it.</summary>
        public void InitGameObject()
        {
            if (ModelAdaptor != null)
            {
                CachedTransform.localPosition = ModelAdaptor.Position;
            }
            inEyesight = true;
        }

        public void SetPosition(Vector3 position)
        {
            CachedTransform.localPosition = position;
        }

        public void SetRotation(Quaternion rotation)
        {
            CachedTransform.localRotation = rotation;
        }

        public virtual bool IsBuilding()
        {
            return false;
        }

        /// <summary>Only a living object can be picked up by a tap.</summary>
        public bool EnablePickup()
        {
            return ModelAdaptor != null && !ModelAdaptor.BattleDataModel.ParameterModel.IsDead;
        }

        public virtual void OnSimpleTap()
        {
            isTapped = true;
        }

        public virtual void OnDeviateOutOfSelect()
        {
            isTapped = false;
        }

        protected virtual void Pause()
        {
            paused = true;
        }

        protected virtual void Resume()
        {
            paused = false;
        }

        protected virtual void OpenUnitThumb()
        {
        }

        protected virtual void CloseUnitThumb()
        {
        }

        protected virtual void BrokenUnitThumb()
        {
        }

        public virtual void PickupAttackTarget()
        {
        }

        public virtual void CancelPickupAttackTarget()
        {
        }

        public virtual void DecideAttackedTarget()
        {
        }

        public virtual void CreateTargetEffect()
        {
        }

        /// <summary>The cursor shown on this object while the player aims at it.</summary>
        public void InitTargetCursor(BattleBasicModel model)
        {
            InitTargetCursor(model, IsBuilding());
        }

        public void InitTargetCursor(BattleBasicModel model, bool isBuilding)
        {
            if (targetCursor != null)
            {
                targetCursor.Destroy();
            }
            targetCursor = new BattleUITargetCursor(CachedTransform, Vector3.zero, isBuilding);
        }

        public void OpenTargetCursor()
        {
            if (targetCursor != null)
            {
                targetCursor.Open();
            }
        }

        public void CloseTargetCursor()
        {
            if (targetCursor != null)
            {
                targetCursor.Close();
            }
        }

        public void DecidedTarget()
        {
            if (targetCursor != null)
            {
                targetCursor.Decide();
            }
        }

        public void SetTargetCursorAlpha(float alpha)
        {
            if (targetCursor != null)
            {
                targetCursor.SetAlpha(alpha);
            }
        }

        /// <summary>Spawns the AI object under this one, inactive, and takes its behaviour trees.</summary>
        protected virtual void InitAiTree(string prefabName)
        {
            if (!ResourceManager.ReserveIfContains(prefabName))
            {
                ResourceManager.AddLoadRequest(prefabName, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            aiPrefab = ResourceManager.Spawn(prefabName, CachedTransform, CategoryEnum.Battle, false);
            aiTrees = aiPrefab.GetComponents<BehaviorTree>();
        }

        public void DestroyAiTree()
        {
            if (aiTrees != null && BehaviorManager.instance != null)
            {
                for (int i = 0; i < aiTrees.Length; i++)
                {
                    if (aiTrees[i] != null)
                    {
                        BehaviorManager.instance.DisableBehavior(aiTrees[i]);
                    }
                }
            }
            aiTrees = null;
            if (aiPrefab != null)
            {
                Object.Destroy(aiPrefab);
                aiPrefab = null;
            }
        }

        /// <summary>Runs the behaviour tree of the given AI group and stops the others.</summary>
        public void SwitchAI(int group)
        {
            if (aiTrees == null)
            {
                return;
            }
            for (int i = 0; i < aiTrees.Length; i++)
            {
                if (aiTrees[i].Group != group)
                {
                    BehaviorManager.instance.DisableBehavior(aiTrees[i]);
                }
            }
            for (int i = 0; i < aiTrees.Length; i++)
            {
                if (aiTrees[i].Group == group)
                {
                    BehaviorManager.instance.EnableBehavior(aiTrees[i]);
                }
            }
        }

        /// <summary>Hides the production gauge anchored to this object, if it has one.</summary>
        public void HideProductionGauge()
        {
            var gauge = GetComponentInChildren<BattleUIProductionGauge>();
            if (gauge != null)
            {
                gauge.CachedGameObject.SetActive(false);
            }
        }

        /// <summary>Shows the object or hides it from the player, with the renderers added to it.</summary>
        public void DisplayRenderer(bool visible)
        {
            var renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = visible;
            }
            for (int i = 0; i < addedRenderers.Count; i++)
            {
                if (addedRenderers[i] != null)
                {
                    addedRenderers[i].enabled = visible;
                }
            }
        }

        /// <summary>Renderers outside this object (effects) that are shown and hidden with it.</summary>
        public void SetupWithinEyesightDraw(Renderer[] renderers)
        {
            if (renderers == null)
            {
                return;
            }
            for (int i = 0; i < renderers.Length; i++)
            {
                if (!addedRenderers.Contains(renderers[i]))
                {
                    addedRenderers.Add(renderers[i]);
                }
                renderers[i].enabled = inEyesight;
            }
        }

        public void RemoveAddedRenderer(Renderer[] renderers)
        {
            if (renderers == null)
            {
                return;
            }
            for (int i = 0; i < renderers.Length; i++)
            {
                addedRenderers.Remove(renderers[i]);
            }
        }

        /// <summary>The player's own objects are always drawn; the others while the player's eyesight reaches them.</summary>
        protected virtual void UpdateWithinEyesightDraw()
        {
            bool visible = ModelAdaptor.IsPlayerGroup()
                || BattleEyeSightModel.GetIsVisible(DataModel.BattleCondition.MyArmy.GroupID, ModelAdaptor.Position);
            if (inEyesight != visible)
            {
                inEyesight = visible;
                DisplayRenderer(visible);
            }
        }

        public void ShowWithinEyesight()
        {
            inEyesight = true;
            DisplayRenderer(true);
        }
    }
}

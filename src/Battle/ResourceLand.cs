/*
 * Creates resource-land objects from a model by spawning a shared asset under a child scaled by 2,
 * and keeps each created instance in a static list. The asset's path-collision box is used to
 * refresh A* path data when the land is created and when it is destroyed. OnUpdate destroys the
 * land once the model's amount reaches zero; destruction also removes its building entry from the
 * map and returns the asset to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Daughters;
using BattleModel;

namespace Battle
{
    public class ResourceLand : DisplayObject
    {
        /// <summary>
        /// 資源地リスト
        /// </summary>
        private static List<ResourceLand> resourceLands = new List<ResourceLand>();
        public static List<ResourceLand> ResourceLands
        {
            get { return resourceLands; }
        }

        private GameObject assetBundleModel;
        private BoxCollider pathCollider;
        private Vector3 spawnPosition;

        public static GameObject Create(BattleResourceLandModel battleModel)
        {
            GameObject obj = new GameObject("Resource Land");

            // スケール設定用
            GameObject scaleObj = new GameObject("scale");
            Transform scaleTransform = scaleObj.transform;
            scaleTransform.parent = obj.transform;

            // The load request is made only when the asset is not already reserved.
            if (!ResourceManager.ReserveIfContains("building-resource.unity3d|model"))
            {
                ResourceManager.AddLoadRequest("building-resource.unity3d|model", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            GameObject resFactoryObj = ResourceManager.Spawn("building-resource.unity3d|model", scaleTransform);
            // Scaling the child rather than the root doubles the model while obj keeps unit scale.
            scaleTransform.localScale = Vector3.one * 2f;

            // 資源地
            ResourceLand resourceLand = GetSpecifiedComponent<ResourceLand>(obj);
            resourceLand.assetBundleModel = resFactoryObj;
            resourceLand.SetParent(obj);

            resourceLand.LinkDataModel(battleModel);
            BoxCollider[] colliders = resFactoryObj.GetComponentsInChildren<BoxCollider>();
            // The first BoxCollider on the PathCollision layer becomes pathCollider; any others
            // are ignored.
            for (int i = 0, l = colliders.Length; i < l; i++)
            {
                var collider = colliders[i];
                if (collider.gameObject.layer == LayerConst.PathCollision)
                {
                    resourceLand.pathCollider = collider;
                    break;
                }
            }
            // The asset root's own collider takes the path collider's center and size, so its hit
            // area matches the path footprint.
            var boxCollider = resFactoryObj.collider as BoxCollider;
            if(boxCollider != null)
            {
                boxCollider.center = resourceLand.pathCollider.center;
                boxCollider.size = resourceLand.pathCollider.size;
            }

            resourceLand.InitGameObject();

            // Stored so destruction removes the building entry at the position the land was
            // spawned at.
            resourceLand.spawnPosition = resourceLand.ModelAdaptor.Position;
            resourceLand.SetPosition(resourceLand.ModelAdaptor.Position);

            Utility.SetLayerRecursively(obj, LayerConst.Building);

            // 経路を再検索
            BattleCtrl.Instance.OnAStarPathUpdate(resourceLand.pathCollider.bounds);

            resourceLands.Add(resourceLand);
            RegisterTargetableObject(resourceLand);

            return obj;
        }

        /***
         * 空っぽか
         **/ 
        public bool IsEmpty()
        {
            BattleResourceLandModel model = this.ModelAdaptor.BattleDataModel as BattleResourceLandModel;
            // An amount of zero or below counts as empty.
            if (model.ResourceAmount <= 0)
            {
                return true;
            }

            return false;
        }

        public override bool IsBuilding()
        {
            return true;
        }

        public void DestroyDisplayObject()
        {
            // 経路を再検索
            BattleCtrl.Instance.OnAStarPathUpdate(pathCollider.bounds);

            // 地面上のビルリストから削除
            BattleObjectMapInfo.AllMapRemoveBuilding(spawnPosition, 8);

            // The Contains check keeps a second call from unspawning the asset again; the asset is
            // unspawned only when the pool manages it.
            if (resourceLands.Contains(this))
            {
                resourceLands.Remove(this);
                if (ResourceManager.IsPoolManaged(assetBundleModel))
                {
                    ResourceManager.Unspawn(assetBundleModel);
                    assetBundleModel = null;
                }
            }

            // ヒエラルキーから破棄
            UnityEngine.Object.Destroy(gameObject);
        }

        protected override void OnUpdate()
        {
            UpdateWithinEyesightDraw();

            // リソースがなくなったら削除
            if (IsEmpty()) DestroyDisplayObject();
        }
    }
}

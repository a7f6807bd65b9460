/*
 * Drives the ground marker that shows where a building would go. Init puts it on the ground under
 * the screen centre, sizes its collider, and caches its renderers and animator. Each frame, Update
 * asks CanBuild and swaps the marker texture when the answer changes. Init must run before the
 * other methods, because they use what it caches.
 */
using UnityEngine;
using Sisters;

namespace Battle.UI
{
    public class BuildAreaObject : MonoBehaviour
    {
        private Renderer[] renderers;
        private Animator anim;
        private Transform mTransform;
        /// <summary>
        /// Starts true, so the prefab's own look stands for the buildable state and the first swap
        /// happens only when CanBuild first returns false.
        /// </summary>
        private bool prevBuildStatus = true;

        /// <summary>
        /// 建築エリアのTransform.
        /// </summary>
        public Transform CachedTransform
        {
            get
            {
                return mTransform;
            }
        }

        public void Init()
        {
            mTransform = transform;

            GameObject obj = gameObject;
            BoxCollider bc = obj.GetComponent<BoxCollider>();
            if(bc == null)
            {
                bc = obj.AddComponent<BoxCollider>();
            }
            // A flat box of 80 by 80 centred at (40, 0, 40) spans local x and z from 0 to 80, so
            // the marker's origin is one corner of the area.
            Vector3 size = new Vector3(80.0f, 0.0f, 80.0f);
            bc.size = size;
            bc.center = size * 0.5f;

            //画面中央に映る地面の位置に配置する
            Plane plane = new Plane(Vector3.up, Vector3.zero);
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f));
            float distance;

            // Raycast fails when the view ray is parallel to the y = 0 plane or points away from
            // it, and the marker then keeps its spawn position.
            if (plane.Raycast(ray, out distance))
            {
                mTransform.localPosition = ray.GetPoint(distance);
            }

            mTransform.localScale = Vector3.one * 2.0f;

            renderers = GetComponentsInChildren<Renderer>();
            anim = GetComponent<Animator>();

            Utility.SetLayerRecursively(obj,LayerConst.BuildingArea);
        }

        public void UpdatePosition(Vector3 position)
        {
            mTransform.localPosition = position;
        }

        public bool CanBuild()
        {
            // If the spot is not visible to the player's group, nothing can be built there and the
            // map lookup below is skipped.
            if (!BattleEyeSightModel.GetIsVisible(DataModel.BattleCondition.MyArmy.GroupID, mTransform.position, 7, false, 1))
            {
                return false;
            }

            BattleObjectMapInfo info = BattleObjectMapInfo.Get(DataModel.BattleCondition.MyArmy.GroupID);

            bool checkBuilding      = info.CheckBuilding(mTransform.position, 8);
            bool checkInviolability = info.CheckInviolability(mTransform.position, 8);
            bool checkGraphNode     = info.CheckGraphNode(mTransform.position, 8);

            // Buildable only when all three map checks at this spot return false.
            return !checkBuilding && !checkInviolability && !checkGraphNode;
        }

        public void Pause()
        {
            anim.speed = 0;
        }

        public void Resume()
        {
            anim.speed = 1;
        }

        private void Update()
        {
            bool canBuild = CanBuild();
            if (canBuild != prevBuildStatus)
            {
                ChangeBuildAreaColor(canBuild);
            }
            // Recorded even when the texture could not be loaded, so a failed swap is not retried
            // until the status flips again.
            prevBuildStatus = canBuild;
        }

        private void ChangeBuildAreaColor(bool bBlue)
        {
            string texNameKey = (bBlue) ?
                "Effects.unity3d|Effects/Town/town041/town041_light_tex" : "Effects.unity3d|Effects/Town/town041/town041_light_red_tex";

            if (!ResourceManager.ReserveIfContains(texNameKey))
            {
                ResourceManager.AddLoadRequest<Texture>(texNameKey, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            Texture tex = ResourceManager.Get<Texture>(texNameKey);
            if (tex == null)
            {
                return;
            }

            for (int i=0; i<renderers.Length; ++i)
            {
                Renderer renderer = renderers[i];
                // Renderers whose name contains "arrow" keep their texture.
                if (renderer.name.IndexOf("arrow") >= 0)
                {
                    continue;
                }
                // Renderer.materials gives this renderer's own material instances, so the texture
                // change stays on this marker.
                Material[] materials = renderer.materials;
                for (int j=0; j<materials.Length; ++j)
                {
                    materials[j].SetTexture("_MainTex", tex);
                }
            }
        }
    }
}

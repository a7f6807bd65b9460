/*
 * Builds a worker character for a civilization as a coroutine. The worker's asset bundle is cached
 * first when it is absent. A root object then gets the unit model, this component, its animation
 * and a carpenter controller. The caller receives the component through the callback, not a return
 * value, so Create must be run as a coroutine for its yields to take effect.
 */
using System.Collections;
using DataModel;
using Daughters;
using Sisters;
using UnityEngine;

namespace Home
{
    /// <summary>A builder walking to and working at a building.</summary>
    public class WorkerObject : MoveObject
    {
        /// <summary>
        /// Assigned in Create after the animation is set up, so it is null until just before the
        /// callback fires.
        /// </summary>
        public CarpenterCtrl Ctrl { get; set; }

        /// <summary>
        /// Coroutine, as VisitorObject.Create: waits for the civilization's worker bundle when it is not cached, builds
        /// the model at scale 2.4 with its animation and controller, then passes the finished object to the callback.
        /// </summary>
        public static IEnumerator Create(int civilizationId, System.Action<WorkerObject> callback)
        {
            // One instance is reused for every frame wait in this coroutine.
            WaitForEndOfFrame weof = new WaitForEndOfFrame();

            string bundleName = DMUtility.CivilizationToWorkerBundleName(civilizationId);
            string abName = bundleName + ".unity3d";
            // A bundle already in the cache skips the load and its frame waits.
            if (!ResourceManager.Contains(abName))
            {
                // The cache callback clears this flag, and the loop below polls it once per frame
                // until that happens.
                var isLoading = true;
                ResourceManager.CacheAssetBundle(new string[] { abName }, CategoryEnum.Home, (System.Type t, string n) =>
                {
                    isLoading = false;
                });
                while (isLoading)
                {
                    yield return weof;
                }
            }

            GameObject rootModel = new GameObject("Worker");
            var createResult = MoveObject.MaterialManager.CreateUnitModel(
                bundleName,
                DMUtility.CivilizationToWorkerBundleName(civilizationId, true, false, true),
                HorseModelType.none, HorseTextureType.none, rootModel, UnitMaterialManager.ColorType.None, 2.4f);

            var selfComponent = rootModel.AddComponent<WorkerObject>();
            selfComponent.ModelObject = rootModel;
            selfComponent.BodyObject = createResult.Unit;
            selfComponent.SetParent(rootModel, null);
            // One frame passes between attaching the model and initialising its animation.
            yield return weof;

            selfComponent.InitAnimation(
                DMUtility.GetWorkerAnimationControllerResourcePath(civilizationId),
                createResult.Unit,
                Model.Instance.D.MotionEventService.GetWorkerMotionEventData(civilizationId));
            selfComponent.Ctrl = rootModel.AddComponent<CarpenterCtrl>();
            Utility.SetLayerRecursively(rootModel, LayerConst.Character);

            callback(selfComponent);
        }
    }
}

/*
 * Draws the player-side movement guide for one hero in battle: a flat marker at the destination
 * and a textured line running from the hero along its move path or toward its chosen target.
 * Initialize queues the assets, runs the base setup, then builds the marker, the line and two
 * private copies of an overlay material. For units outside the player group nothing is built, and
 * the show, hide and update methods return at their first null check. ShowDestinationPoint sets
 * the opacity and activates both objects, UpdateDestinationPoint repositions and redraws them from
 * the hero's manual target or move position, and HideDestinationPoint deactivates them.
 * ManualFinalize returns the pooled marker and destroys the material copies.
 */
#region

using System.Collections.Generic;
using Daughters;
using UnityEngine;
using static Utility;

#endregion

namespace Battle
{
    public class BattleUIHeroWidgets : BattleUIWidgets
    {
        public const string MovePointTexture = "ui-battle.unity3d|bg-move-point";

        public const string MoveLineTexture = "ui-battle.unity3d|img-trajectory-player";

        public const string TargetLineTexture = "ui-battle.unity3d|img-trajectory-enemy";

        /// <summary>
        /// Raises the marker 0.5 units on Y after each placement in UpdateDestinationPoint.
        /// </summary>
        private static readonly Vector3 destinationPointOffset = new Vector3(0.0f, 0.5f, 0.0f);

        /// <summary>
        /// Sentinel far outside the field; while prevTargetPosition holds it, the no-change test in
        /// the targeting branch cannot match, so the target line is redrawn.
        /// </summary>
        private static readonly Vector3 initPrevTargetPos = new Vector3(10000.0f, 10000.0f, 10000.0f);

        /// <summary>
        /// White at 40% alpha; ShowDestinationPoint applies it to the marker and both lines when
        /// asked not to show them fully.
        /// </summary>
        private readonly Color invisibleColor = new Color(1f, 1f, 1f, 0.4f);

        private GameObject destinationPoint;

        private Material destinationMat;

        private Transform destinationTrans;

        private LineRenderer line;

        private GameObject moveLine;

        private Material moveLineMaterial;

        private Material targetLineMaterial;

        private Hero hero;

        /// <summary>
        /// Scratch list for the move branch of UpdateDestinationPoint, filled and cleared within
        /// one call.
        /// </summary>
        private List<Vector3> pathList;

        /// <summary>
        /// Hero position and lifted target position from the last drawn target line; when both are
        /// unchanged the redraw is skipped.
        /// </summary>
        private Vector3 prevPosition;

        private Vector3 prevTargetPosition;

        private enum EffectReserveStatus
        {
            None,

            Open,

            Close,

            Selected,

            Decide
        }

        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="hero"></param>
        public override void Initialize(DisplayObject hero)
        {
            // Assets are reserved or loaded before anything spawns or fetches them, and
            // InitDestinationPoint runs after the base setup because it reads displayModel.
            LoadResource();
            base.Initialize(hero);

            // Null when the argument is not a Hero; UpdateDestinationPoint reads it without a
            // check.
            this.hero = hero as Hero;
            InitDestinationPoint();
        }

        /// <summary>
        /// remove from scene
        /// </summary>
        public void ManualFinalize()
        {
            // The marker is handed back only when the pool manages it; the line object is a child
            // of the model and is not touched here.
            if (destinationPoint != null && ResourceManager.IsPoolManaged(destinationPoint))
            {
                ResourceManager.Unspawn(destinationPoint);
                destinationPoint = null;
            }

            if (moveLineMaterial != null)
            {
                // Destroys the per-instance copies made in InitDestinationPoint; the shared
                // EyeSightOverlay material they were cloned from is left as it is.
                Object.Destroy(moveLineMaterial);
                moveLineMaterial = null;
            }

            if (targetLineMaterial != null)
            {
                Object.Destroy(targetLineMaterial);
                targetLineMaterial = null;
            }
        }

        /// <summary>
        /// Initializes the destination point.
        /// </summary>
        private void InitDestinationPoint()
        {
            // Only for the player's group
            if (!displayModel.ModelAdaptor.IsPlayerGroup())
            {
                // Leaves every widget field null, which the show, hide and update methods treat as
                // nothing to do.
                return;
            }

            // Parented to the world root rather than to the hero, so the marker does not follow
            // the hero's transform.
            destinationPoint = ResourceManager.Spawn(
                "Prefabs/SceneBattle/Object/MovePoint",
                DisplayObject.WorldRoot.transform,
                CategoryEnum.Battle);
            destinationTrans = destinationPoint.transform;
            Transform pointTrans = destinationTrans.GetChild(0);
            // Renderer.material gives this renderer its own instance, so colour changes in
            // ShowDestinationPoint affect only this marker.
            destinationMat = pointTrans.GetComponent<MeshRenderer>().material;
            Texture2D movePointTexture = ResourceManager.Get<Texture2D>(MovePointTexture, CategoryEnum.Default);
            destinationMat.mainTexture = movePointTexture;
            // Size is a tenth of the texture's pixel size and flat in Y; a 64x64 texture gives a
            // 6.4 by 6.4 plate.
            Vector3 scale =
                new Vector3(movePointTexture.width * 0.1f, 0.0f, movePointTexture.height * 0.1f);
            pointTrans.localScale = scale;
            Utility.SetLayerRecursively(destinationPoint, LayerConst.Character);

            pathList = new List<Vector3>();

            // The line sits at the model's origin and starts inactive; DisplayDestinationPoint
            // turns it on.
            moveLine = new GameObject("MoveLine");
            Transform moveLineTrans = moveLine.transform;
            moveLineTrans.parent = displayModel.CachedTransform;
            moveLineTrans.localPosition = Vector3.zero;
            moveLineTrans.localScale = Vector3.one;
            moveLine.layer = LayerConst.Character;
            line = moveLine.AddComponent<LineRenderer>();
            line.SetWidth(6f, 6f);
            line.castShadows = false;
            line.receiveShadows = false;
            moveLine.SetActive(false);

            // Both line materials are cloned from this shared material so each can carry its own
            // texture, tiling and colour.
            Material material = ResourceManager.Get<Material>("Materials/EyeSightOverlay", CategoryEnum.Default);


            // moving line material
            if (moveLineMaterial == null)
            {
                moveLineMaterial = Object.Instantiate(material) as Material;
            }

            Texture2D movementTexture = ResourceManager.Get<Texture2D>(MoveLineTexture, CategoryEnum.Default);
            // Repeat wrapping lets a mainTextureScale above 1 tile the texture along the line
            // instead of clamping it.
            movementTexture.wrapMode = TextureWrapMode.Repeat;
            moveLineMaterial.mainTexture = movementTexture;

            // target line material
            if (targetLineMaterial == null)
            {
                targetLineMaterial = Object.Instantiate(material) as Material;
            }

            Texture2D targetLineTexture = ResourceManager.Get<Texture2D>(TargetLineTexture, CategoryEnum.Default);
            targetLineTexture.wrapMode = TextureWrapMode.Repeat;
            targetLineMaterial.mainTexture = targetLineTexture;
        }

        /// <summary>
        /// Shows the destination point.
        /// </summary>
        /// <param name="isShow">if set to <c>true</c> [is show].</param>
        public void ShowDestinationPoint(bool isShow)
        {
            // 半透明/非表示なら半透明にする
            // マテリアルの設定変更を最低限まで抑える
            var baseColor = isShow ? Color.white : invisibleColor;
            // destinationMat exists whenever destinationPoint does, since InitDestinationPoint
            // sets both together.
            if (destinationPoint != null && destinationMat.color != baseColor)
            {
                destinationMat.color = baseColor;
            }

            if (moveLine != null)
            {
                // Both line materials get the same colour, so the line keeps its opacity when
                // UpdateDestinationPoint switches between them.
                moveLineMaterial.color = baseColor;
                targetLineMaterial.color = baseColor;
            }

            // The faded case also activates the objects; only the colour differs.
            DisplayDestinationPoint();
        }

        /// <summary>
        /// Hides the destination point.
        /// </summary>
        public void HideDestinationPoint()
        {
            if (destinationPoint == null && moveLine == null)
            {
                return;
            }

            if (!destinationPoint.activeSelf && !moveLine.activeSelf)
            {
                return;
            }

            if (destinationPoint != null)
            {
                destinationPoint.SetActive(false);
            }

            if (moveLine != null)
            {
                moveLine.SetActive(false);
            }
        }

        /// <summary>
        /// Updates the destination point.
        /// </summary>
        public void UpdateDestinationPoint()
        {
            // If the point is not displayed, the process ends
            if (destinationPoint == null && moveLine == null)
            {
                return;
            }

            if (!destinationPoint.activeSelf && !moveLine.activeSelf)
            {
                return;
            }

            // A decided manual target wins over a move position; with neither, the guide is hidden
            // and the method returns.
            bool isTargeting = hero.ManualTarget != null && hero.IsTargetDecide();
            if (isTargeting)
            {
                destinationTrans.localPosition = hero.ManualTarget.ModelAdaptor.CenterPosition;
            }
            else if (hero.ManualMovePosition != null)
            {
                destinationTrans.localPosition = hero.ManualMovePosition.Value;
                if (prevTargetPosition != initPrevTargetPos)
                {
                    // Clearing the cached target position makes a later return to targeting redraw
                    // the line even if the target has not moved.
                    prevTargetPosition = initPrevTargetPos;
                }
            }
            else
            {
                // Both outcomes of the distance test hide the guide, so this branch ends hidden
                // either way.
                const float invalidateRadius = 3.0f;
                var isFar = Vector3.SqrMagnitude(displayModel.CachedTransform.position - destinationTrans.position) >
                            invalidateRadius * invalidateRadius;
                if (isFar)
                {
                    HideDestinationPoint();
                }
                else
                {
                    HideDestinationPoint();
                }

                return;
            }

            // lift the point slightly
            destinationTrans.localPosition += destinationPointOffset;
            // Reset each update except while targeting, whose scale is kept when the line is not
            // redrawn. Both branches below set their own scale after choosing a material.
            if (!isTargeting)
            {
                line.material.mainTextureScale = Vector2.one;
            }
            // from and to become the last drawn segment and orient the marker at the end; they
            // start equal, so no rotation is applied unless a branch sets them apart.
            Vector3 from = hero.ModelAdaptor.CenterPosition;
            Vector3 to = from;
            if (isTargeting)
            {
                // When moving to the target, you only need to draw the LineRenderer that connects the hero and the target
                if (destinationPoint.activeSelf)
                {
                    destinationPoint.SetActive(false);
                }

                line.material = targetLineMaterial;
                // The target cursor takes the line's alpha, so a faded guide also fades the
                // cursor.
                hero.ManualTarget.SetTargetCursorAlpha(targetLineMaterial.color.a);
                from = hero.CachedTransform.position;
                // Skips the redraw, and the rotation at the end, when neither the hero nor the
                // lifted target position has moved since the last drawn line.
                if (prevPosition == from && prevTargetPosition == destinationTrans.localPosition)
                {
                    return;
                }

                prevPosition = from;
                prevTargetPosition = destinationTrans.localPosition;
                var mc = hero.ManualTarget as MilitaryCenter;
                if (mc != null)
                {
                    to = mc.CrossPosition(from);
                }
                else
                {
                    to = Vector3.Lerp(from, destinationTrans.localPosition, 0.9f);
                }

                // Tiles the texture once per 12 units of line length; a 120-unit line repeats it
                // 10 times.
                line.material.mainTextureScale = new Vector2(Vector3.Magnitude(to - from) * 0.083333336f, 1.0f);
                line.SetVertexCount(2);
                line.SetPosition(0, from);
                line.SetPosition(1, to);
            }
            else if (hero.ManualMovePosition != null)
            {
                // The marker shows only while moving with no pickup target and no ready target;
                // once a target is ready the line takes the target texture and ends near it.
                bool isActive = hero.PickupTarget == null && !hero.IsTargetReady();
                if (destinationPoint.activeSelf != isActive)
                {
                    destinationPoint.SetActive(isActive);
                }

                line.material = hero.IsTargetReady() ? targetLineMaterial : moveLineMaterial;
                Vector3 border;
                border = hero.ModelAdaptor.CenterPosition;
                // The path is the hero's centre, a smoothed lead-in to the first anchor, every
                // anchor, and, if a target is ready, a trim and extension toward that target.
                pathList.Add(border);
                List<Vector3> anchorList = hero.DisplayMoveAnchor;
                if (anchorList.Count > 0)
                {
                    CompletionStartPath(pathList, anchorList[0], border);
                }

                pathList.AddRange(anchorList);
                if (hero.IsTargetReady())
                {
                    CompletionPath(pathList);
                }

                line.SetVertexCount(pathList.Count);
                for (int i = 0, count = pathList.Count; i < count; i++)
                {
                    line.SetPosition(i, pathList[i]);
                }

                // Tiling here follows the point count, not the length: 5 points give a scale of
                // 10.
                line.material.mainTextureScale = new Vector2(pathList.Count << 1, 1.0f);
                // With a single point, from and to both equal the hero's centre and the marker
                // keeps its rotation.
                if (pathList.Count > 1)
                {
                    from = pathList[pathList.Count - 2];
                }

                if (pathList.Count > 0)
                {
                    to = pathList[pathList.Count - 1];
                }

                pathList.Clear();
            }

            if (from != to)
            {
                destinationTrans.localRotation = Quaternion.LookRotation(to - from);
            }
        }

        /// <summary>
        /// Displays the destination point.
        /// </summary>
        private void DisplayDestinationPoint()
        {
            // Activate the point and the line
            if (destinationPoint != null)
            {
                destinationPoint.SetActive(true);

                // A zero local position means the marker has never been placed, so it starts at
                // the model's position rather than at the world root's origin.
                if (destinationTrans.localPosition == Vector3.zero)
                {
                    destinationTrans.localPosition = displayModel.ModelAdaptor.Position;
                }
            }

            if (moveLine != null)
            {
                moveLine.SetActive(true);
            }
        }

        /// <summary>
        /// 開始地点から最初に指定された地点までを滑らかにする
        /// </summary>
        /// <param name="pathList"></param>
        /// <param name="anchorPos"></param>
        /// <param name="startPos"></param>
        private void CompletionStartPath(List<Vector3> pathList, Vector3 anchorPos, Vector3 startPos)
        {
            // Smooths the stretch from the hero's centre to the first anchor.
            List<Vector3> tempPath = new List<Vector3>
                                     {
                                         startPos,
                                         anchorPos
                                     };

            // The final smoothed point is dropped because the caller appends the whole anchor list
            // next, which starts with this same anchor.
            pathList.AddRange(AOEPathFinder.SmoothSimple(tempPath));

            // 末尾を1つ削除
            pathList.RemoveAt(pathList.Count - 1);
        }

        /// <summary>
        /// Ends the path at the edge of a 50-unit circle around the target's cursor position (2500
        /// is the squared radius). Walking back from the end, points inside the circle are removed
        /// and the last one removed becomes the heading; at the first point outside, if any were
        /// removed, points are added every 20 units toward that heading while they stay outside and
        /// keep getting closer. If every point is inside, the list ends empty.
        /// </summary>
        private void CompletionPath(List<Vector3> pathList)
        {
            // The decided manual target takes priority over the pickup target; the chosen one must
            // be non-null.
            DisplayObject target;
            if (hero.IsTargetDecide() && hero.ManualTarget != null)
            {
                target = hero.ManualTarget;
            }
            else
            {
                target = hero.PickupTarget;
            }

            Vector3 startPos = target.TargetCursorPosition;
            Vector3 lookPos = startPos;
            int count = pathList.Count - 1;
            for (int i = count; i > -1; i--)
            {
                Vector3 dif = pathList[i] - startPos;
                float dist = Vector3.SqrMagnitude(dif);

                if (dist < 2500)
                {
                    lookPos = pathList[i];
                    pathList.RemoveAt(i);
                }
                else
                {
                    // When the last point is already outside the circle nothing was removed, so
                    // nothing is extended.
                    if (i != count)
                    {
                        int add = 20;
                        Vector3 next = pathList[i];
                        Vector3 dir = (lookPos - pathList[i]).normalized;
                        Vector3 test = dir * add + pathList[i];
                        float dist2 = Vector3.SqrMagnitude(test - startPos);
                        float prev = float.MaxValue;
                        // The closer-than-before test ends the loop when the steps would pass the
                        // circle without entering it. Example: a point 100 units straight out adds
                        // steps at 80 and 60, then 40 is inside and stops; added points follow
                        // pathList[i] because everything after it was removed.
                        while (dist2 > 2500 && dist2 < prev)
                        {
                            pathList.Add(test);
                            add += 20;
                            test = dir * add + pathList[i];
                            prev = dist2;
                            dist2 = Vector3.SqrMagnitude(test - startPos);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Loads the resource.
        /// </summary>
        private void LoadResource()
        {
            // Each asset is reserved if already loaded, otherwise loaded synchronously, so
            // InitDestinationPoint can spawn and fetch it in the same call; all are kept until the
            // level changes.
            if (!ResourceManager.ReserveIfContains("Prefabs/SceneBattle/Object/MovePoint"))
            {
                ResourceManager.AddLoadRequest(
                    "Prefabs/SceneBattle/Object/MovePoint",
                    PriorityEnum.Synchronous,
                    LifeTimeEnum.OnLevelChange);
            }

            if (!ResourceManager.ReserveIfContains(MovePointTexture))
            {
                ResourceManager.AddLoadRequest<Texture2D>(
                    MovePointTexture,
                    PriorityEnum.Synchronous,
                    LifeTimeEnum.OnLevelChange);
            }

            if (!ResourceManager.ReserveIfContains(MoveLineTexture))
            {
                ResourceManager.AddLoadRequest<Texture2D>(
                    MoveLineTexture,
                    PriorityEnum.Synchronous,
                    LifeTimeEnum.OnLevelChange);
            }

            if (!ResourceManager.ReserveIfContains(TargetLineTexture))
            {
                ResourceManager.AddLoadRequest<Texture2D>(
                    TargetLineTexture,
                    PriorityEnum.Synchronous,
                    LifeTimeEnum.OnLevelChange);
            }

            if (!ResourceManager.ReserveIfContains("Materials/EyeSightOverlay"))
            {
                ResourceManager.AddLoadRequest(
                    "Materials/EyeSightOverlay",
                    PriorityEnum.Synchronous,
                    LifeTimeEnum.OnLevelChange);
            }
        }
    }
}

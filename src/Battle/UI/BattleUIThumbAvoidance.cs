/*
 * Keeps battle thumbnails from overlapping by nudging their local positions each frame. A single
 * Instance owns a static list of ThumbAvoidanceAgent entries, one per thumbnail. Initialize must
 * run before Add, and after Dispose the list is null, so Add and Remove do nothing until the next
 * Initialize. Update refreshes every agent with Fetch and sorts them by PrioritySort. It then
 * makes repeated passes in which each movable agent is checked against the agents already placed
 * this frame and pushed apart from the first one it overlaps, stopping when a pass finds no
 * overlap or after SEARCH_LIMIT passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.UI
{
    /// <summary>
    /// サムネイル回避クラス
    /// </summary>
    public class BattleUIThumbAvoidance
    {
        /// <summary>
        /// Upper bound on correction passes per frame, so a layout that never settles still ends
        /// the loop.
        /// </summary>
        private const int SEARCH_LIMIT = 100;
        /// <summary>
        /// Extra gap, in local units, added to the sums of half-widths and half-heights when two
        /// thumbnails collide.
        /// </summary>
        private const float THUMB_MARGIN = 2f;
        /// <summary>
        /// Static, so it is shared by every instance. The private constructor replaces it, and
        /// RemoveAll sets it to null.
        /// </summary>
        private static List<ThumbAvoidanceAgent> thumbs;
        private BattleUIThumbAvoidance()
        {
            thumbs = new List<ThumbAvoidanceAgent>();
        }
        private readonly WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

        /// <summary>
        /// クラスのインスタンスを取得します。
        /// Getter
        /// </summary>
        public static BattleUIThumbAvoidance Instance { get; private set; }


        /// <summary>
        /// コンストラクタを実行して初期化します。
        /// </summary>
        public static void Initialize()
        {
            // Replaces any previous Instance and, through the constructor, the shared list, then
            // calls the agents' static Dispose.
            Instance = new BattleUIThumbAvoidance();
            ThumbAvoidanceAgent.Dispose();
        }

        /// <summary>
        /// インスタンスを削除します。
        /// </summary>
        public static void Dispose()
        {
            // A second call, once Instance is null, returns at once.
            if (Instance == null)
            {
                return;
            }

            ThumbAvoidanceAgent.Dispose();
            Instance.RemoveAll();
            Instance = null;
        }

        /// <summary>
        /// 回避する対象を追加します。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="model"></param>
        public ThumbAvoidanceAgent Add(BattleUIThumbBase target, BattleModel.BattleBasicModel model)
        {
            if (thumbs == null)
            {
                return null;
            }
            // Adding a thumbnail that already has an agent returns that agent instead of a
            // duplicate, so each target appears at most once.
            ThumbAvoidanceAgent resultThumb = thumbs.Find((agent) => agent.Target == target);
            if (resultThumb == null)
            {
                resultThumb = new ThumbAvoidanceAgent(target, model);
                thumbs.Add(resultThumb);
            }
            return resultThumb;
        }

        /// <summary>
        /// 回避する対象を削除します。
        /// </summary>
        /// <param name="target"></param>
        public void Remove(BattleUIThumbBase target)
        {
            if (thumbs == null)
            {
                return;
            }
            if (target == null)
            {
                return;
            }
            // Find returns null when no agent has this target, and the agent overload ignores
            // null.
            Remove(thumbs.Find((agent) => agent.Target == target));
        }

        /// <summary>
        /// 回避する対象を削除します。
        /// </summary>
        /// <param name="agent"></param>
        public void Remove(ThumbAvoidanceAgent agent)
        {
            if (thumbs == null)
            {
                return;
            }
            if (agent != null && thumbs.Contains(agent))
            {
                thumbs.Remove(agent);
            }
        }

        /// <summary>
        /// 回避する対象を全て削除します。
        /// </summary>
        public void RemoveAll()
        {
            thumbs.Clear();
            thumbs = null;
        }

        /// <summary>
        /// 毎フレーム実行し、回避位置を更新します。
        /// </summary>
        public void Update()
        {
            // An empty or cleared list skips all work for the frame.
            if (thumbs == null || thumbs.Count == 0)
            {
                return;
            }

            UpdatePosition();
        }

        /// <summary>
        /// 位置を更新します。
        /// </summary>
        private void UpdatePosition()
        {
            var count = thumbs.Count;

            //最新の情報を反映させる
            for (var i = 0; i < count; i++)
            {
                // Fetch is called on every agent before the sort and the collision tests below
                // read their values.
                thumbs[i].Fetch();
            }

            ThumbAvoidanceAgent agent;
            // Holds the agents already placed this frame, and each later agent avoids only these.
            // The list survives across passes, so from the second pass on every agent is checked
            // against the full placed set, skipping itself by ID.
            IList<ThumbAvoidanceAgent> resultThumbs = new List<ThumbAvoidanceAgent>(thumbs.Count);

            int cnt = 0;
            bool complete = false;

            // フレーム内で複数回試行するため、位置が適切になるまでこのループで処理を回して補正する
            thumbs.Sort(PrioritySort);

            // Each pass starts as complete and any collision clears it. The loop repeats while
            // moves happen, because one move can create a new overlap elsewhere, up to
            // SEARCH_LIMIT passes.
            while (!complete && cnt < SEARCH_LIMIT)
            {
                cnt++;
                complete = true;
                count = thumbs.Count;
                for (var i = 0; i < count; i++)
                {
                    agent = thumbs[i];

                    // Selected and overlap-ignoring agents are never moved here. Selected ones
                    // still join resultThumbs so others steer around them, while unselected
                    // IgnoreOverlap agents are left out and others may overlap them.
                    if (agent.IsSelect || agent.IgnoreOverlap)
                    {
                        if (agent.IsSelect && !resultThumbs.Contains(agent))
                        {
                            resultThumbs.Add(agent);
                        }
                        continue;
                    }

                    // An agent is tested only against agents placed before it, so the sort order
                    // decides who is checked against whom.
                    complete &= CalcAvoidancePosition(agent, resultThumbs);
                    if (!resultThumbs.Contains(agent))
                    {
                        resultThumbs.Add(agent);
                    }
                }
            }
        }

        /// <summary>
        /// 回避優先度に基くソート)
        /// 画面内のものを最優先にして、次に設定エリアを見る
        /// それでも優劣がつかなければ、ID（生成順）で優先順位を決める
        /// </summary>
        private static int PrioritySort(ThumbAvoidanceAgent a, ThumbAvoidanceAgent b)
        {
            // A negative result sorts a before b. Selected agents come first, then IgnoreOverlap
            // agents, and two IgnoreOverlap agents compare equal. The final fallback b.ID - a.ID
            // puts the higher ID first: IDs 3 and 5 give 2, so the agent with ID 5 sorts ahead.
            if (a.IsSelect && !b.IsSelect)
            {
                return -1;
            }
            if (b.IsSelect && !a.IsSelect)
            {
                return 1;
            }

            if (a.IgnoreOverlap && b.IgnoreOverlap)
            {
                return 0;
            }

            if (a.IgnoreOverlap != b.IgnoreOverlap)
            {
                return a.IgnoreOverlap ? -1 : 1;
            }

            // 画面内判定
            if (!a.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen))
            {
                // When a is off screen and b is on screen, a sorts first. When a is on screen, the
                // off-screen comparisons are skipped and the order falls to ID.
                if (b.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen))
                {
                    return -1;
                }

                // 中心からの距離で判定（X,Y個別に判定）
                var aX = Mathf.Abs(a.ModelViewportPosition.x);
                var aY = Mathf.Abs(a.ModelViewportPosition.y);
                var bX = Mathf.Abs(b.ModelViewportPosition.x);
                var bY = Mathf.Abs(b.ModelViewportPosition.y);

                // 悩むところ・・・
                // X、Yそれぞれでの優劣がついた場合は、どちらを優先するか・・・
                // いまのところ画面端から離れている方が優先（処理の都合上からの暫定対応）
                // ※Y座標が同位置の側の場合は、X座標順で決める、逆も同じ
                if (a.CheckArea(ThumbAvoidanceAgent.PriorityArea.LeftRight) && b.CheckArea(ThumbAvoidanceAgent.PriorityArea.LeftRight))
                {
                    // For two off-screen agents both in the LeftRight area, the larger absolute y
                    // sorts first, e.g. 0.8 before 0.3. Equal values fall through to the TopBottom
                    // test and then to ID.
                    if (aY > bY)
                    {
                        return -1;
                    }
                    if (aY < bY)
                    {
                        return 1;
                    }
                }
                if (a.CheckArea(ThumbAvoidanceAgent.PriorityArea.TopBottom) && b.CheckArea(ThumbAvoidanceAgent.PriorityArea.TopBottom))
                {
                    // For TopBottom pairs the larger absolute x sorts first in the same way.
                    if (aX > bX)
                    {
                        return -1;
                    }
                    if (aX < bX)
                    {
                        return 1;
                    }
                }
            }

            // 対戦順で決める
            return b.ID - a.ID;
        }

        /// <summary>
        /// 回避位置を計算
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="agents"></param>
        /// <returns>衝突があるか否か</returns>
        private static bool CalcAvoidancePosition(ThumbAvoidanceAgent agent, IList<ThumbAvoidanceAgent> agents)
        {
            // Returns true when the agent overlaps no placed agent. On a collision, one or both
            // positions may change and false is returned, so UpdatePosition runs another pass.
            bool result = true;
            UIWidget widget = agent.Widget;

            // Agents without a widget, or whose widget has no panel, are skipped and count as
            // settled.
            if (widget != null && widget.panel != null)
            {
                // Only the first placed agent whose bounds intersect is handled in this call; any
                // further overlaps are left to later passes.
                ThumbAvoidanceAgent resultAgent = CalcDeltaPositionFromOtherThumb(agent, agents);

                if (resultAgent != null)
                {
                    result = false;

                    UIWidget resultWidget = resultAgent.Widget;

                    // Minimum distance between centres on each axis for the two widgets to clear
                    // each other, e.g. widths 80 and 60 give 40 + 30 + 2 = 72.
                    float collisionWidth = (resultWidget.width * .5f) + (widget.width * .5f) + THUMB_MARGIN;
                    float collisionHeight = (resultWidget.height * .5f) + (widget.height * .5f) + THUMB_MARGIN;

                    Vector3 agentPosition = agent.LocalPosition;
                    Vector3 resultAgentPosition = resultAgent.LocalPosition;

                    Vector3 deltaPosition = agentPosition - resultAgentPosition;

                    // The shift still needed on each axis to reach that distance while keeping the
                    // current side. Example: agent at (10, 5), other at (0, 0), collisionWidth 72
                    // and collisionHeight 82 give (72 - 10, 82 - 5) = (62, 77). Mathf.Sign returns
                    // 1 for 0, so centres that coincide are pushed toward positive x and y.
                    deltaPosition = new Vector3(
                        Mathf.Sign(deltaPosition.x) * collisionWidth - deltaPosition.x,
                        Mathf.Sign(deltaPosition.y) * collisionHeight - deltaPosition.y);

                    // Picks the axis with the smaller shift. When this is true, the on-screen
                    // branch and the first candidates below move along x, otherwise along y; in
                    // the example 62 < 77 selects x.
                    bool deltaYMinus = Mathf.Abs(deltaPosition.x) < Mathf.Abs(deltaPosition.y);

                    // The other agent may be moved only when it is neither selected nor ignoring
                    // overlap; otherwise only this agent moves.
                    bool canWorkOtherAvoidance = !(resultAgent.IsSelect || resultAgent.IgnoreOverlap);

                    if (agent.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen))
                    {
                        // 画面内は素直に
                        if (canWorkOtherAvoidance)
                        {
                            // For an on-screen agent, an off-screen partner is also left in place.
                            canWorkOtherAvoidance = resultAgent.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen);
                        }

                        if (deltaYMinus)
                        {
                            if (canWorkOtherAvoidance)
                            {
                                // Each side takes half the shift: 62 splits into +31 for the agent
                                // (10 to 41) and -31 for the other (0 to -31), leaving the centres
                                // 72 apart.
                                agentPosition.x += deltaPosition.x * .5f;
                                resultAgentPosition.x -= deltaPosition.x * .5f;

                                // 画面外にボタンが出てしまう場合はどちらかを固定
                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    // If the agent's half step leaves the screen limit, the agent
                                    // stays and the other takes the whole shift. If instead the
                                    // other's step leaves it, the other stays and the agent takes
                                    // the whole shift.
                                    agentPosition = agent.LocalPosition;
                                    resultAgentPosition.x = resultAgent.LocalPosition.x - deltaPosition.x;
                                }
                                else if (!resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    agentPosition.x = agent.LocalPosition.x + deltaPosition.x;
                                }
                            }
                            else
                            {
                                // With a fixed partner the agent takes the whole shift, from 10 to
                                // 72 in the example.
                                agentPosition.x += deltaPosition.x;

                                // 画面外にボタンが出てしまう場合は引き返させる
                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    // If that leaves the screen limit, the agent jumps to the
                                    // partner's other side, e.g. 0 - 72 = -72.
                                    agentPosition.x = resultAgentPosition.x - (Mathf.Sign(deltaPosition.x) * collisionWidth);
                                }
                            }
                        }
                        else
                        {
                            if (canWorkOtherAvoidance)
                            {
                                // Same halving and fallbacks as the x case, applied to y.
                                agentPosition.y += deltaPosition.y * .5f;
                                resultAgentPosition.y -= deltaPosition.y * .5f;

                                // 画面外にボタンが出てしまう場合はどちらかを固定
                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    agentPosition = agent.LocalPosition;
                                    resultAgentPosition.y = resultAgent.LocalPosition.y - deltaPosition.y;
                                }
                                else if (!resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    agentPosition.y = agent.LocalPosition.y + deltaPosition.y;
                                }
                            }
                            else
                            {
                                agentPosition.y += deltaPosition.y;

                                // 画面外にボタンが出てしまう場合は引き返させる
                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    agentPosition.y = resultAgentPosition.y - (Mathf.Sign(deltaPosition.y) * collisionHeight);
                                }
                            }
                        }

                    }
                    else if (agent.CheckArea(ThumbAvoidanceAgent.PriorityArea.TopBottom))
                    {
                        // 上下に配備しているものは画面内判定以外をXで判定する
                        if (canWorkOtherAvoidance)
                        {
                            // 一度変えた値で、禁止エリアに入ってしまう場合は
                            // その場合は元の値に戻して、いじる方を変える

                            bool isResultInScreen = resultAgent.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen);


                            // An on-screen partner is moved here while this agent keeps its place.
                            // Up to four candidates are tried in order, each rebuilt from the
                            // partner's LocalPosition and replacing the previous one whenever
                            // IsInScreenLimit returns true for it. They are: the full shift on the
                            // chosen axis, the full shift on the other axis, a spot collisionWidth
                            // or collisionHeight beyond the agent on the chosen axis, then the
                            // same on the other axis.
                            if (isResultInScreen)
                            {
                                // 画面内のサムネイルの場合近くのものを移動させる
                                if (deltaYMinus)
                                {
                                    resultAgentPosition.x -= deltaPosition.x;
                                }
                                else
                                {
                                    resultAgentPosition.y -= deltaPosition.y;
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.y -= deltaPosition.y;
                                    }
                                    else
                                    {
                                        resultAgentPosition.x -= deltaPosition.x;
                                    }
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.x = agentPosition.x + (Mathf.Sign(deltaPosition.x) * collisionWidth);
                                    }
                                    else
                                    {
                                        resultAgentPosition.y = agentPosition.y + (Mathf.Sign(deltaPosition.y) * collisionHeight);
                                    }
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.y = agentPosition.y + (Mathf.Sign(deltaPosition.y) * collisionHeight);
                                    }
                                    else
                                    {
                                        resultAgentPosition.x = agentPosition.x + (Mathf.Sign(deltaPosition.x) * collisionWidth);
                                    }
                                }
                            }
                            else
                            {
                                // そうでなければ、どちらも移動させる
                                agentPosition.x += deltaPosition.x * .5f;
                                // An off-screen partner shares the x shift in halves. If the
                                // agent's half step leaves the screen limit, the agent stays and
                                // the partner goes to agent.x + collisionWidth when CheckArea
                                // reports TopLeft | BottomLeft, otherwise to agent.x -
                                // collisionWidth.
                                resultAgentPosition.x -= deltaPosition.x * .5f;

                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    agentPosition = agent.LocalPosition;

                                    if (agent.CheckArea(ThumbAvoidanceAgent.PriorityArea.TopLeft | ThumbAvoidanceAgent.PriorityArea.BottomLeft))
                                    {
                                        resultAgentPosition.x = agent.LocalPosition.x + collisionWidth;
                                    }
                                    else
                                    {
                                        resultAgentPosition.x = agent.LocalPosition.x - collisionWidth;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A fixed partner leaves the whole x shift to this agent, with no
                            // screen-limit check.
                            agentPosition.x += deltaPosition.x;
                        }
                    }
                    else
                    {
                        // 左右に配備しているものはY座標で判定する
                        if (canWorkOtherAvoidance)
                        {
                            // 画面内のサムネイルの場合近くのものを移動させる
                            bool isResultInScreen = resultAgent.CheckArea(ThumbAvoidanceAgent.PriorityArea.InScreen);

                            // When the partner is on screen, the same four-candidate sequence as
                            // in the top/bottom case is used.
                            if (isResultInScreen)
                            {
                                if (deltaYMinus)
                                {
                                    resultAgentPosition.x -= deltaPosition.x;
                                }
                                else
                                {
                                    resultAgentPosition.y -= deltaPosition.y;
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.y -= deltaPosition.y;
                                    }
                                    else
                                    {
                                        resultAgentPosition.x -= deltaPosition.x;
                                    }
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.x = agentPosition.x + (Mathf.Sign(deltaPosition.x) * collisionWidth);
                                    }
                                    else
                                    {
                                        resultAgentPosition.y = agentPosition.y + (Mathf.Sign(deltaPosition.y) * collisionHeight);
                                    }
                                }

                                if (resultAgent.IsInScreenLimit(resultAgentPosition))
                                {
                                    resultAgentPosition = resultAgent.LocalPosition;
                                    if (deltaYMinus)
                                    {
                                        resultAgentPosition.y = agentPosition.y + (Mathf.Sign(deltaPosition.y) * collisionHeight);
                                    }
                                    else
                                    {
                                        resultAgentPosition.x = agentPosition.x + (Mathf.Sign(deltaPosition.x) * collisionWidth);
                                    }
                                }
                            }
                            else
                            {
                                // An off-screen partner splits the y shift. If the agent's step
                                // leaves the limit, the partner goes to agent.y - collisionHeight
                                // for LeftTop | RightTop agents and to agent.y + collisionHeight
                                // otherwise.
                                agentPosition.y += deltaPosition.y * .5f;
                                resultAgentPosition.y -= deltaPosition.y * .5f;

                                if (!agent.IsInScreenLimit(agentPosition))
                                {
                                    agentPosition = agent.LocalPosition;
                                    if (agent.CheckArea(ThumbAvoidanceAgent.PriorityArea.LeftTop | ThumbAvoidanceAgent.PriorityArea.RightTop))
                                    {
                                        resultAgentPosition.y = agent.LocalPosition.y - collisionHeight;
                                    }
                                    else
                                    {
                                        resultAgentPosition.y = agent.LocalPosition.y + collisionHeight;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A fixed partner leaves the whole y shift to this agent.
                            agentPosition.y += deltaPosition.y;
                        }
                    }

                    // Both positions are written back. A partner that was not moved still holds
                    // its own LocalPosition value here, so its write leaves it where it was.
                    agent.LocalPosition = agentPosition;
                    resultAgent.LocalPosition = resultAgentPosition;

                }
            }

            return result;
        }

        /// <summary>
        /// 他Agent座標計算<see cref="CalcDeltaPositionFromOtherThumb"/>
        /// </summary>
        private static ThumbAvoidanceAgent CalcDeltaPositionFromOtherThumb(ThumbAvoidanceAgent agent, IList<ThumbAvoidanceAgent> agents, int ignoreID = -1)
        {
            if (agents == null || agents.Count == 0)
            {
                return null;
            }

            // Forwards the agent's bounds and its own ID as the first ignored ID, so the agent
            // skips itself when its ID is positive.
            return CalcDeltaPositionFromOtherThumb(agent.PostionBounds, agents, agent.ID, ignoreID);
        }
        /// <summary>
        /// 他Agent座標計算
        /// </summary>
        private static ThumbAvoidanceAgent CalcDeltaPositionFromOtherThumb(Bounds bounds, IList<ThumbAvoidanceAgent> agents, int ignoreID1 = -1, int ignoreID2 = -1)
        {
            if (agents == null || agents.Count == 0)
            {
                return null;
            }
            ThumbAvoidanceAgent agent;
            int count = agents.Count;
            for (var i2 = 0; i2 < count; i2++)
            {
                agent = agents[i2];

                // Only positive IDs are ignored, so the default -1 turns a slot off. An agent with
                // ID 0 or below is never skipped, even when it is the one being tested.
                if ((ignoreID1 > 0 && agent.ID == ignoreID1) || (ignoreID2 > 0 && agent.ID == ignoreID2))
                {
                    continue;
                }

                // Linear scan that returns the first intersecting agent in list order, not the
                // deepest overlap.
                if (agent.PostionBounds.Intersects(bounds))
                {
                    return agent;
                }
            }

            return null;
        }

        /// <summary>
        /// 他のAgentと衝突しているか
        /// </summary>
        private static bool IsExistOtherThumbnail(ThumbAvoidanceAgent agent, IList<ThumbAvoidanceAgent> agents, Vector3 localPosition)
        {
            // Tests bounds computed for a candidate localPosition rather than the agent's current
            // one, ignoring the agent itself.
            Bounds bounds = agent.CalcBounds(localPosition).Value;
            return CalcDeltaPositionFromOtherThumb(bounds, agents, agent.ID) != null;
        }

        /// <summary>
        /// ある値が決められた2値の範囲内にあるかを調べる
        /// </summary>
        /// <param name="value">調べたい値</param>
        /// <param name="min">小さい方の値</param>
        /// <param name="max">大きい方の値</param>
        /// <returns>範囲内の場合にはTrue</returns>
        private static bool IsBetween(float value, float min, float max)
        {
            // Both ends are inclusive, e.g. IsBetween(5, 5, 10) is true; with min greater than max
            // the result is always false.
            return min <= value && value <= max;
        }
    }
}

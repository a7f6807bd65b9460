using System;
using System.Collections.Generic;
using DataModel;
using Sisters;

namespace BattleModel
{
    /// <summary>
    /// Decides the battle from its conditions. The win conditions are met one after another: the
    /// first is released at the start, each met one releases the next and is reported, and meeting the last wins.
    /// Meeting any lose condition loses. The battle's events (a building or squad destroyed, a
    /// building or weapon made, resources gathered, fog opened, a point reached, time up) count
    /// towards the released win condition and towards every lose condition they match.
    /// </summary>
    public static class BattleWinLoseConditionModel
    {
        private static Action onAchieved;
        private static Action<bool, bool, bool, BattleWinLoseCondition> onEnd;

        public static List<BattleWinLoseCondition> WinConditions { get; private set; }

        public static List<BattleWinLoseCondition> LoseConditions { get; private set; }

        public static bool IsFinish { get; private set; }

        public static bool IsWin { get; private set; }

        /// <summary>A battle against another player: the service's conditions for it.</summary>
        public static void InitializeAsyncBattle(Action onConditionAchieved, Action<bool, bool, bool, BattleWinLoseCondition> onBattleEnd)
        {
            var battle = Model.Instance.D.BattleService;
            Initialize(battle.AsyncBattleWinConditions, battle.AsyncBattleLoseConditions, onConditionAchieved, onBattleEnd);
        }

        /// <summary>A campaign battle: the conditions of the level being fought.</summary>
        public static void InitializeCampaignBattle(Action onConditionAchieved, Action<bool, bool, bool, BattleWinLoseCondition> onBattleEnd)
        {
            var level = Model.Instance.D.CampaignService.CurrentlyRagingCampaignBattle;
            Initialize(level.WinCampaignConditions, level.LoseCampaignConditions, onConditionAchieved, onBattleEnd);
        }

        private static void Initialize(IList<ICampaignCondition> win, IList<ICampaignCondition> lose,
            Action onConditionAchieved, Action<bool, bool, bool, BattleWinLoseCondition> onBattleEnd)
        {
            onAchieved = onConditionAchieved;
            onEnd = onBattleEnd;
            IsFinish = false;
            IsWin = false;
            WinConditions = new List<BattleWinLoseCondition>();
            LoseConditions = new List<BattleWinLoseCondition>();
            for (int i = 0; i < win.Count; i++)
            {
                WinConditions.Add(new BattleWinLoseCondition(win[i], i) { ConditionIndex = i });
            }
            for (int i = 0; i < lose.Count; i++)
            {
                LoseConditions.Add(new BattleWinLoseCondition(lose[i], i) { ConditionIndex = i, IsReleased = true });
            }
            if (WinConditions.Count > 0)
            {
                WinConditions[0].IsReleased = true;
            }
        }

        /// <summary>The released win condition not yet met; null when there is none.</summary>
        public static BattleWinLoseCondition GetCurrentWinCondition()
        {
            if (WinConditions == null)
            {
                return null;
            }
            return WinConditions.Find(c => c.IsReleased && !c.IsAchieved);
        }

        /// <summary>The AI action the current win condition asks for; 0 when there is none.</summary>
        public static int GetCurrentAiActionId()
        {
            var current = GetCurrentWinCondition();
            return current != null ? current.AiActionId : 0;
        }

        /// <summary>True for a player building that a lose condition says must not be destroyed.</summary>
        public static bool IsDefenceBuilding(BattleBuildingModel building)
        {
            return building.IsPlayerGroup() && LoseConditions != null
                && LoseConditions.Exists(c => IsDestroyAction(c.ActionType) && MatchesBuilding(c.TargetType, building));
        }

        /// <summary>True for an enemy building that a win condition says to destroy.</summary>
        public static bool IsAttackTargetBuilding(BattleBuildingModel building)
        {
            return !building.IsPlayerGroup() && WinConditions != null
                && WinConditions.Exists(c => IsDestroyAction(c.ActionType) && MatchesBuilding(c.TargetType, building));
        }

        public static void SendEvent(CampaignTargetType type, CampaignActionType action)
        {
            SendEvent(type, action, 0, null, null);
        }

        public static void SendEvent(CampaignTargetType type, CampaignActionType action, int value)
        {
            SendEvent(type, action, value, null, null);
        }

        /// <summary>
        /// One event of the battle. For a destroyed squad the value is the squad's deck slot; for
        /// gathered resources and opened fog it is the amount reached; for a point reached, how
        /// many.
        /// </summary>
        public static void SendEvent(CampaignTargetType type, CampaignActionType action, int value, BattleBasicModel model, bool? isReinforcement)
        {
            if (IsFinish || WinConditions == null)
            {
                return;
            }
            var current = GetCurrentWinCondition();
            if (current != null && Count(current, type, action, value, model, isReinforcement))
            {
                current.IsAchieved = true;
                int next = WinConditions.IndexOf(current) + 1;
                if (next < WinConditions.Count)
                {
                    WinConditions[next].IsReleased = true;
                    if (onAchieved != null)
                    {
                        onAchieved();
                    }
                }
                else
                {
                    Finish(true, action == CampaignActionType.timeout, current);
                    return;
                }
            }
            for (int i = 0; i < LoseConditions.Count; i++)
            {
                var lose = LoseConditions[i];
                if (!lose.IsAchieved && Count(lose, type, action, value, model, isReinforcement))
                {
                    lose.IsAchieved = true;
                    Finish(false, action == CampaignActionType.timeout, lose);
                    return;
                }
            }
            // Time up with no condition about time: the attacker has not won.
            if (action == CampaignActionType.timeout)
            {
                Finish(false, true, null);
            }
        }

        private static void Finish(bool isWin, bool isTimeup, BattleWinLoseCondition last)
        {
            IsFinish = true;
            IsWin = isWin;
            if (onEnd != null)
            {
                onEnd(isWin, isTimeup, false, last);
            }
        }

        /// <summary>Counts the event towards the condition; true when that meets it.</summary>
        private static bool Count(BattleWinLoseCondition condition, CampaignTargetType type, CampaignActionType action, int value, BattleBasicModel model, bool? isReinforcement)
        {
            if (!MatchesAction(condition.ActionType, action) || !MatchesTarget(condition.TargetType, type))
            {
                return false;
            }
            switch (action)
            {
                case CampaignActionType.timeout:
                    return true;
                case CampaignActionType.get:
                case CampaignActionType.open:
                    condition.Quantity = Math.Max(condition.Quantity, value);
                    break;
                case CampaignActionType.move:
                    condition.Quantity += value;
                    break;
                default:
                    if (IsSquad(type) && condition.TargetId >= 0 && (condition.TargetId != value || isReinforcement == true))
                    {
                        return false;
                    }
                    condition.Quantity++;
                    break;
            }
            condition.SendModel = model;
            return condition.Quantity >= condition.TargetQuantity;
        }

        private static bool MatchesAction(CampaignActionType wanted, CampaignActionType action)
        {
            return wanted == action || (wanted == CampaignActionType.all_destroy && action == CampaignActionType.destroy);
        }

        private static bool IsDestroyAction(CampaignActionType action)
        {
            return action == CampaignActionType.destroy || action == CampaignActionType.all_destroy;
        }

        private static bool IsSquad(CampaignTargetType type)
        {
            return type == CampaignTargetType.player_squad || type == CampaignTargetType.enemy_squad;
        }

        /// <summary>The "all buildings" targets take every building of the side, the "battle buildings" every one but the garrison.</summary>
        private static bool MatchesTarget(CampaignTargetType wanted, CampaignTargetType type)
        {
            if (wanted == type)
            {
                return true;
            }
            switch (wanted)
            {
                case CampaignTargetType.player_all_building:
                    return type == CampaignTargetType.player_garrison || IsPlayerBattleBuilding(type);
                case CampaignTargetType.player_battle_building:
                    return IsPlayerBattleBuilding(type);
                case CampaignTargetType.enemy_all_building:
                    return type == CampaignTargetType.enemy_garrison || IsEnemyBattleBuilding(type);
                case CampaignTargetType.enemy_battle_building:
                    return IsEnemyBattleBuilding(type);
                case CampaignTargetType.player_weapon:
                    return type == CampaignTargetType.player_cannon || type == CampaignTargetType.player_mangonel
                        || type == CampaignTargetType.player_scorpion || type == CampaignTargetType.player_ram;
                default:
                    return false;
            }
        }

        private static bool IsPlayerBattleBuilding(CampaignTargetType type)
        {
            return type == CampaignTargetType.player_front_line || type == CampaignTargetType.player_watch_tower
                || type == CampaignTargetType.player_siege_workshop || type == CampaignTargetType.player_resource_building;
        }

        private static bool IsEnemyBattleBuilding(CampaignTargetType type)
        {
            return type == CampaignTargetType.enemy_front_line || type == CampaignTargetType.enemy_watch_tower
                || type == CampaignTargetType.enemy_siege_workshop || type == CampaignTargetType.enemy_resource_building;
        }

        private static bool MatchesBuilding(CampaignTargetType wanted, BattleBuildingModel building)
        {
            return MatchesTarget(wanted, BuildingTarget(building));
        }

        private static CampaignTargetType BuildingTarget(BattleBuildingModel building)
        {
            bool player = building.IsPlayerGroup();
            switch (building.BuildingParameter.buildingType)
            {
                case BattleBuildingType.garrison:
                    return player ? CampaignTargetType.player_garrison : CampaignTargetType.enemy_garrison;
                case BattleBuildingType.watchtower:
                    return player ? CampaignTargetType.player_watch_tower : CampaignTargetType.enemy_watch_tower;
                case BattleBuildingType.siege_workshop:
                    return player ? CampaignTargetType.player_siege_workshop : CampaignTargetType.enemy_siege_workshop;
                case BattleBuildingType.frontline:
                    return player ? CampaignTargetType.player_front_line : CampaignTargetType.enemy_front_line;
                case BattleBuildingType.resource_building:
                    return player ? CampaignTargetType.player_resource_building : CampaignTargetType.enemy_resource_building;
                default:
                    return CampaignTargetType.none;
            }
        }
    }
}

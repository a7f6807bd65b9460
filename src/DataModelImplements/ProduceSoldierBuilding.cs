/*
 * Runs one training building's soldier production batch on top of a PersonSoldierProduce record:
 * Number soldiers of one type finish one per period, and the last one finishes at ReadyTime.
 * StartTraining validates, prices and charges a batch, adds its soldiers to the city pool at once
 * and queues a command; StopTraining refunds unfinished soldiers, ShortenTime pulls ReadyTime to
 * now for virtual money, and DecrementNumber counts soldiers as they finish. Static helpers derive
 * period and cost from master data, unlocked technology modifiers and a penalty for
 * other-civilization soldiers. Two tutorial flags held only on this object change how counts and
 * times are reported before the tutorial is cleared, and each state change is mirrored into
 * G.commandQueue.
 */
using System;
using System.Collections.Generic;
using Sisters;
using System.Linq;
using DataModel;
using ResourceSet = DataModel.ResourceSet;

namespace DataModelImplements
{
    /// <summary>
    /// 訓練所。
    ///
    /// 役割は、バトルに登場する味方兵士の生産。
    /// 負かさないと次の兵士が湧いて出てこない。
    ///
    /// ・準備中の兵士
    /// ・ローカル兵舎
    /// </summary>
    public class ProduceSoldierBuilding : IProduceSoldierBuilding
    {
        /// <summary>
        /// Set by ShortenTime during tutorial training; once set, counts and totals follow the real
        /// clock again. Nothing in this class sets it back to false.
        /// </summary>
        bool isShortTimeDuringTutorial;
        /// <summary>
        /// Set by StartTraining while the tutorial is not cleared; it makes NumberNotReady and
        /// RemainingTimeTotal use tutorial rules and lets ResetStartTrainingTime run.
        /// </summary>
        bool isDuringTutorialTraining;

        public ProduceSoldierBuilding(PersonSoldierProduce data)
        {
            Data = data;
        }

        public PersonSoldierProduce Data { get; private set; }

        public int BuildingId
        {
            get { return Data.building_id; }
        }
        public int Number
        {
            get { return Data.number; }
            private set { Data.number = value; }
        }

        public int RemainingNumber
        {
            get { return Data.remaining_number; }
            private set { Data.remaining_number = value; }
        }

        public long ReadyTime
        {
            get { return Data.ready_at; }
            set { Data.ready_at = value; }
        }

        public int SoldierTypeId
        {
            get { return Data.soldier_m_id; }
            private set { Data.soldier_m_id = value; }
        }


        // 訓練のために消費したリソース
        public ResourceSet produceCost
        {
            // Per-soldier cost stored when the batch started, rebuilt from the record;
            // StopTraining multiplies it by the unfinished count to refund.
            get { return new ResourceSet(Data.food, Data.wood, Data.stone, Data.gold); }
        }

        private void SetProduceCost(ResourceSet cost)
        {
            Data.food = cost.Food;
            Data.wood = cost.Wood;
            Data.stone = cost.Stone;
            Data.gold = cost.Gold;
        }




        /// <summary>
        /// 訓練所自体の建物情報。
        /// </summary>
        public IBuilding Building
        {
            get { return G.city.GetBuilding(this.BuildingId); }
        }

        public int BuildingClassId
        {
            get { return Building.BuildingClassId; }
        }

        /// <summary>
        /// 出来る上限
        /// 建物のめんどくさい要素が絡む。
        /// </summary>
        public int LimitTraining
        {
            get
            {
                // Reads the row for the building's current level and uses it without a null check.
                var master = G.buildingMRepos.GetBuildingSoldierTrainingLevelMaster(this.BuildingClassId, Building.Level);
                return master.simultaneously_training_count;
            }
        }

        /// <summary>
        /// 次のレベルでの生産出来る数
        /// 建物のレベルアップが出来ない場合はnull
        /// </summary>
        public int? NextLevelLimitTraining
        {
            get
            {
                // Null when there is no training row for the next building level.
                var master = G.buildingMRepos.GetBuildingSoldierTrainingLevelMaster(this.BuildingClassId, NextLevel());
                if (master == null)
                {
                    return null;
                }
                return master.simultaneously_training_count;
            }
        }

        /// <summary>
        /// 準備中の兵士の残り数
        /// </summary>
        public int NumberNotReady
        {
            get
            {
                // During tutorial training that has not been shortened, the whole batch counts as
                // not ready whatever the clock says.
                if (isDuringTutorialTraining && !isShortTimeDuringTutorial)
                {
                    //チュートリアル中
                    return this.Number;
                }

                var remaining = ReadyTime - G.Clock.Now;
                if (remaining <= 0)
                {
                    return 0;
                }
                var period = this.GetPeriod();
                // Ceiling division counts the partly built soldier as pending; e.g. remaining 250
                // with period 100 gives (250 + 99) / 100 = 3.
                var divQuot = (remaining + period - 1) / period;
                return (int)divQuot;
            }
        }

        int NextLevel()
        {
            return Building.Level + 1;
        }

        /// <summary>
        /// 次に生まれる兵士の準備が出来るまでの残り時間
        /// </summary>
        public long RemainingTimeReady
        {
            get
            {
                var remaining = ReadyTime - G.Clock.Now;
                var period = this.GetPeriod();

                if (G.playerService.IsTutorialClear)
                {
                    if (remaining <= 0)
                    {
                        return 0;
                    }

                    // Remaining time modulo period, mapped into 1..period; e.g. remaining 250,
                    // period 100 gives 349 % 100 + 1 = 50, and remaining 200 gives 100 rather than
                    // 0.
                    var x = (int)((remaining + period - 1) % period);
                    return x + 1;
                }

                // Before the tutorial is cleared, the modulo is used only while the first soldier
                // is unfinished, i.e. remaining exceeds (Number - 1) periods; otherwise it becomes
                // 0.
                remaining = (remaining > period * (this.Number - 1))
                    ? (remaining + period - 1) % period + 1
                    : 0;

                // The result never drops below half a period; e.g. period 100, Number 3, remaining
                // 150 gives 0, then 50.
                return Math.Max(period / 2, remaining);
            }
        }

        /// <summary>
        /// 生産物全てが作られきるまでの残り時間
        /// </summary>
        public long RemainingTimeTotal
        {
            get
            {
                var remaining = ReadyTime - G.Clock.Now;
                if (isDuringTutorialTraining && !isShortTimeDuringTutorial)
                {
                    //チュートリアル中
                    var period = this.GetPeriod();
                    // Tutorial total never drops below Number periods less half a period; e.g.
                    // period 100 and Number 3 give at least 250.
                    return Math.Max(remaining, period * this.Number - period / 2);
                }

                // A finished batch reports 0, never a negative time.
                return (remaining < 0) ? 0 : remaining;
            }
        }

        /// <summary>
        /// 1ユニットを完成させるに要する時間のうちの、
        /// 残り時間の割合。
        /// 進捗バーに使用する。
        /// </summary>
        public double RemainingRatioReady
        {
            get
            {
                // Divides by the stored period; under the tutorial floor in RemainingTimeReady the
                // ratio stays at or above about one half.
                return (RemainingTimeReady / (double)(this.GetPeriod()));
            }
        }

        /// <summary>
        /// Base seconds from the training row times the technology factor, rounded, with a floor of
        /// 1; e.g. 60 seconds and factor 0.9 give 54.
        /// </summary>
        public static int GetPeriod(int buildingClassId, int soldierTypeId)
        {
            var produce = G.buildingMRepos.GetBuildingSoldierTrainingTypeMaster(buildingClassId, soldierTypeId);
            var soldier = G.unitMRepos.GetBattleSoldierMaster(soldierTypeId);
            double res = (double)produce.period_produce_sec * GetPeriodFactor(soldier.soldier_type);
            // The floor of 1 keeps the divisions and modulos by period elsewhere from hitting
            // zero.
            return Math.Max(1, (int)Math.Round(res));
        }

        /// <summary>
        /// 生産時間に掛かる兵種毎の係数を返します。
        /// 例：とある要因で生産時間が2% 引き下げられている場合、係数は
        ///     1.0 - 0.02 = 0.98
        /// になります。
        /// 解禁済みの生産時間掛け率補正テクノロジーをすべて抽出して、係数を算出しています。
        /// ここで返す係数は整数部 1 桁の浮動小数点数で、
        ///     0 <= 係数 <= 1.0
        /// です。
        /// </summary>
        /// <returns>兵種毎の生産時間掛け率係数</returns>
        public static double GetPeriodFactor(SoldierType soldierType)
        {
            // Sums effect_rate of every unlocked time technology for this soldier type before
            // converting it to a rate.
            int factor = 0;
            foreach (var periodMaster in
                    G.technologyMRepos.GetTechnologyInteriorSoldierTimeMastersBySoldierId(soldierType))
            {
                if (G.technologyTree.IsUnlockedTechnology(periodMaster.technology_m_id))
                {
                    // 有効な生産テクノロジーだったら
                    factor += periodMaster.effect_rate;
                }
            }

            // A combined rate above 1.0 is reset to 0, so the factor becomes 1.0 and the period is
            // not reduced at all instead of turning negative.
            var rate = Permillion.ToRate(factor);
            if (rate > 1.0)
            {
                rate = 0.0;
            }
            return 1.0 - rate;
        }


        /// <summary>
        /// 生産物毎に1体が生み出されるまでの所要時間。
        /// ・建物のレベル
        /// ・知識技術
        /// ・サーバーから降りてきたデータ
        /// などを加味した時間。
        /// </summary>
        public int GetPeriod()
        {
            // The period stored for the running batch, not a fresh calculation; UnlockTechnology
            // compares it with the computed overload.
            return Data.period;
        }
        public void SetPeriod(int value)
        {
            Data.period = value;
        }

        public int GetPeriod(int soldierTypeId)
        {
            return ProduceSoldierBuilding.GetPeriod(this.BuildingClassId, soldierTypeId);
        }

        /// <summary>
        /// 全てのテクノロジーを加味した
        /// 生産コスト
        /// </summary>
        public ResourceSet GetCost()
        {
            return GetCost(this.BuildingClassId, this.Building.Level, this.SoldierTypeId);
        }
        public ResourceSet GetCost(int soldierTypeId)
        {
            // Only this overload returns zero cost before the tutorial is cleared; GetCost()
            // always prices through the static method.
            if (!G.playerService.IsTutorialClear)
            {
                return new ResourceSet(0, 0, 0, 0);
            }
            return GetCost(this.BuildingClassId, this.Building.Level, soldierTypeId);
        }

        public static int cost_resource_rate(int buildingClassId, int level)
        {
            var costMaster = G.buildingMRepos.GetBuildingSoldierTrainingLevelMaster(buildingClassId, level);
            return costMaster.cost_resource_rate;
        }

        /// <summary>
        /// Multiplies each base cost by the other-civilization penalty and by (1 - factor); e.g.
        /// food 100, penalty 1.5, factor 0.2 gives round(100 * 1.5 * 0.8) = 120. honorTech false
        /// leaves technology reductions out.
        /// </summary>
        public static ResourceSet GetCost(int buildingClassId, int level, int soldierTypeId, bool honorTech = true)
        {
            double honorTechFactor;

            double uniqueCostCoefficient = 1.0;
            // The penalty coefficient comes from a game constant and applies to all four resources
            // alike.
            if (IsDifferentCivilization(soldierTypeId))
            {
                // 他文明兵生産ならば係数を上げる。
                uniqueCostCoefficient = Permillion.ToRate(G.constant.COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER);
            }

            double factor;
            if (honorTech)
            {
                factor = Permillion.ToRate(cost_resource_rate(buildingClassId, level)) + GetCostAdditionalFactor(soldierTypeId);
            }
            else
            {
                factor = Permillion.ToRate(cost_resource_rate(buildingClassId, level));
            }

            // A combined factor above 1 gives a multiplier of 0, making the soldier free; this
            // differs from GetPeriodFactor, where an overflowing rate removes the reduction.
            honorTechFactor = factor > 1 ? 0.0 : (1.0 - factor);

            var produceMaster = G.buildingMRepos.GetBuildingSoldierTrainingTypeMaster(buildingClassId, soldierTypeId);
            var food = (int)Math.Round(produceMaster.cost_food * uniqueCostCoefficient * honorTechFactor);
            var wood = (int)Math.Round(produceMaster.cost_wood * uniqueCostCoefficient * honorTechFactor);
            var stone = (int)Math.Round(produceMaster.cost_stone * uniqueCostCoefficient * honorTechFactor);
            var gold = (int)Math.Round(produceMaster.cost_gold * uniqueCostCoefficient * honorTechFactor);
            return new ResourceSet(food, wood, stone, gold);
        }

        /// <summary>
        /// 他文明兵かどうか。
        /// 技術からは、どの文明に属するのか、
        /// どの文明の兵種か逆引きすることができる。
        /// </summary>
        public static bool IsDifferentCivilization(int soldierTypeId)
        {
            // True only when the required technology belongs to exactly one civilization, the
            // soldier type differs from its value in BattleSoldierCategory, and that civilization
            // is not the current one. A soldier with no required technology never counts.
            var isDifferentCivilization = false;
            var nextSoldier = G.deckService.GetSoldier(soldierTypeId);
            var nextTechnology = nextSoldier.RequiredTechnology;
            if (nextTechnology != null)
            {
                var nextCivilizationListByTech = new List<int>();
                nextCivilizationListByTech.AddRange(nextTechnology.BelongsToCivilizations);

                var nextFamilyType = DeckService.BattleSoldierCategory[nextSoldier.SoldierType];
                // Compares the soldier type with the category it maps to by numeric value; equal
                // values mean the type is its own category.
                var NextIsCommonType = (int)nextFamilyType != (int)nextSoldier.SoldierType;
                if (nextCivilizationListByTech.Count == 1 && NextIsCommonType &&
                    G.city.PlayerCivilization.CurrentCivilization.CivilizationID != nextCivilizationListByTech[0])
                {
                    // ひとつだけ！かつ 共通兵種
                    isDifferentCivilization = true;
                }
            }

            return isDifferentCivilization;
        }

        /// <summary>
        /// 生産コストに掛かる兵種毎の係数を返します。
        /// 解禁済みのテクノロジーを対象に算出しています。
        /// </summary>
        public static double GetCostAdditionalFactor(int soldierTypeId)
        {
            var soldierType = G.unitMRepos.GetBattleSoldierMaster(soldierTypeId).soldier_type;
            return GetCostAdditionalFactor(soldierType);
        }

        public static double GetCostAdditionalFactor(SoldierType soldierType)
        {
            int factor = 0;
            foreach (var costMaster in
                     G.technologyMRepos.GetTechnologyInteriorSoldierCostMasterBySoldierId(soldierType))
            {
                if (G.technologyTree.IsUnlockedTechnology(costMaster.technology_m_id))
                {
                    factor += costMaster.effect_rate;
                }
            }

            // A combined rate above 1.0 is reset to 0 here as well, so the technology part then
            // adds nothing to the cost factor.
            var rate = Permillion.ToRate(factor);
            if (rate > 1.0)
            {
                rate = 0.0;
            }

            return rate;
        }


        /// <summary>
        /// 生産時間を短縮するための
        /// ゴールド消費量
        /// </summary>
        public int CostShortenTime
        {
            get
            {
                // Nothing is charged once the batch has finished; during tutorial training
                // RemainingTimeTotal is floored, so a price is still computed there.
                if (RemainingTimeTotal <= 0)
                {
                    return 0;
                }
                return DataModelImplements.Building.CalculateCostShortenTime(RemainingTimeTotal);
            }
        }

        /// <summary>
        /// 生産する兵士のID
        /// </summary>
        public List<int> GetAvailableSoldierClassIds()
        {
            // Keeps only soldier types whose required technology is unlocked, in the order of the
            // building's training rows.
            var soldierIds = new List<int>();
            var masterList = G.buildingMRepos.GetBuildingSoldierTrainingTypeMasterList(BuildingClassId);
            foreach (var master in masterList)
            {
                var masterOfSoldier = G.unitMRepos.GetBattleSoldierMaster(master.battle_soldier_m_id);
                if (G.technologyTree.IsUnlockedTechnology(masterOfSoldier.required_technology_m_id))
                {
                    soldierIds.Add(master.battle_soldier_m_id);
                }
            }
            return soldierIds;
        }


        /// <summary>
        /// テクノロジーの解禁
        /// 生産速度が変わる可能性がある
        /// </summary>
        public ProduceSoldierProductivityChange UnlockTechnology(TechnologyMaster m)
        {
            // Remaining time is taken as decimal so that the rescaling below multiplies before it
            // divides without rounding the intermediate value; no running batch returns null.
            var remaining = new decimal((long)(ReadyTime - G.Clock.Now));
            if (remaining <= 0)
            {
                return null;
            }

            var nowPeriod = this.GetPeriod();
            var nextPeriod = this.GetPeriod(SoldierTypeId);
            if (nowPeriod != nextPeriod)
            {
                // リアルデータからの上書きが反映されているはずなので、
                // 最新データで上書きしておく。
                this.SetPeriod(nextPeriod);

                // リアルデータからの上書きが反映されているはずなので、
                // 残りの生産時間は新しい生産時間をベースに上書きしておく。
                if (remaining > 0)
                {
                    // Rescales the remaining time in proportion to the new period; e.g. remaining
                    // 300, period 100 to 80 gives 240.
                    remaining *= nextPeriod;
                    remaining /= nowPeriod;
                    // The new finish time is floored to whole clock units after the rescale.
                    ReadyTime = (long)G.Clock.Now + (long)Math.Floor(remaining);
                }

                return new ProduceSoldierProductivityChange(BuildingId, nextPeriod, ReadyTime);
            }

            return null;
        }

        /// <summary>
        /// 生産可能な最大数
        /// (リソース搾取力の上限や、端数は考慮しない。)
        /// </summary>
        public int MaxNumberTraining
        {
            // Before the tutorial is cleared only pool vacancy limits the count; afterwards the
            // simultaneous limit, affordable count and vacancy are all applied.
            get
            {
                if (!G.playerService.IsTutorialClear) { return G.city.SoldierPoolVacancy; }

                var limit = this.LimitTraining;
                // Dividing the city resources by the unit cost gives how many soldiers are
                // affordable; GetCost() prices the current SoldierTypeId.
                limit = Math.Min(limit, G.city.Resource / this.GetCost());
                limit = Math.Min(limit, G.city.SoldierPoolVacancy);
                return limit;
            }
        }

        public void StartTraining(int soldierTypeId, int number)
        {
            System.Console.WriteLine("id: " + this.SoldierTypeId + " : " + soldierTypeId);
            // Any unfinished soldier means a batch is still running, so a new one is refused.
            if (NumberNotReady > 0)
            {
                throw new Exception("occupied");
            }

            var candidates = GetAvailableSoldierClassIds();
            if (!candidates.Contains(soldierTypeId))
            {
                throw new Exception("invalid soldierTypeId");
            }

            // The soldier type is written before the over-limit check, as MaxNumberTraining prices
            // the new type. The batch's other fields are written only once the check has passed.
            SoldierTypeId = soldierTypeId;

            if (number > MaxNumberTraining)
            {
                throw new Exception("over limit");
            }

            // Zero before the tutorial is cleared, so tutorial batches charge nothing and refund
            // nothing.
            var cost = GetCost(soldierTypeId);
            SetProduceCost(cost);

            Number = number;
            RemainingNumber = number;

            int period = GetPeriod(SoldierTypeId);
            SetPeriod(period);

            if (!G.playerService.IsTutorialClear)
            {
                this.isDuringTutorialTraining = true;
            }

            // ReadyTime marks the last soldier; e.g. 3 soldiers at period 100 finish at now + 300.
            long total = number * period;
            ReadyTime = (long)G.Clock.Now + total;
            var totalCost = cost * number;
            // The whole batch is charged up front at the stored unit cost.
            G.playerService.ConsumeResource(totalCost);
            // Soldiers enter the pool immediately, finished or not; StopTraining removes the
            // unfinished ones.
            G.city.AddSoldiersInPool(SoldierTypeId, number);
            // サーバーに投げるコマンドにセーブする。
            G.commandQueue.ProduceSoldierStartTraining(
                this.BuildingId, SoldierTypeId, period, total, number,
                cost.GetData());
        }

        /// <summary>
        /// 準備中の兵士を消す
        /// 徴兵を途中でキャンセルしてる感じ
        /// </summary>
        public void StopTraining()
        {
            // Only unfinished soldiers are refunded at the stored unit cost; e.g. 2 unfinished at
            // 10 food each return 20 food and leave the pool, while finished ones stay.
            if (NumberNotReady <= 0)
            {
                throw new Exception("empty");
            }

            var restoringNum = NumberNotReady;
            var restoringResources = this.produceCost * restoringNum;
            // 準備中にリソースを使った分を、諸々リストア
            G.playerService.Resource += restoringResources;
            // A negative count takes the unfinished soldiers back out of the pool.
            G.city.AddSoldiersInPool(SoldierTypeId, -restoringNum);
            Number = 0;
            RemainingNumber = 0;
            // Setting ReadyTime to now makes NumberNotReady 0, so a new batch can start.
            ReadyTime = (long)G.Clock.Now;

            // サーバーに投げるコマンドにセーブする。
            G.commandQueue.ProduceSoldierStopTraining(
                this.BuildingId, SoldierTypeId,
                restoringNum,
                restoringResources.GetData());
        }

        /// <summary>
        /// おおきにノドンの代金をお支払いする
        /// </summary>
        public void ShortenTime()
        {
            // The price is read before ReadyTime changes, because CostShortenTime depends on the
            // remaining time; during the tutorial it is 0.
            int cost = (G.playerService.IsTutorialClear) ? this.CostShortenTime : 0;
            G.playerService.VirtualMoney -= cost;
            var time = ReadyTime - (long)G.Clock.Now;
            // Subtracting the remaining time sets ReadyTime to now, and that time span is what the
            // queued command records.
            ReadyTime -= time;

            if (this.isDuringTutorialTraining)
            {
                isShortTimeDuringTutorial = true;
            }

            // サーバーに投げるコマンドにセーブする。
            G.commandQueue.ProduceSoldierShortenTime(
                cost, BuildingId, time, SoldierTypeId);
        }

        /// <summary>
        /// Restarts the tutorial batch from now and moves the timestamp of the last queued command
        /// to now; ReadyTime is updated before the command check.
        /// </summary>
        public void ResetStartTrainingTime()
        {
            if (!this.isDuringTutorialTraining)
            {
                throw new Exception("must be tutorial");
            }

            ReadyTime = G.Clock.Now + this.GetPeriod() * this.Number;
            // コマンドのタイムスタンプを書き換え。
            var nextDdCommand = G.commandQueue.GetLastCommand();
            // The last queued command has to be the start command written by StartTraining, or its
            // timestamp would not match the restarted batch.
            if (nextDdCommand == null ||
                nextDdCommand.code != CommandCode.produce_soldier_start_training)
            {
                throw new Exception("last command must be produce_soldier_start_training");
            }

            nextDdCommand.executed_at = G.Clock.Now;
        }

        /// <summary>
        /// 次のユニットが生産完了している場合は、
        /// 準備中の総数を完了分だけ減らす。
        /// (準備中の個数が0になっても減らせない。)
        ///
        /// 出現するたびに呼ばれるとする。
        /// また、もともと準備中の個数が0なら
        /// 呼んではいけない。
        /// </summary>
        public void DecrementNumber()
        {
            // Soldiers finished since the last call: e.g. RemainingNumber 4 with NumberNotReady 2
            // removes 2; nothing finished returns early with no command.
            var count = this.RemainingNumber - this.NumberNotReady;
            if (count <= 0) { return; }
            Data.remaining_number -= count;
            G.commandQueue.ProduceSoldierTrainingCounter(this.BuildingId, this.SoldierTypeId, count);

            // Production objectives are reported only outside tutorial training.
            if (!this.isDuringTutorialTraining)
            {
                G.objectiveService.SetIncreaseProduceSoldierObjective(SoldierTypeId, count);
            }
        }
    }
}

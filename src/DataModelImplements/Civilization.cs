/*
 * Wraps one player civilization save record and answers questions about it by combining that
 * record with master data from G.technologyMRepos and with city state from G.city and
 * G.playerCivilization. Level, experience and age are read from and written straight into the
 * wrapped PersonCivilization, so any holder of that record sees each change. Age advancement is
 * decided by GetIncreaseAgeStatus, which checks in a fixed order: current civilization, running
 * timer, next-age master, level, then resources. AddCivilizationExp feeds experience in and raises
 * Level one step at a time, so each step reports an objective and credits civilization points.
 */
using System;
using System.Collections.Generic;
using Sisters;
using DataModel;
using ResourceSet = DataModel.ResourceSet;


namespace DataModelImplements
{
    /// <summary>
    /// 文明データ
    /// </summary>
    public class Civilization : ICivilization
    {
        /// <summary>
        /// Activated is kept on this object only and is not written into the wrapped record.
        /// </summary>
        public Civilization(PersonCivilization civ, bool activated)
        {
            Data = civ;
            this.Activated = activated;
        }

        /// <summary>
        /// The save record shared by every accessor below; setters change it in place rather than
        /// copying it.
        /// </summary>
        public PersonCivilization Data { get; private set; }
        /// <summary>
        /// 文明のID
        /// </summary>
        public int CivilizationID
        {
            get { return Data.civilization_m_id; }
        }

        /// <summary>
        /// 文明名
        /// </summary>
        public string Name
        {
            get
            {
                return this.CivilizationMaster.Name;
            }
        }

        /// <summary>
        ///文明レベル
        /// </summary>
        public int Level
        {
            get { return Data.level; }
            set {
                Data.level = value;               
                // Every assignment to Level reports the new level to the objective service,
                // including each single step made by AddCivilizationExp.
                G.objectiveService.SetIncreaseCivilizationLevelObjective(this.CivilizationID, Data.level);
            }
        }

        /// <summary>
        /// 文明経験値
        /// </summary>
        public int Exp
        {
            get { return Data.level_exp; }
            set { Data.level_exp = value; }
        }

        /// <summary>
        /// 文明が文明画面で使用可能な文明かどうか
        /// </summary>
        public bool Activated { get; set; }

        /// <summary>
        /// 文明マスタデータ
        /// </summary>
        public CivilizationMaster CivilizationMaster
        {
            // Looked up on each access rather than cached, so Name and other callers always read
            // the current master.
            get { return G.technologyMRepos.GetCivilizationMaster(this.CivilizationID); }
        }

        /// <summary>
        ///  最大レベル
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return G.technologyMRepos.GetCivilizationMaxLevel(this.CivilizationID);
            }
        }

        /// <summary>
        /// 現在の効果リスト
        /// ※ 文明画面に表示される<以下文明補正>のこと
        /// </summary>
        /// <value>文明の効果</value>
        public IList<ICivilizationEffect> GetEffects(int age)
        {
            var effectList = new List<ICivilizationEffect>();
            // Rows for this civilization and age list which effects apply and at what rate.
            var masters = G.technologyMRepos.GetCivilizationEffectAgeMaster(CivilizationID, age);
            foreach (var master in masters)
            {
                var effect = G.technologyMRepos.GetCivilizationEffectMaster(master.effect_id);
                // The effect master's rate is replaced with the rate from the age row before
                // wrapping, so one effect can show a different rate in each age.
                effect.effect_rate = master.effect_rate;
                effectList.Add(new CivilizationEffect(effect));
            }
            // Sorted by effect ID so the displayed order does not depend on the order of the
            // master rows.
            effectList.Sort((a, b) => a.ID.CompareTo(b.ID));
            return effectList;
        }

        /// <summary>
        /// 時代遷移の残り時間
        /// </summary>
        public long RemainingTimeIncreaseAge
        {
            get
            {
                // increase_age_time is an absolute time compared with the clock; past times clamp
                // to 0, e.g. target 1000 at now 1200 gives 0 rather than -200.
                return Math.Max(0, Data.increase_age_time - G.Clock.Now);
            }
        }

        /// <summary>
        /// 文明時代
        /// </summary>
        public int Age
        {
            get
            {
                // While the advance timer runs, Data.age already holds the target age, so the
                // previous one is reported; e.g. Data.age 3 with 50 remaining gives Age 2, and 3
                // once the timer ends.
                return RemainingTimeIncreaseAge > 0 ? Data.age - 1 : Data.age;
            }
        }

        /// <summary>
        /// 現在文明レベルのEXP
        /// </summary>
        /// <value>現在の文明レベルのEXP</value>
        public int CurrentLevelExp
        {
            get
            {
                return G.technologyMRepos.GetCivilizationLevelMaster(this.CivilizationID, this.Level).level_exp;
            }
        }

        /// <summary>
        /// 次の文明レベルのEXP
        /// ※最大文明レベルの場合は現在の文明レベルのEXPを返す
        /// </summary>
        /// <value>次の文明レベルのEXP</value>
        public int NextLevelExp
        {
            get
            {
                var master = G.technologyMRepos.GetCivilizationLevelMaster(this.CivilizationID, this.Level + 1);
                // At maximum level there is no next row, so the current threshold is returned and
                // NextLevelExp equals CurrentLevelExp.
                return master != null ? master.level_exp : CurrentLevelExp;
            }
        }

        /// <summary>
        /// 次の文明の時代を開始するために必要な文明レベルを取得する
        /// </summary>
        public int IncreaseAgeLevel
        {
            get
            {
                // Uses Age, which lags during the timer, so while advancing this reads the
                // requirements of the age being entered; it returns 0 when no further age exists.
                var master = G.technologyMRepos.GetCivilizationAgeMaster(this.CivilizationID, this.Age + 1);
                return master != null ? master.IncreaseAgeLevel : 0;
            }
        }

        /// <summary>
        /// 次の文明の時代を開始するために必要な資源を取得する
        /// </summary>
        public ResourceSet IncreaseAgeResource
        {
            get
            {
                var master = G.technologyMRepos.GetCivilizationAgeMaster(this.CivilizationID, this.Age + 1);
                // An empty ResourceSet stands in when there is no next age, so callers never get
                // null.
                return master != null ? master.IncreaseAgeResource : new ResourceSet();
            }
        }

        /// <summary>
        /// 次の文明の時代を開始するために必要な時間を取得する
        /// </summary>
        public int IncreaseAgePeriod
        {
            get
            {
                var master = G.technologyMRepos.GetCivilizationAgeMaster(this.CivilizationID, this.Age + 1);
                return master != null ? master.IncreaseAgePeriod : 0;
            }
        }

        /// <summary>
        /// 文明の時代を設定する
        /// </summary>
        /// <param name="ageValue"> 文明時代 </param>
        public void SetCivilizationAge(int ageValue)
        {
            // Raw setter with no range check and no objective report, unlike Level.
            Data.age = ageValue;
        }

        /// <summary>
        /// 文明の時代移行までに必要な時間を設定
        /// </summary>
        /// <param name="newTime"> 必要な時間 </param>
        public void SetIncreaseAgeTime(long newTime)
        {
            // Expects an absolute time on the same scale as G.Clock.Now, because
            // RemainingTimeIncreaseAge subtracts the clock from it.
            Data.increase_age_time = newTime;
        }

        /// <summary>
        /// Checks run in order and the first failure wins; e.g. a civilization that is not current
        /// reports NOT_CURRENT even when its level or resources are also short.
        /// </summary>
        public IncreaseAgeStatus GetIncreaseAgeStatus()
        {
            if (!this.IsCurrent)
            {
                return IncreaseAgeStatus.NOT_CURRENT;
            }

            if (RemainingTimeIncreaseAge > 0)
            {
                return IncreaseAgeStatus.AGE_INCREASING;
            }

            var nextAgeMaster = G.technologyMRepos.GetCivilizationAgeMaster(this.CivilizationID, this.Age + 1);
            if (nextAgeMaster == null)
            {
                return IncreaseAgeStatus.MAX_AGE;
            }

            // Level must reach the next age's required level; equal is enough.
            if (Level < nextAgeMaster.IncreaseAgeLevel)
            {
                return IncreaseAgeStatus.LEVEL_NOT_ENOUGH;
            }

            if (!G.city.HasResource(nextAgeMaster.IncreaseAgeResource)) //リソースが不足している場合
            {
                return IncreaseAgeStatus.RESOURCE_SHORTAGE;
            }

            return IncreaseAgeStatus.AVAILABLE;
        }

        /// <summary>
        /// True when there is no next age, because IncreaseAgeLevel is then 0.
        /// </summary>
        public bool ReachesLevelIncreaseAge
        {
            get
            {
                return this.IncreaseAgeLevel <= Level;
            }
        }

        /// <summary>
        /// With no next age this checks an empty ResourceSet, so the result then depends only on
        /// what HasResource returns for it.
        /// </summary>
        public bool HasEnoughResourcesIncreaseAge
        {
            get
            {
                return G.city.HasResource(this.IncreaseAgeResource);
            }
        }

        public int CostShortenTime
        {
            get
            {
                // Priced from the remaining advance time; unlike the training building, a
                // remaining time of 0 is passed on without a short-circuit.
                return Building.CalculateCostShortenTime(RemainingTimeIncreaseAge);
            }
        }

        /// <summary>
        /// アンロック条件を文明の解放人口、証バランス別に取得する
        /// </summary>
        public IList<IConditionCivilizationUnlock> ConditionsToUnock
        {
            get
            {
                // The civilization ID is cast to CivilizationType, so the two are expected to
                // share numeric values.
                return G.playerCivilization.GetConditionsToUnock((CivilizationType)this.CivilizationID);
            }
        }

        /// <summary>
        /// 現在の文明かどうか
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return G.city.CurrentCivilizationId == this.CivilizationID;
            }
        }

        /// <summary>
        /// 文明が切替可能であるかどうか
        /// </summary>
        public bool IsLocked
        {
            get
            {
                var status = G.playerCivilization.GetChangeCivilizationStatus(CivilizationID);
                // Only the LOCKED status counts as locked; every other status, even one that
                // forbids switching, makes IsUnlocked true.
                return status == ChangeCivilizationStatus.LOCKED;
            }
        }

        public bool IsUnlocked
        {
            get
            {
                return !IsLocked;
            }
        }

        public bool CanChange
        {
            get
            {
                // The civilization already in use can never be switched to, whatever its status.
                if (this.IsCurrent)
                {
                    return false;
                }

                //文明切替施設や文明遷移中など状態からの判定
                var status = G.playerCivilization.GetChangeCivilizationStatus(CivilizationID);
                return status == ChangeCivilizationStatus.AVAILABLE;
            }
        }

        public bool CanEvolve
        {
            get
            {
                if (!this.IsCurrent)
                {
                    return false;
                }

                // Only AVAILABLE, the outcome reached after every check in GetIncreaseAgeStatus
                // passes, allows evolving.
                return GetIncreaseAgeStatus() == IncreaseAgeStatus.AVAILABLE;
            }
        }

        /// <summary>
        /// Returns true as soon as one technology qualifies: its age equals toAge, it is neither an
        /// age-unlock nor a campaign technology, it has a row for this civilization, and no other
        /// civilization it belongs to has already reached its age.
        /// </summary>
        public bool HasNewTechnologyByAdvancingAge(int toAge)
        {
            // 0 と 1はそもそも生まれながらに知っていることしか登場しない
            if (toAge <= 1)
            {
                return false;
            }

            // その時代で解禁される他文明テクノロジーが存在しているかどうか
            foreach (var t in G.technologyMRepos.GetTechnologyMastersAvailable())
            {
                if (t.Age != toAge)
                {
                    continue;
                }

                if (t.IsAgeUnlockTechnology)
                {
                    // 時代解放専用テクノはそもそも表示しない。
                    continue;
                }

                if (t.IsCampaignTechnology)
                {
                    continue;
                }

                // A technology needs a technology-civilization row for this civilization to count
                // as unlocked by this civilization's advance.
                if (G.technologyMRepos.GetTechnologyCivilizationMaster(t.technology_m_id,CivilizationID) == null)
                {
                    // 自文明の時代進化により解放されるわけではないテクノロジー
                    continue;
                }


                ////////////////////////////////
                // 自分の文明以外の項目は、塩漬け。
                var mustBeJammed = false; // 自分以外のところは、塩漬け対象。
                foreach (var cv in t.BelongsToCivilizationMasters)
                {
                    if (cv.ID == CivilizationID)
                    {
                        // マスタを再利用しているので、
                        // 自分の文明データと合致してしまった場合、
                        // 塩漬け判定すると
                        // 時代遷移直後に自分のポップアップが出てきてしまう。
                        continue;
                    }

                    // テクノロジーが属すそれ以外の文明を探る。
                    var nextCv = G.playerCivilization.GetCivilization(cv.civilization_m_id);

                    // Another owning civilization already at or past the technology's age has made
                    // it available before; e.g. technology age 3 and another civilization at age 3
                    // marks it jammed and it is skipped.
                    if (t.Age <= nextCv.Age)
                    {
                        // テクノロジーが属すその文明は、
                        // 自文明の時代進化により解放されるわけではないのに、
                        // 自文明より時代進んでしまっている。
                        mustBeJammed = true;
                        break;
                    }
                }

                if (mustBeJammed)
                {
                    // 自文明の時代進化により解放されるわけではないテクノロジー
                    continue;
                }

                // The first surviving technology settles the answer, so the order of the master
                // list does not change the result.
                return true;
            }

            return false;
        }

        #region 文明レベルアップ

        /// <summary>
        /// 次のレベルの文明情報を返す
        /// 最大レベルならnull
        /// </summary>
        public CivilizationLevelMaster NextCivilizationLevelMaster
        {
            get
            {
                // Null at maximum level; AddCivilizationExp stops on that null.
                return G.technologyMRepos.GetCivilizationLevelMaster(this.CivilizationID, this.Level + 1);
            }
        }

        /// <summary>
        /// 文明ポイントを加算
        /// </summary>
        public void AddCivilizationExp(int exp)
        {
            // Zero or negative experience leaves Exp and Level unchanged, because the loop body
            // never runs.
            while (exp > 0)
            {
                var next = NextCivilizationLevelMaster;
                // At maximum level any leftover experience is dropped and Exp stays at the last
                // threshold.
                if (next == null)
                {
                    // 最大レベルに達していた
                    break;
                }

                // Exp and the level_exp thresholds are cumulative totals; e.g. Exp 100, next
                // threshold 150 then 250, adding 200 gives level up at 150, another at 250 with 50
                // left, and Exp 300 if the following threshold is above 300.
                if (Exp + exp < next.level_exp)
                {
                    // レベルアップには満たない
                    Exp += exp;
                    exp = 0;
                }
                else
                {
                    // 次のレベルへ (1レベルずつレベルアップしていく)

                    exp -= next.level_exp - Exp;
                    Exp = next.level_exp;
                    // Raising one level per pass makes the Level setter report each intermediate
                    // level, not just the final one.
                    Level += 1;

                    // The civilization_point of every level passed is credited, so a multi-level
                    // gain credits the points of each level in turn.
                    G.playerService.ObtainedCivilizationPoint += next.civilization_point;
                }
            }
        }

        #endregion

        /// <summary>
        /// 文明が最大レベルかどうか
        /// </summary>
        /// <value>最大レベルかどうか</value>
        public bool IsMaxLevel
        {
            // A Level above the master maximum also counts as maximum.
            get { return this.Level >= this.MaxLevel ? true : false; }
        }
    }
}

/*
 * Manages timed stat buffs, debuffs and status ailments on a unit. BuffStatus keeps a list of Buff
 * objects for each SkillStateChangeTarget. Adding a buff force-ends the same source's active buff
 * on that target, Update counts all buffs down, and each buff calls the removal callback it was
 * given when it ends. Queries treat a buff as active while its TimeLimit is positive, combine
 * active values as offsets from the permillion neutral value, and block actions while certain
 * ailments are active.
 */
using System;
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public class Buff {
        /// <summary>
        /// The debuff and ailment flags are computed once here from target and value.
        /// </summary>
        public Buff(string userModelKey, string graphicName, SkillStateChangeTarget target, SkillEffectType effectType, int value, float timeLimit, bool infinity, Action<Buff> onInvalid)
        {
            this.UserModelKey = userModelKey;
            this.GraphicName = graphicName;

            this.BuffTarget = target;
            this.BuffEffectType = effectType;
            this.BuffValue = value;
            this.TimeLimit = timeLimit;
            this.IsDebuff = DebuffCheck(target, value);
            this.IsStatusAilments = StatusAilmentsCheck(target);
            this.IsInfinity = infinity;
            this.onInvalid = onInvalid;
        }

        public string UserModelKey
        {
            get;
            private set;
        }

        public string GraphicName
        {
            get;
            private set;
        }

        public float TimeLimit
        {
            get;
            private set;
        }
        public SkillEffectType BuffEffectType
        {
            get;
            private set;
        }
        public SkillStateChangeTarget BuffTarget
        {
            get;
            private set;
        }
        public int BuffValue
        {
            get;
            private set;
        }
        public bool IsDebuff
        {
            get;
            private set;
        }
        public bool IsStatusAilments
        {
            get;
            private set;
        }
        public bool IsInfinity
        {
            get;
            private set;
        }

        /// <summary>
        /// An infinite buff ignores an unforced call. Otherwise the time is zeroed, and the
        /// callback fires if time was left or the call is forced, so a forced call on an expired
        /// buff reports it again.
        /// </summary>
        public void Invalid(bool isForce = false) {
            if (IsInfinity && !isForce)
            {
                return;
            }
            if (this.TimeLimit > 0 || isForce)
            {
                this.TimeLimit = 0.0f;
                OnInvalid();
            }
        }

        /// <summary>
        /// The callback fires once, on the step that takes TimeLimit from positive to zero or
        /// below. Infinite buffs never count down, so they stay active only if they were created
        /// with a positive timeLimit.
        /// </summary>
        public void Update(float elapsedTime)
        {
            if (IsInfinity)
            {
                return;
            }
            if (this.TimeLimit > 0)
            {
                this.TimeLimit -= elapsedTime;
                if (this.TimeLimit <= 0)
                {
                    OnInvalid();
                }
            }
        }

        private Action<Buff> onInvalid;
        private void OnInvalid()
        {
            if (this.onInvalid != null)
            {
                this.onInvalid(this);
            }
        }

        /// <summary>
        /// Stat targets count as debuffs below the neutral permillion value; for example, 800000 is
        /// a debuff and 1200000 a buff. Ailment targets are always debuffs, and any other target
        /// never is.
        /// </summary>
        private bool DebuffCheck(SkillStateChangeTarget target, int value) {
            switch (target)
            {
                case SkillStateChangeTarget.attack_power:
                case SkillStateChangeTarget.attack_speed:
                case SkillStateChangeTarget.defence:
                case SkillStateChangeTarget.move_speed:
                    return value < Permillion.MILLION;
                case SkillStateChangeTarget.escape:
                case SkillStateChangeTarget.stun:
                case SkillStateChangeTarget.stop_moving:
                case SkillStateChangeTarget.slow:
                case SkillStateChangeTarget.poison:
                case SkillStateChangeTarget.confuse:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the same ailment set as the always-debuff targets in DebuffCheck.
        /// </summary>
        private bool StatusAilmentsCheck(SkillStateChangeTarget target) {
            switch (target)
            {
                case SkillStateChangeTarget.escape:
                case SkillStateChangeTarget.stun:
                case SkillStateChangeTarget.stop_moving:
                case SkillStateChangeTarget.slow:
                case SkillStateChangeTarget.poison:
                case SkillStateChangeTarget.confuse:
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BuffStatus
    {
        /// <summary>
        /// Callbacks for added and ended buffs. onBuffRemove is captured by each buff when it is
        /// created, so reassigning it later does not affect buffs already added.
        /// </summary>
        public Action<Buff> onBuffAdd;
        public Action<Buff> onBuffRemove;

        private Dictionary<SkillStateChangeTarget, List<Buff>> buffs = new Dictionary<SkillStateChangeTarget, List<Buff>>();
        
        /// <summary>
        /// Creates the buff with onBuffRemove as its end callback and stores it through the private
        /// AddBuff overload.
        /// </summary>
        public Buff AddBuff(string userModelKey, string graphicName, SkillStateChangeTarget target, SkillEffectType effectType, int effectValue, float effectTime, bool infinity = false) {
            Buff buff = new Buff(userModelKey, graphicName, target, effectType, effectValue, effectTime, infinity, onBuffRemove);
            return AddBuff(buff);
        }

        public void RecoveryDebuff()
        {
            foreach (KeyValuePair<SkillStateChangeTarget, List<Buff>> kvp in this.buffs)
            {
                foreach (Buff buff in kvp.Value)
                {
                    if (buff.IsDebuff)
                    {
                        // An unforced Invalid leaves infinite debuffs running. For timed ones
                        // Invalid already calls onBuffRemove, so the call below skips them;
                        // infinite ones stay running and are not reported.
                        buff.Invalid(false);
                        if (onBuffRemove != null && !buff.IsInfinity && buff.TimeLimit > 0)
                        {
                            onBuffRemove(buff);
                        }
                    }
                }
            }
        }

        public void Clear() {
            buffs.Clear();
        }

        public bool ExistBuff(SkillStateChangeTarget target)
        {
            List<Buff> list;
            if (!this.buffs.TryGetValue(target, out list))
            {
                return false;
            }
            // Scans from the newest entry; any buff with time left makes the target active.
            for (int i = list.Count - 1; i >=0 ; i--)
            {
                Buff buff = list[i];
                if (buff.TimeLimit > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts at the neutral value and adds each active buff's offset; for example, 1200000 and
        /// 900000 give 1000000 + 200000 - 100000 = 1100000. Returns the neutral value when the
        /// target has no list.
        /// </summary>
        public int GetBuffValue(SkillStateChangeTarget target)
        {
            int defaultValue = Permillion.MILLION;
            List<Buff> list;
            if (!this.buffs.TryGetValue(target, out list))
            {
                return defaultValue;
            }
            // Iterates backward so that RemoveAt does not shift entries not yet visited; expired
            // buffs are pruned here.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Buff buff = list[i];
                if (buff.TimeLimit > 0)
                {
                    defaultValue += (buff.BuffValue - Permillion.MILLION);
                }
                else
                {
                    list.RemoveAt(i);
                }
            }
            return defaultValue;
        }

        public List<Buff> GetBuffList() {
            List<Buff> result = new List<Buff>();
            // Copies only the dictionary; the per-target lists are shared. Expired buffs are
            // skipped but not removed.
            Dictionary<SkillStateChangeTarget, List<Buff>> temp = new Dictionary<SkillStateChangeTarget, List<Buff>>(this.buffs);
            foreach (KeyValuePair<SkillStateChangeTarget, List<Buff>> kvp in temp)
            {
                foreach (Buff buff in kvp.Value)
                {
                    if (buff.TimeLimit > 0)
                    {
                        result.Add(buff);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts every buff down; ended buffs stay in their lists until GetBuffValue prunes them.
        /// </summary>
        public void Update(float elapsedTime) {
            foreach (KeyValuePair<SkillStateChangeTarget, List<Buff>> kvp in this.buffs)
            {
                foreach (Buff buff in kvp.Value)
                {
                    buff.Update(elapsedTime);
                }
            }
        }

        /// <summary>
        /// Stun, confuse and escape block operations; slow and poison block none of the four checks
        /// below.
        /// </summary>
        public bool CanOperations() {
            if (this.ExistBuff(SkillStateChangeTarget.stun)
                || this.ExistBuff(SkillStateChangeTarget.confuse)
                || this.ExistBuff(SkillStateChangeTarget.escape))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stun or stop_moving blocks movement.
        /// </summary>
        public bool CanMove()
        {
            if (this.ExistBuff(SkillStateChangeTarget.stun)
                || this.ExistBuff(SkillStateChangeTarget.stop_moving))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only stun or escape blocks attacks, so a confused unit can still attack.
        /// </summary>
        public bool CanAttack()
        {
            if (this.ExistBuff(SkillStateChangeTarget.stun)
                || this.ExistBuff(SkillStateChangeTarget.escape))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any of stun, stop_moving, confuse or escape blocks skills.
        /// </summary>
        public bool CanUseSkill()
        {
            if (this.ExistBuff(SkillStateChangeTarget.stun)
                || this.ExistBuff(SkillStateChangeTarget.stop_moving)
                || this.ExistBuff(SkillStateChangeTarget.confuse)
                || this.ExistBuff(SkillStateChangeTarget.escape))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Buffs from different sources stack on a target. An active buff from the same source is
        /// force-ended, which fires its removal callback, before the new one is appended; the ended
        /// entry stays in the list until it is pruned.
        /// </summary>
        private Buff AddBuff(Buff addBuff) {
            List<Buff> list;
            if (this.buffs.TryGetValue(addBuff.BuffTarget, out list))
            {
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    Buff buff = list[i];
                    if (buff.UserModelKey == addBuff.UserModelKey && buff.TimeLimit > 0)
                    {
                        buff.Invalid(isForce: true);
                    }
                }
                list.Add(addBuff);
            }
            else
            {
                list = new List<Buff>();
                list.Add(addBuff);
                this.buffs.Add(addBuff.BuffTarget, list);
            }
            // onBuffAdd fires after the buff is stored, both when the target already had a list
            // and when a new list was created.
            if (this.onBuffAdd != null && addBuff != null)
            {
                this.onBuffAdd(addBuff);
            }

            return addBuff;
        }
    }
}

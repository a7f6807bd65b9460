/*
 * Tracks timed skill side effects, with at most one per stat target. AddEffectSkillStatus stores
 * an AddEffectSkill for each SkillStateChangeTarget and decides in AddSkill whether a new effect
 * replaces the stored one. Update counts each effect down, and expired effects are removed only
 * when GetSkillList is read. An effect stays live while its remaining time is positive or it is
 * flagged infinite.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// One effect instance. Apart from the read-only TargetTypes list, its state changes only
    /// through Invalid and Update, and both of them only lower TimeLimit.
    /// </summary>
    public class AddEffectSkill {

        /// <summary>
        /// Holds the list reference passed to the constructor, not a copy, so later changes by the
        /// caller show here.
        /// </summary>
        public readonly List<SkillTargetType> TargetTypes;

        public AddEffectSkill(SkillStateChangeTarget target,
                              SkillEffectType effectType,
                              int rate,
                              int addEffectValue,
                              int addEffectTime,
                              float timeLimit,
                              bool infinity,
            List<SkillTargetType> targetTypes) {
            AddEffectTarget = target;
            BuffEffectType = effectType;
            Rate = rate;
            AddEffectValue = addEffectValue;
            AddEffectTime = addEffectTime;
            TimeLimit = timeLimit;
            IsInfinity = infinity;
            TargetTypes = targetTypes;
        }

        public bool IsInfinity
        {
            get;
            private set;
        }
        public float TimeLimit
        {
            get;
            private set;
        }

        public int Rate
        {
            get;
            private set;
        }

        public int AddEffectValue
        {
            get;
            private set;
        }
        public int AddEffectTime
        {
            get;
            private set;
        }
        public SkillStateChangeTarget AddEffectTarget
        {
            get;
            private set;
        }
        public SkillEffectType BuffEffectType
        {
            get;
            private set;
        }
        /// <summary>
        /// An infinite effect is valid whatever its TimeLimit. Any other effect turns invalid once
        /// TimeLimit reaches zero or below; for example, 0.5 left followed by Update(0.7) gives
        /// -0.2 and the effect is invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.TimeLimit > 0 || IsInfinity;
            }
        }
        /// <summary>
        /// Ends the effect by zeroing TimeLimit. An infinite effect ignores an unforced call, and
        /// because IsValid also checks IsInfinity, it still reads as valid after a forced call.
        /// </summary>
        public void Invalid(bool isForce = false)
        {
            if (this.IsInfinity && !isForce)
            {
                return;
            }
            this.TimeLimit = 0.0f;
        }

        /// <summary>
        /// Infinite effects never count down. Expired effects are not decremented further, so
        /// TimeLimit stops at the first value at or below zero.
        /// </summary>
        public void Update(float elapsedTime)
        {
            if (this.IsInfinity)
            {
                return;
            }
            if (this.TimeLimit > 0) {
                this.TimeLimit -= elapsedTime;
            }
        }

    }

    public class AddEffectSkillStatus
    {
        /// <summary>
        /// Keyed by stat target, so two effects on the same stat never exist at once.
        /// </summary>
        private Dictionary<SkillStateChangeTarget, AddEffectSkill> skills = new Dictionary<SkillStateChangeTarget, AddEffectSkill>();

        /// <summary>
        /// Keeps one effect per target. A new effect replaces a still valid stored one only when its
        /// AddEffectValue is strictly higher, so an equal or weaker value is dropped even if it
        /// would last longer.
        /// </summary>
        public void AddSkill(SkillStateChangeTarget target,
                              SkillEffectType effectType,
                              int rate,
                              int addEffectValue,
                              int addEffectTime,
                              float timeLimit,
                              bool infinity,
            List<SkillTargetType> targetTypes)
        {
            // An effect that would already be invalid when stored is dropped instead.
            if (timeLimit <= 0 && infinity == false)
            {
                return;
            }
            if (this.skills.ContainsKey(target))
            {
                AddEffectSkill skill;
                if (!this.skills.TryGetValue(target, out skill))
                {
                    return;
                }
                // An expired stored entry is always replaced, whatever its value.
                if (!skill.IsValid || skill.AddEffectValue < addEffectValue)
                {
                    this.skills[target] = new AddEffectSkill(target, effectType, rate, addEffectValue, addEffectTime, timeLimit, infinity, targetTypes);
                }
            }
            else
            {
                this.skills.Add(target, new AddEffectSkill(target, effectType, rate, addEffectValue, addEffectTime, timeLimit, infinity, targetTypes));
            }
        }
        public void Clear() {
            this.skills.Clear();
        }
        /// <summary>
        /// Returns only valid effects and, as a side effect, removes expired ones from the store.
        /// </summary>
        public List<AddEffectSkill> GetSkillList()
        {
            List<AddEffectSkill> result = new List<AddEffectSkill>();
            // Iterates a copy because removing from skills while enumerating it would throw
            // InvalidOperationException.
            Dictionary<SkillStateChangeTarget, AddEffectSkill> temp = new Dictionary<SkillStateChangeTarget, AddEffectSkill>(this.skills);
            foreach (AddEffectSkill skill in temp.Values)
            {
                if (skill.IsValid)
                {
                    result.Add(skill);
                }
                else
                {
                    this.skills.Remove(skill.AddEffectTarget);
                }
            }
            return result;
        }

        /// <summary>
        /// Counts every stored effect down; infinite effects ignore the call. Nothing is removed
        /// here.
        /// </summary>
        public void Update(float elapsedTime)
        {
            foreach (AddEffectSkill skill in this.skills.Values)
            {
                skill.Update(elapsedTime);
            }
        }
    }
}

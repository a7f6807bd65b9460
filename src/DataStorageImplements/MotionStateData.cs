/*
 * Wraps motion master rows as read-only objects for animation states and the events timed on them.
 * A state fetches its events from the motion event repository each time EventDatas is read. Each
 * class checks its own required fields in Validate. Event subclasses add sound, effect and
 * thrown-effect fields and turn nullable master columns into defaults: 0 for numbers, false for
 * flags, and an identity rotation.
 */
using System.Collections.Generic;
using DataModel;
using DataModelImplements;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// One animation state of a motion: its clip and the events timed on it.
    /// </summary>
    public class MotionStateData : IMotionStateData
    {
        /// <summary>
        /// Every property reads straight from this row.
        /// </summary>
        private readonly MotionStateMaster master;

        public MotionStateData(MotionStateMaster master)
        {
            this.master = master;
        }

        public string StateName { get { return master.state_name; } }

        public string ClipName { get { return master.clip_name; } }

        public string ClipPath { get { return master.clip_path; } }

        /// <summary>
        /// Not cached: each read asks G.motionEventMRepos again with the master row.
        /// </summary>
        public IList<IMotionStateEventData> EventDatas { get { return G.motionEventMRepos.GetDataFromEventRelation(master); } }

        public bool Validate()
        {
            // A state needs both a name and a clip; the clip path is not checked.
            return !string.IsNullOrEmpty(StateName) && !string.IsNullOrEmpty(ClipName);
        }
    }

    /// <summary>
    /// An event at a time of an animation state; the function named is called with the extra text.
    /// </summary>
    public class MotionStateEventData : IMotionStateEventData
    {
        protected readonly MotionStateEventMaster master;

        public MotionStateEventData(MotionStateEventMaster master, string stateName)
        {
            this.master = master;
            // The state name is passed in by the caller, not read from the event row.
            StateName = stateName;
        }

        public string Type { get { return master.type; } }

        public float Time { get { return master.time; } }

        public string FunctionName { get { return master.function_name; } }

        public string Extra { get { return master.extra; } }

        public string StateName { get; private set; }

        public virtual bool Validate()
        {
            // A time of 0 is valid; only a negative time or a missing type fails.
            return !string.IsNullOrEmpty(Type) && Time >= 0;
        }

        protected float[] Vector(float? x, float? y, float? z)
        {
            // A missing component becomes 0, so a row with only x set to 2 gives [2, 0, 0].
            return new float[] { x ?? 0f, y ?? 0f, z ?? 0f };
        }
    }

    public class MotionStateSoundEventData : MotionStateEventData, IMotionStateSoundEventData
    {
        public MotionStateSoundEventData(MotionStateEventMaster master, string stateName) : base(master, stateName)
        {
        }

        public string EventName { get { return master.event_name; } }

        public override bool Validate()
        {
            // A sound event also needs an event name.
            return base.Validate() && !string.IsNullOrEmpty(EventName);
        }
    }

    public class MotionStateEffectEventData : MotionStateEventData, IMotionStateEffectEventData
    {
        public MotionStateEffectEventData(MotionStateEventMaster master, string stateName) : base(master, stateName)
        {
        }

        /// <summary>
        /// A null effect type reads as 0.
        /// </summary>
        public int EffectType { get { return master.effect_type ?? 0; } }

        public string AssetPath { get { return master.asset_path; } }

        public string NodeName { get { return master.node_name; } }

        public float[] Position { get { return Vector(master.position_x, master.position_y, master.position_z); } }

        /// <summary>
        /// Missing scale components become 0, not 1, so a row with no scale gives [0, 0, 0].
        /// </summary>
        public float[] Scale { get { return Vector(master.scale_x, master.scale_y, master.scale_z); } }

        /// <summary>
        /// Components are ordered x, y, z, w, and a missing w defaults to 1, so an empty row gives
        /// the identity rotation [0, 0, 0, 1].
        /// </summary>
        public float[] Rotation { get { return new float[] { master.rotate_x ?? 0f, master.rotate_y ?? 0f, master.rotate_z ?? 0f, master.rotate_w ?? 1f }; } }

        public override bool Validate()
        {
            // An effect event also needs an asset path.
            return base.Validate() && !string.IsNullOrEmpty(AssetPath);
        }
    }

    /// <summary>
    /// Adds nothing to the base event, so the base Validate rules apply.
    /// </summary>
    public class MotionStateActionEventData : MotionStateEventData
    {
        public MotionStateActionEventData(MotionStateEventMaster master, string stateName) : base(master, stateName)
        {
        }
    }

    /// <summary>
    /// An effect thrown from the unit (or its weapon) at the target.
    /// </summary>
    public class MotionStateThrowEffectEventData : MotionStateEventData, IMotionStateThrowEffectEventData
    {
        /// <summary>
        /// There is no Validate override, so only the base type and time checks apply and no asset
        /// path is required.
        /// </summary>
        public MotionStateThrowEffectEventData(MotionStateEventMaster master, string stateName) : base(master, stateName)
        {
        }

        public int EffectType { get { return master.effect_type ?? 0; } }

        /// <summary>
        /// A null flag reads as false.
        /// </summary>
        public bool IsWeaponEffect { get { return master.is_weapon_effect ?? false; } }

        public int ThrowEffectType { get { return master.throw_effect_type ?? 0; } }

        public string NodeName { get { return master.node_name; } }

        public float[] Position { get { return Vector(master.position_x, master.position_y, master.position_z); } }

        public float[] Scale { get { return Vector(master.scale_x, master.scale_y, master.scale_z); } }

        /// <summary>
        /// Same defaults as the effect event: missing x, y and z become 0 and a missing w becomes
        /// 1.
        /// </summary>
        public float[] Rotation { get { return new float[] { master.rotate_x ?? 0f, master.rotate_y ?? 0f, master.rotate_z ?? 0f, master.rotate_w ?? 1f }; } }
    }
}

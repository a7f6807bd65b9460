using UnityEngine;

namespace Battle
{
    /// <summary>The order to bring the battle camera over a place of the field.</summary>
    public class CameraMoveForTargetCommand : BasicCommand
    {
        /// <summary>How long the camera takes to get there, in milliseconds.</summary>
        public enum MoveTime
        {
            Immediate = 0,
        }

        private readonly Vector3 target;
        private readonly MoveTime time;

        public CameraMoveForTargetCommand(Vector3 target, MoveTime time)
            : base(null)
        {
            this.target = target;
            this.time = time;
        }

        public override void Execute()
        {
            var camera = Camera.main != null ? Camera.main.GetComponent<BattleCamera>() : null;
            if (camera != null)
            {
                camera.MoveForTarget(target, (int)time);
            }
        }
    }
}

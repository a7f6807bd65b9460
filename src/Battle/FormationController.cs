using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Lays a hero's soldiers out in rows behind him and holds the formation's speed and attack state.
    /// </summary>
    public class FormationController : MonoBehaviour
    {
        private const int RowLength = 5;

        private const float Spacing = 1f;

        public int soldiersNum;

        public bool IsAttacking { get; set; }

        public bool IsGroupAttacking { get; set; }

        public bool IsSingleAttacking { get; set; }

        public double Speed { get; private set; }

        public void Setup(int soldierNum, double speed)
        {
            soldiersNum = soldierNum;
            SetSpeed(speed);
        }

        public void SetSpeed(double speed)
        {
            Speed = speed;
        }

        /// <summary>The world position of the soldier of this index: rows of five, centred, behind the hero.</summary>
        public Vector3 GetSoldierPosition(int index)
        {
            int row = index / RowLength;
            int column = index % RowLength;
            int inRow = Mathf.Min(RowLength, soldiersNum - row * RowLength);
            float x = (column - (Mathf.Max(inRow, 1) - 1) * 0.5f) * Spacing;
            float z = -(row + 1) * Spacing;
            return transform.TransformPoint(new Vector3(x, 0f, z));
        }
    }
}

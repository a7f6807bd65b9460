using System;

namespace Battle.AI
{
    /// <summary>Helpers of the battle AI's tasks.</summary>
    public static class BattleAIUtility
    {
        /// <summary>Compares the value with the one set on a task, in the way the task asks.</summary>
        public static bool Compare<T>(T value, T target, BattleAIDefine.CompareType type) where T : IComparable<T>
        {
            int result = value.CompareTo(target);
            switch (type)
            {
                case BattleAIDefine.CompareType.equal:
                    return result == 0;
                case BattleAIDefine.CompareType.notEqual:
                    return result != 0;
                case BattleAIDefine.CompareType.greaterEqual:
                    return result >= 0;
                case BattleAIDefine.CompareType.greaterThan:
                    return result > 0;
                case BattleAIDefine.CompareType.lessEqual:
                    return result <= 0;
                case BattleAIDefine.CompareType.lessThan:
                    return result < 0;
                default:
                    return false;
            }
        }
    }
}

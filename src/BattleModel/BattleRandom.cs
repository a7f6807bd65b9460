/*
 * Holds one shared random source for battle: Initialize creates a System.Random once and keeps it
 * on later calls, and until then both helpers return fixed fallback values.
 */
using System;

namespace BattleModel
{
  /// <summary>
  /// 戦闘内で利用する乱数
  /// </summary>
  public static class BattleRandom
  {
    private static Random random;

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
      if(random == null)
      {
        random = new Random();
      }
    }

    /// <summary>
    /// 指定した確率で有効か抽選する
    /// </summary>
    /// <param name="value">有効になる確率 DataModel.Permillion.MILLION で判定</param>
    /// <returns></returns>
    public static bool ProbabilityCheck(int value)
    {
      if(random == null)
      {
        return false;
      }

      if(value <= 0)
      {
        return false;
      }

      if(value >= DataModel.Permillion.MILLION)
      {
        return true;
      }

      // A value of a quarter of MILLION gives 0.25, and the check passes when NextDouble, which
      // lies in [0, 1), falls below it.
      var per = (double)value / (double)DataModel.Permillion.MILLION;
      var rand = random.NextDouble();
      return per > rand;
    }

    /// <summary>
    /// 指定した範囲でランダムな値を返す
    /// </summary>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public static int Range(int min, int max)
    {
      if(random == null)
      {
        return 0;
      }

      if(min == max)
      {
        return min;
      }

      // Random.Next excludes max and throws when min is greater than max. The equality check above
      // returns min directly, so Range(3, 3) gives 3.
      return random.Next(min, max);
    }
  }
}

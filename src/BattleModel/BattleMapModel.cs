using DataModel;
using Sisters;
using UnityEngine;

namespace BattleModel
{
  /// <summary>
  /// 戦闘内MapObject配置フラグ
  /// </summary>
  public static class BattleMapModel
  {
    #region Property
    /// <summary>
    /// マスのX数
    /// </summary>
    public static int MapMassWidth
    {
      get; private set;
    }

    /// <summary>
    /// マスのZ数
    /// </summary>
    public static int MapMassHeight
    {
      get; private set;
    }

    /// <summary>
    /// 索敵範囲のX数
    /// </summary>
    public static int EyesightMassWidth
    {
      get; private set;
    }

    /// <summary>
    /// 索敵範囲のZ数
    /// </summary>
    public static int EyesightMassHeight
    {
      get; private set;
    }
    #endregion

    /// <summary>
    /// 戦闘モデルを初期化
    /// </summary>
    public static void Initialize()
    {
      // One map cell is 10 world units; the integer cast drops any partial cell, e.g. a width of
      // 255 gives 25 cells.
      MapMassWidth = (int)(BattleCondition.MapWidth / 10.0f);
      MapMassHeight = (int)(BattleCondition.MapHeight / 10.0f);

      // Eyesight is an eighth of the cell count, rounded, e.g. 25 cells gives Round(3.125) = 3.
      EyesightMassWidth = (int)System.Math.Round(MapMassWidth / 8.0f); //8.0 = マス2.5、中心から1角で10
      EyesightMassHeight = (int)System.Math.Round(MapMassHeight / 8.0f);
    }

    /// <summary>
    /// 戦闘マス目数値から座標に変換
    /// </summary>
    /// <param name="indexX"></param>
    /// <param name="indexZ"></param>
    /// <returns></returns>
    public static Vector3 IndexToPosition(int indexX, int indexZ)
    {
      // Z is flipped so that index 0 maps to the far edge, e.g. height 25 and indexZ 0 gives z =
      // 240.
      return new Vector3(indexX * 10.0f, 
        0, 
        (BattleMapModel.MapMassHeight - 1 - indexZ) * 10.0f);
    }
  }
}

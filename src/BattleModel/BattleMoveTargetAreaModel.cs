/*
 * Marks a movement goal on the map. InitialPlacement creates one area per move-point placement.
 * Each Step checks every hero in the shared hero list and sends a win/lose move event the first
 * time a hero comes near the area's centre. Each area keeps, per group, the heroes it has already
 * counted, so no hero triggers the same area twice.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DataModel;
using Sisters;
using Battle;

namespace BattleModel
{
  /// <summary>
  /// 戦闘内モデルクラス 移動目標位置
  /// </summary>
  public class BattleMoveTargetAreaModel : BattleBasicModel
  {
    /// <summary>
    /// 通過した軍団IDの管理マップ
    /// </summary>
    private Dictionary<int, List<BattleHeroModel>> PassedThroughMap = new Dictionary<int, List<BattleHeroModel>>();

    public BattleMoveTargetAreaModel():base(InvalidGroupId)
    {
      // Each new area overwrites this static, so with several areas TargetArea refers to the one
      // created last.
      TargetArea = this;
    }

    #region property
    /// <summary>
    /// 最後に生成された移動目標エリアを返す
    /// </summary>
    public static BattleMoveTargetAreaModel TargetArea
    {
      get;
      private set;
    }

    /// <summary>
    /// エリアの中心座標を返す
    /// </summary>
    public override Vector3 CenterPosition
    {
      get
      {
        float halfSize = 40.0f;//エリアの半分の大きさ
        // Position is the area's corner, so the centre lies 40 units along x and z from it.
        return Position + new Vector3(halfSize, 0, halfSize);
      }
    }
    #endregion

    /// <summary>
    /// 出陣時のエリアを生成
    /// </summary>
    public static void InitialPlacement()
    {
      List<BattleMapObjectPlacement> areaList = 
        BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.MovePoint);

      if(areaList != null)
      {
        foreach(var area in areaList)
        {
          var model = new BattleMoveTargetAreaModel();
          model.Position = area.Position;
          MoveTargetArea.Create(model);
        }
      }
    }

    /// <summary>
    /// ステップ
    /// </summary>
    /// <param name="elapsedTime"></param>
    protected override void Step(float elapsedTime)
    {
      var modelList = BattleHeroModel.HeroModels;
      for(int i = 0,  count = modelList.Count; i < count; i++)
      {
        var model = modelList[i];
        if(model == null)
        {
          continue;
        }

        List<BattleHeroModel> heroList = null;
        // A group's list is created the first time one of its heroes is seen.
        if(!PassedThroughMap.TryGetValue(model.GroupId, out heroList))
        {
          heroList = new List<BattleHeroModel>();
          PassedThroughMap.Add(model.GroupId, heroList);
        }

        if(heroList.Contains(model))
        {
          continue;
        }

        //軍団がエリア内に入った時、イベント送信
        float distance = Vector3.SqrMagnitude(CenterPosition - model.Position);
        // Squared distance against 1600 (40²) avoids a square root and makes the zone a circle of
        // radius 40. A hero 30 units off in both x and z gives 1800 and is still outside.
        if(distance <= 1600.0f)
        {
          heroList.Add(model);
          var type = CampaignTargetType.enemy_squad;
          if(BattleModel.BattleMainModel.Instance.IsPlayerGroup(model.GroupId))
          {
            type = CampaignTargetType.player_squad;
          }
          BattleWinLoseConditionModel.SendEvent(type, CampaignActionType.move, 1, this, null);
        }
      }
    }
  }
}

/*
 * Shows a reserved move or move-attack point. Create adds this component to a new GameObject,
 * links the model, places the object at the model's center and moves it to the Building layer.
 * CreateTargetEffect attaches the target effect once, and DestroyDisplayObject disposes that
 * effect before destroying the GameObject.
 */
using System;
using UnityEngine;
using DataModel;
using BattleModel;

namespace Battle
{
    /// <summary>
    /// 移動予約地点、移動攻撃予約オブジェクトクラス
    /// </summary>
    public class MoveTargetArea : DisplayObject
    {
        public static GameObject Create(BattleMoveTargetAreaModel battleModel)
        {
            GameObject obj = new GameObject();
            MoveTargetArea view = GetSpecifiedComponent<MoveTargetArea>(obj);

            view.SetParent(obj);
            view.LinkDataModel(battleModel);
            obj.transform.localPosition = view.ModelAdaptor.CenterPosition;

            Utility.SetLayerRecursively(obj, LayerConst.Building);

            return obj;
        }

        public void DestroyDisplayObject()
        {
            // The effect is disposed first so nothing in the pool stays tied to the destroyed
            // object.
            if(CampaignTargetEffect != null)
            {
                CampaignTargetEffect.Delete();
                CampaignTargetEffect = null;
            }

            // ヒエラルキーから破棄
            UnityEngine.Object.Destroy(gameObject);
        }

        public override void CreateTargetEffect()
        {
            // 既に生成済みの場合は何もしない
            if (CampaignTargetEffect != null)
            {
                return;
            }

            // The effect sits at the object's own position with unit scale.
            BattleTargetEffect effect = BattleEffectManager.Instance.PopTargetEffect("Effects.unity3d|Effects/Battle/ba053-56/ba053_pre", this.transform, Vector3.zero, Vector3.one);
            CampaignTargetEffect = TargetEffect.Setup(effect, false);
        }
    }
}

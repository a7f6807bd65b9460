/*
 * Displays the player army's battle resources as a row of digit sprites with a battle effect, and
 * on request flies the display toward the centre. Show loads and spawns the prefab on the sub-UI
 * layer at the controller's root position and calls Setup, which sets the digits and spawns the
 * effect. MoveCenter tweens the display and plays the effect when done; Hide returns it to the
 * pool and disposes the effect.
 */
#region

using System;
using DataModel;
using Daughters;
using UnityEngine;
using static Utility;

#endregion

public class BattleUILastConditionBR : MonoBehaviour
{
    [SerializeField]
    private UIWidget root;

    [SerializeField]
    private UISprite[] brSprites;

    private Transform cachedTransform;

    private int resDigit;

    private BattleEffect brEffect;

    static public BattleUILastConditionBR Show()
    {
        if (!ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUILastConditionBR"))
        {
            ResourceManager.AddLoadRequest(
                "Prefabs/SceneBattle/UI/BattleUILastConditionBR",
                PriorityEnum.Synchronous,
                LifeTimeEnum.Long);
        }

        GameObject spawned = BattleUIController.Instance.Spawn(
            "Prefabs/SceneBattle/UI/BattleUILastConditionBR",
            BattleUIController.BattleUILayer.SubUI,
            true);

        BattleUILastConditionBR result = spawned.GetComponent<BattleUILastConditionBR>();
        result.cachedTransform = spawned.transform;
        result.cachedTransform.localPosition = BattleUIController.Instance.BrRootPosition;
        result.Setup();
        return result;
    }

    public void MoveCenter(Action callback)
    {
        var destination = Vector3.zero;

        // The target is offset right by half the root width plus half a digit width per extra
        // digit, and down by half a digit height, each truncated to whole units; width 200, digit
        // width 30 and resDigit 2 give x = 100 + 15 * 2 = 130.
        destination.x += (int) (this.root.width * 0.5f);
        var levelDigitHalf = (int) (this.brSprites[0].width * 0.5f);
        destination.x += levelDigitHalf * this.resDigit;

        destination.y -= (int) (this.brSprites[0].height * 0.5f);

        var tween = Go.to(
            this.cachedTransform,
            0.5f,
            new GoTweenConfig()
            .localPosition(destination, false)
            .scale(new Vector3(2, 2))
            .setEaseType(GoEaseType.ExpoIn));
        // The tween is destroyed before the effect plays and the callback runs.
        tween.setOnCompleteHandler((AbstractGoTween _) =>
                                   {
                                       tween.destroy();
                                       this.brEffect.Play();
                                       if (callback != null)
                                       {
                                           callback();
                                       }
                                   });
    }

    public void Hide()
    {
        var spawned = this.gameObject;
        if (ResourceManager.IsPoolManaged(spawned))
        {
            ResourceManager.Unspawn(spawned);
        }

        // brEffect is created in Setup, which Show calls.
        this.brEffect.Dispose();
        this.brEffect = null;
    }

    private void Setup()
    {
        var myArmy = BattleModel.BattleBattalionModel.Get(BattleCondition.MyArmy.GroupID);
        int value = myArmy.BattleResources;
        // digit counts the digits after the first: 345 gives 2, any value under 10 gives 0.
        int digit = 0;
        int resourceValue = value;
        while ((resourceValue = resourceValue / 10) != 0)
        {
            ++digit;
        }

        // Sprites take digits from the least significant up: for 345, slot 0 shows 5, slot 1 shows
        // 4, slot 2 shows 3, and later slots are disabled.
        for (int i = 0, length = this.brSprites.Length; i < length; ++i)
        {
            if (i > digit)
            {
                this.brSprites[i].enabled = false;
            }
            else
            {
                this.brSprites[i].spriteName = string.Format("txt-num-{0}", value % 10);
                this.brSprites[i].enabled = true;
                value = value / 10;
            }
        }

        this.resDigit = digit;

        // The effect is loaded synchronously before BattleEffect is built, then spawned under the
        // root's parent at its origin.
        ResourceManager.AddLoadRequest<GameObject>(
            "Effects.unity3d|Effects/Battle/ba065/ba065_prefab",
            PriorityEnum.Synchronous,
            LifeTimeEnum.Medium);
        this.brEffect = new BattleEffect(
            "Effects.unity3d|Effects/Battle/ba065/ba065_prefab",
            CategoryEnum.Battle);
        this.brEffect.Spawn(this.root.cachedTransform.parent, Vector3.zero);
    }
}

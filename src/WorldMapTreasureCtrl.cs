using DataModel;
using UnityEngine;

/// <summary>
/// Treasure pin on the world map: shows the amount it holds; a tap plays its open effect and receives it, after which the
/// pin is gone.
/// </summary>
public class WorldMapTreasureCtrl : WorldMapOverlayPartBaseCtrl
{
    /// <summary>The effect played over the pin when it is opened.</summary>
    public EffectBase OpenEffect;

    private IWorldMapTreasure treasureData
    {
        get { return Data as IWorldMapTreasure; }
    }

    public override void Setup(IWorldMapPin info, WorldMapPinCtrl pinCtrl, WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl
        , bool isFirstAnim = true)
    {
        base.Setup(info, pinCtrl, mapCtrl, listCtrl, isFirstAnim);
        if (Label != null)
        {
            Label.text = treasureData.Amount.ToString();
        }
    }

    public void OnTap(bool isPress)
    {
        if (!isPress)
        {
            return;
        }
        OnPress();
        SoundManager.Instance.PlaySE("Play_UI_DECIDE");
        listCtrl.Close();
        if (OpenEffect != null)
        {
            OpenEffect.Play(transform, Vector3.zero, null);
        }
        mapCtrl.Move(treasureData.PinX, treasureData.PinY, false, false, false);
        SetEnable(false);
        Model.Instance.D.BattleService.worldMapTreasureReceive(treasureData.ID, () => gameObject.SetActive(false));
    }

    /// <summary>Stops the pin's tweens and lets go of its open effect.</summary>
    public void ReleaseAnimation()
    {
        ResetAnim();
        OpenEffect = null;
    }
}

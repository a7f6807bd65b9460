using UnityEngine;
using Sisters;

/// <summary>
/// アニメーション定数
/// </summary>
public class AnimationConst
{
    /// <summary>
    /// All members are constants, so an instance carries no state.
    /// </summary>
    public AnimationConst() { }

    /// <summary>
    /// Durations in this class are in seconds unless the name says otherwise, e.g.
    /// BattleLastEffectCameraZoomMilSec.
    /// </summary>
    public const float MoveDuration = 0.4f;
    public const float TransitionBottomDuration = 0.2f;
    public const float BuildMenuTransitionDuration = 0.15f;
    public const float TransitionFadeDuration = 0.25f;
    public const float TransitionDialogDuration = 0.3f;
    /// <summary>
    /// Zero makes the overlay transition take no time.
    /// </summary>
    public const float TransitionOverlayDuration = 0.0f;
    /// <summary>
    /// Longer than TransitionFadeDuration, so the overlay fades more slowly than an ordinary
    /// transition.
    /// </summary>
    public const float TransitionOverlayFadeDuration = 0.6f;

    /// <summary>
    /// ローディングインジケータがちらつくのを防ぐために、
    /// 指定した時間が経過するまではローディングインジケータが非表示にならない。
    /// </summary>
    public const float LoadingIndicatorShowTime = 1.0f;
    /// <summary>
    /// ローディングインジケータのフェード時間
    /// </summary>
    public const float LoadingIndicatorFadeTime = 0.25f;

    //WorldMap
    /// <summary>
    /// セルフピンタップ時、ターゲット選択ポップアップを表示する前に、Delayでうずくまる時間
    /// </summary>
    public const float WorldMapSelectCellDelayTime = 0.1f;
    /// <summary>
    /// team戦開始時、ばらまきピンを表示する前のTween開始delay time(タワーの詰め込み防止)
    /// </summary>
    public const float WorldMapShowBulkPinDelayTime = 0.2f;
    /// <summary>
    /// Pinフェードするときの時間
    /// </summary>
    public const float WorldMapPinFadeTime = 0.25f;
    /// <summary>
    /// カテゴリオープンするとき、待つ時間
    /// </summary>
    public const float WorldMapOpenCategoryDelayTime = 1.5f;
    /// <summary>
    /// カテゴリオープンするとき、ピンを消すの時間
    /// </summary>
    public const float WorldMapOpenCategoryPinCloseTime = 1.0f;
    /// <summary>
    /// カテゴリオープンするとき、カテゴリまで移動するまでのdelay
    /// </summary>
    public const float WorldMapOpenCategoryMoveDelayTime = 1.2f;
    /// <summary>
    /// カテゴリに移動するカメラのスピード
    /// </summary>
    public const float WorldMapOpenCategoryFadeTime = 1.0f;
    /// <summary>
    /// カテゴリオープンするとき、濃さを徐々に変化するまでのdelay time
    /// </summary>
    public const float WorldMapOpenCategoryFadeDelayTime = 1.5f;
    /// <summary>
    /// カテゴリオープンするとき、ピンのディレイタイム
    /// </summary>
    public const float WorldMapOpenCategoryPinDelayTime = 1.5f;
    /// <summary>
    /// カテゴリオープンするとき、カテゴリビューから出発するか？
    /// </summary>
    public const bool WorldMapOpenCategoryCategoryView = false;
    /// <summary>
    /// マップ移動のイージングをかける時間
    /// </summary>
    public const float WorldMapMoveEasingDuration = 1.0f;
    /// <summary>
    /// マップ移動の時、カテゴリビューのエフェクトを消すタイミングを調整するDelay
    /// </summary>
    public const float WorldMapCategoryClearEffectDelay = 4f;

    #region ScrollPanel

    /// <summary>
    /// スワイプ、ドラッグで移動させたときに、指を離した時に漂う度合い
    /// 大きい程漂う時間が長くなり、速度が速くなる。
    /// </summary>
    public const int MomentumAmount = 35;

    /// <summary>
    /// 反対方向からドラッグさせた時の移動の度合い
    /// 値が１より大きい時は、予想よりドラッグが早く動かせるようになる
    /// </summary>
    public const float ReverseScrollResistance = 0.4f;

    /// <summary>
    /// ドラッグした時の移動値の度合い
    /// 値が１より大きい時は、ドラッグしてられないといけないので、移動は遅くなる
    /// </summary>
    public const float ScrollResistance = 2.0f;

    /// <summary>
    /// 昇順or降順で並んだ無限スクロールするとき、ドラッグしてられないといけないので、移動は遅くなる
    /// </summary>
    public const float CircularScrollResistance = 10.0f;

    /// <summary>
    /// ダイアログの開始スケール
    /// </summary>
    public const float DialogStartScale = 0.8f;

    /// <summary>
    /// ダイアログのグレーアウトの濃さ
    /// </summary>
    public const float DialogGrayoutAlpha = 0.8f;

    /// <summary>
    /// ページ式リストの指の離したとき慣性が続く時間
    /// </summary>
    public const float PagedHorizontalListMomentum = 6.0f;

    /// <summary>
    /// ページ式リストの次のページへ移動する度合い
    /// droopDistance的な意味合い
    /// </summary>
    public const float PagedHorizontalListNextMoveDragAmount = 20.0f;

    /// <summary>
    /// ページ式リストの移動時間
    /// </summary>
    public const float PageMoveDuration = 0.8f;

    /// <summary>
    /// ページ式リストの移動EaseType
    /// </summary>
    public const GoEaseType PageMoveEase = GoEaseType.QuintOut;

    /// <summary>
    /// DroopDistance機能の限界綱引き度合い
    /// </summary>
    public const float PageMoveDragAmount = 2500.0f;

    /// <summary>
    /// DraggPanel系の端で止まる力
    /// </summary>
    public const float SpringStrength = 7.0f;
    /// <summary>
    /// Paired with SpringStrength; this value is the larger of the two.
    /// </summary>
    public const float AddSpringStrength = 16.0f;

    #endregion

    #region Notification

    /// <summary>
    /// notificationをopenする時間
    /// </summary>
    public const float NotificationOpenDuration = 0.2f;

    /// <summary>
    /// notificationをcloseする時間
    /// </summary>
    public const float NotificationCloseDuration = 0.25f;

    #endregion

    #region HomeBattleCameraConfig

    /// <summary>
    /// 2のホームカメラのデフォルトオブジェクトとカメラの距離
    /// </summary>
    public const float HomeDefaultDistance = 350.0f;
    /// <summary>
    /// 2のホームカメラミニマム距離
    /// </summary>
    public const float HomeMinDistance = 200.0f;
    /// <summary>
    /// 2のホームカメラマキシマム距離
    /// </summary>
    public const float HomeMaxDistance = 500.0f;
    /// <summary>
    /// 2のホームカメラのデフォルトオブジェクトとカメラのshadow距離
    /// </summary>
    public const float HomeDefaultShadowDistance = 300.0f;
    /// <summary>
    /// 2のホームカメラシャドーミニマム距離
    /// </summary>
    public const float HomeMinShadowDistance = 300.0f;
    /// <summary>
    /// 2のホームカメラシャドーマキシマム距離
    /// </summary>
    public const float HomeMaxShadowDistance = 700.0f;
    /// <summary>
    /// 2のホームカメラスピードを最後遅くするための浮げん度
    /// </summary>
    public const float HomeCameraSpeedDown = 0.875f;
    /// <summary>
    /// 2のホーム限界座門地点
    /// </summary>
    public const float HomeMovableLeft = -155.0f;
    /// <summary>
    /// 2のホーム限界座標top
    /// </summary>
    public const float HomeMovableTop = 15.0f;
    /// <summary>
    /// 2のホーム限界座標width
    /// </summary>
    public const float HomeMovableWidth = 310.0f;
    /// <summary>
    /// 2のホーム限界座標height
    /// </summary>
    public const float HomeMovableHeight = 310.0f;
    /// <summary>
    /// 2のスケール最大値
    /// </summary>
    public const float HomeMax2DObjectScale = 0.75f;

    /// <summary>
    /// 3のバトルカメラのデフォルトオブジェクトとカメラの距離
    /// </summary>
    public const float BattleDefaultDistance = 2500.0f;
    /// <summary>
    /// 3のバトルカメラミニマム距離
    /// </summary>
    public const float BattleMinDistance = 750.0f;
    /// <summary>
    /// 3のバトルカメラマキシマム距離
    /// </summary>
    public const float BattleMaxDistance = 2500.0f;
    /// <summary>
    /// 3のバトルカメラのデフォルトオブジェクトとカメラのshadow距離
    /// </summary>
    public const float BattleDefaultShadowDistance = 3000.0f;
    /// <summary>
    /// 3のバトルカメラシャドーミニマム距離
    /// </summary>
    public const float BattleMinShadowDistance = 2400.0f;
    /// <summary>
    /// 3のバトルカメラシャドーマキシマム距離
    /// </summary>
    public const float BattleMaxShadowDistance = 3000.0f;
    /// <summary>
    /// 3のバトルカメラスピードを最後遅くするための浮げん度
    /// </summary>
    public const float BattleCameraSpeedDown = 0.875f;
    /// <summary>
    /// 3のバトル限界座門地点
    /// </summary>
    public const float BattleMovableLeft = -1000.0f;
    /// <summary>
    /// 3のバトル限界座標top
    /// </summary>
    public const float BattleMovableTop = 0.0f;
    /// <summary>
    /// 3のバトル限界座標width
    /// </summary>
    public const float BattleMovableWidth = 2000.0f;
    /// <summary>
    /// 3のバトル限界座標height
    /// </summary>
    public const float BattleMovableHeight = 2000.0f;

    /// <summary>
    /// 3のバトルカメラ建物中限界距離の最小でオフセットにとられる値
    /// </summary>
    public const float BattleMinDistanceBuildingOffset = 160.0f;
    /// <summary>
    /// 3のバトルカメラ建物中限界距離の最大でオフセットにとられる値
    /// </summary>
    public const float BattleMaxDistanceBuildingOffset = 130.0f;
    /// <summary>
    /// 3のバトルカメラユニット中限界距離の最小でオフセットにとられる値
    /// </summary>
    public const float BattleMinDistanceUnitOffset = 130.0f;
    /// <summary>
    /// 3のバトルカメラユニット中限界距離の最大でオフセットにとられる値
    /// </summary>
    public const float BattleMaxDistanceUnitOffset = 100.0f;

    /// <summary>
    /// WorldMap-カメラ-デフォルト距離
    /// </summary>
    public const float WorldMapDefaultScale = 1.8f;
    /// <summary>
    /// WorldMap-カメラ-最大距離
    /// </summary>
    public const float WorldMapMaxScale = 1.8f;
    /// <summary>
    /// WorldMap-カメラ-最小距離
    /// </summary>
    public const float WorldMapMinScale = 1.0f;
    /// <summary>
    /// WorldMap-慣性動く時間
    /// </summary>
    public const float WorldMapInertiaAnimDuration = 2.0f;

    /// <summary>
    /// TechnologyTree-カメラ-デフォルト距離
    /// </summary>
    public const float TechnologyTreeDefaultScale = 1.0f;
    /// <summary>
    /// TechnologyTree-カメラ-最大距離
    /// </summary>
    public const float TechnologyTreeMaxScale = 3.0f;
    /// <summary>
    /// TechnologyTree-カメラ-最小距離
    /// </summary>
    public const float TechnologyTreeMinScale = 1.0f;
    /// <summary>
    /// TechnologyTree-慣性動く時間
    /// </summary>
    public const float TechnologyTreeInertiaAnimDuration = 2.0f;
    /// <summary>
    /// TechnologyTree-widthの限界値curveMargin
    /// </summary>
    public const float TechnologyTreeWidthMargin = 590.0f;
    /// <summary>
    /// TechnologyTree-heightの限界値curveMargin
    /// </summary>
    public const float TechnologyTreeHeightMargin = 192.0f;
    /// <summary>
    /// TechnologyTree-widthの限界値初期値margin
    /// </summary>
    public const float TechnologyTreeInitWidthMargin = 120.0f;
    /// <summary>
    /// TechnologyTree-heightの限界値初期値margin
    /// </summary>
    public const float TechnologyTreeInitHeightMargin = 64.0f;

    /// <summary>
    /// カメラズームユニットアニメーションMiliSeconds
    /// </summary>
    public const int BattleLastEffectCameraZoomMilSec = 1000;
    /// <summary>
    /// カメラgood job 特化
    /// </summary>
    public const float BattleLastEffectEyesightCameraBaseMapSize = 640.0f;
    /// <summary>
    /// カメラズームデフォルト距離
    /// </summary>
    public const int BattleLastEffectCameraZoomInDistance = 600;
    /// <summary>
    /// カメラズーム距離
    /// </summary>
    public const int BattleLastEffectCameraZoomInHero = 300;
    /// <summary>
    /// カメラズームセクション振動値
    /// </summary>
    public const int BattleLastEffectCameraShakeMag = 5;
    /// <summary>
    /// 歩兵unit死のモーション速度
    /// </summary>
    public const float BattleLastEffectUnitDeadMotionSpeed = 0.4f;
    /// <summary>
    /// カメラズーム耐久性デフォルト
    /// </summary>
    public const int BattleLastEffectCameraEndureZoomInDistance = 600;

    #endregion

    #region Battle

    /// <summary>
    /// タイマー下のBlinkのフェードインスピード
    /// </summary>
    public const float BattleTimerBlinkFadeInSpeed = 0.30f;
    /// <summary>
    /// タイマー下のBlinkのフェードインスピード
    /// </summary>
    public const float BattleTimerBlinkFadeOutSpeed = 0.30f;

    #region gaugeTween

    /// <summary>
    /// 耐久性ゲージのTweenスピード
    /// </summary>
    public const float BattleHPGaugeTweenSpeed = 20.0f;
    /// <summary>
    /// 耐久性ゲージのTweenが新たしいTweenが切るまで時間
    /// </summary>
    public const float BattleHPGaugeTweenOverwriteTime = 1.0f;
    /// <summary>
    /// Thumb用耐久性gaugeスピード
    /// </summary>
    public const float BattleThumbHPGaugeTweenSpeed = 0.05f;

    #endregion

    #region GamePlayButtonNewArrivalUI
    /// <summary>
    /// GamePlay-新たしいUIのEffectが一回動くfamecount
    /// </summary>
    public const int BattleEnableEffectShineLoopFrame = 24;
    /// <summary>
    /// GamePlay-新たしいUIのEffectが50%濃さ
    /// </summary>
    public const float BattleEnableEffectShineMaxAlpha = 0.5f;
    #endregion

    #region GamePlayButtonRobUI
    /// <summary>
    /// GamePlay-敵村略奪HomeButton-ボタン滑りのTime
    /// </summary>
    public const float BattleRobButtonSlideDuration = 1.0f;
    /// <summary>
    /// GamePlay-敵村略奪HomeButton-点滅FadeTime
    /// </summary>
    public const float BattleRobButtonFadeDuration = 0.5f;
    /// <summary>
    /// GamePlay-敵村略奪HomeButton-点滅Loop回数
    /// </summary>
    public const int BattleRobButtonEffectLoopCount = 3;
    #endregion

    #region DebugHome
    /// <summary>
    /// 家情緒機能Expend区域エフェクト消すTime
    /// </summary>
    public const float HomeExpandObjectEffectHideTime = 0.2f;
    /// <summary>
    /// 家情緒機能Building区域エフェクト消すTime
    /// </summary>
    public const float HomeBuildingObjectEffectHideTime = 2.0f;

    #endregion

    #region BattleResult
    /// <summary>
    /// 経験値回転スピード
    /// </summary>
    public const int BattleResultExpIncreaseSpeed = 5;
    /// <summary>
    /// 物価変動に回転する速度
    /// </summary>
    public const int BattleResultResourceIncreaseSpeed = 50;
    /// <summary>
    /// 味方伝体力値変動に回転する速度
    /// </summary>
    public const int BattleResultAllianceIncreaseSpeed = 2;
    /// <summary>
    /// BattleResult panel Fade In Time
    /// </summary>
    public const float BattleResultPanelFadeInDuration = 0.2f;
    /// <summary>
    /// BattleResult panel Fade In Delay Time
    /// </summary>
    public const float BattleResultPanelFadeInDelayTime = 0.0f;
    #endregion

    #region ゲームプレイゲージのスケール量
    /// <summary>
    /// ゲージのスケールMin値
    /// カメラ状態によって変らないと時の最小値
    /// </summary>
    public const float BattleProgressGaugeCameraMinScale = 1.0f;
    /// <summary>
    /// ゲージのスケールMax値
    /// カメラ状態によって変らないと時の最大値
    /// </summary>
    public const float BattleProgressGaugeCameraMaxScale = 0.5f;
    #endregion

    #endregion

    #region SkillCutIn
    /// <summary>
    /// SkillCutInを同時再生するべきではなく、時間をあらせるタイム
    /// </summary>
    public const float SKILL_CUTIN_MINIMUM_INTERVAL = 1.8f;
    #endregion

    #region LoadingTip
    /// <summary>
    /// LoadingTipのフェードアウト時間
    /// </summary>
    public const float LoadingTipFadeOutDuration = 0.3f;

    /// <summary>
    /// LoadingTipのフェードアウトまでの待つ時間
    /// </summary>
    public const float LoadingTipFadeOutDelay = 0f;

    /// <summary>
    /// LoadingTipのフェードイン時間
    /// </summary>
    public const float LoadingTipFadeInDuration = 0.3f;

    /// <summary>
    /// LoadingTipのフェードインまでの待つ時間
    /// </summary>
    public const float LoadingTipFadeInDelay = 0f;
    #endregion
}

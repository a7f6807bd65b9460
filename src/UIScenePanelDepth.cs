/// <summary>
/// ここでは「100番以下のdepth」しかサポートしていないので、注意！
/// </summary>
public enum UIScenePanelDepth
{
  WeakHeader			= 51,
  WeakFrame				= 52,		//< dev用の仮枠
  WeakBack				= 53,	
  WeakTransitionDialog  = 54,

  WeakDialog			= 55,
  
  
  /// <summary>
  /// Sub-menu depths derive from WeakDialog, giving 61, 62 and 63, so changing WeakDialog shifts
  /// all three.
  /// </summary>
  SubMenuHeader			= WeakDialog + 6,
  SubMenuFrame			= WeakDialog + 7,
  SubMenuBack			= WeakDialog + 8,

  SmallMenu				= 69,
  ResourcesUI			= 70,     ///<大小画面切り替えボタンがInnerFrameにあり、そこより↓にするため。

  StrongHeader			= 80,
  StrongFrame			= 81,		///< dev用の仮枠
  StrongBack			= 82,
  LoadingIndicator		= 83,
  StrongTransitionDialog  = 84,

  StrongDialog			= 85,	///< 選択バナーがこれより奥なので、下げた。

  /// <summary>
  /// Transition and loading depths of 90 to 100 are above every dialog depth up to StrongDialog at
  /// 85.
  /// </summary>
  TransitionFade		= 90,
  TransitionBottom		= 95,
  LoadingScreen			= 100,
  /// <summary>
  /// Tutorial and both error entries exceed 100, beyond the range the summary warns about.
  /// </summary>
  Tutorial				= 200,

  ErrorTransitionDialog	= 300,		//< 小エラー画面。
  ErrorDialog			= 301,		///< 再起動などを試みる。
}

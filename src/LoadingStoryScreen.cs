/*
 * Shows civilization backgrounds, names and descriptions while asset bundles download. Show first
 * runs DownloadBackgroundTextureCommand, then adds the screen, calls Setup, stores the close
 * callback and starts DownloadAssetBundles, whose progress callback writes speed, byte and file
 * counts into fields that Update reads. Update advances the slideshow every civiDuration seconds
 * and draws progress. Once the byte counts match, it either shows a completion dialog that unwinds
 * to the root or, if any file failed, shows an error dialog that reboots. Page changes go through
 * UpdateIndex and then UpdateCivilization, which runs a two-phase tween; isChanging blocks changes
 * from overlapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daughters;
using DataModel;

/// <summary>
/// ゲーム開始前の文明情報を見る画面
/// </summary>
public class LoadingStoryScreen : UISceneNode
{
	[SerializeField] private UITexture background;
	[SerializeField] private UILabel civiName;
	[SerializeField] private UILabel civiDescription;
	[SerializeField] private UIProgressBar pbTotal ;
	[SerializeField] private UILabel labelStatus;
	[SerializeField] private UILabel speedLabel;
	[SerializeField] private string pageSwipeEventName = "Play_UI_SWIPE";	// ページスワイプ
	[SerializeField] private bool playSwipeSE = true;						// ページスワイプサウンドを流すかどうか
	[SerializeField] private LoadingStoryBackground loadingStoryBackground;	// タップ後のズワイプを判定するクラス
	[SerializeField] private UILabel pageNum;								// ページ番号
	[SerializeField] private UIButtonAOE leftSlider;						// 左スライダー
	[SerializeField] private UIButtonAOE rightSlider;						// 右スライダー
	private List<string> debugStr = new List<string>();
	private List<ICivilization> civilizations;
	/// <summary>
	/// After UpdateIndex this can be one past either end; UpdateCivilization wraps it back into
	/// range before it is used.
	/// </summary>
	private int civiIndex = 0;												// 現在表示中の文明のインデックス
	private float timeCivi;													// UpdateCivilization()を呼んだ時刻
	private float civiDuration;												// 次の文明に切り替わる秒数
	/// <summary>
	/// imageエフェクト用
	/// </summary>
	private float fadeDuration = 0.4f;
	private int bgWidth;													// 文明背景画像の幅
	private Vector3 moveTo = Vector3.zero;
	private Vector3 moveFrom = Vector3.zero;
	/// <summary>
	/// Dimmed grey tint used at full visibility; the fades lerp between this color and black.
	/// </summary>
	private Color bgBaseColor = new Color(0.39f, 0.39f, 0.39f);
	private bool isChanging = false;										// 次の文明に切り替わる処理実行中かどうか
	private bool isFadeOut = false;											// 暗転中
	private bool isReadingImage = false;
	/// <summary>
	/// Direction of the last page step; it decides which side the image slides out to and comes
	/// back in from.
	/// </summary>
	private bool isIncrement = false;
	private float time = 0f;
	private Transform bgTransform;
	/// <summary>ズワイプ判定用の情報</summary>
	private Vector2 swipeStartPosition;
	/// <summary>
	/// ダウンロードのためかどうか
	/// </summary>
	bool isDownloading;
	
	/// <summary>ダウンロードの速度</summary>
	long speed;
	
	/// <summary>ダウンロードの総ファイル数</summary>
	long totalFileNum;
	
	/// <summary>現在のダウンロード済みファイル数</summary>
	long currentFileNum;

	/// <summary>ダウンロード失敗したファイル数</summary>
	long failedFileNum;

	// ダウンロード済みと総サイズ
	long currentBytes;
	long totalBytes;
	
	/// <summary>ダウンロード完了判定</summary>
	bool isMoving;
	
	/// <summary>閉じた後に実行する関数</summary>
	System.Action closeCallback;
	
	/// <summary>ダウンロード時の進捗状況</summary>
	string downloadText;
	
	/// <summary>再生する動画のパス</summary>
	const string MOVIE_FILE_PATH = "Movie/opening_movie.mp4";

	/// <summary>Backgroundのアセットパス名</summary>
	public const string AssetBundlePrefix = "ui-background.unity3d|";

	public override string Name
	{
		get { return "LoadingStoryScreen"; }
	}

	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }

	/// <summary>
	/// 起動
	/// </summary>
	public static void Show(ICollection<string> fileList, Action completeDownloadCallback)
	{
		// 文明画像を読み込む
		var command = new DownloadBackgroundTextureCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, () =>
		{
			Debug.Trace("assetbundle download start");
			
			UISceneManager.Instance.AddScreen("Prefabs/Startup/LoadingStoryScreen", new TransitionFade(), CategoryEnum.Loading, (obj) =>
			                                                                                                             {
				var loadingStoryScreen = obj.GetComponent<LoadingStoryScreen>();
				loadingStoryScreen.Setup();
				// Set after Setup; OnUnspawn runs it once.
				loadingStoryScreen.closeCallback = completeDownloadCallback;
				loadingStoryScreen.isDownloading = true;
				loadingStoryScreen.isMoving = false;
				loadingStoryScreen.totalFileNum = fileList.Count;
				ResourceManager.DownloadAssetBundles(fileList, (speed, currentBytes, totalBytes, currentFileNum, FailedFileNum) =>
				{
					loadingStoryScreen.speed = speed;
					loadingStoryScreen.currentBytes = currentBytes;
					loadingStoryScreen.totalBytes = totalBytes;
					loadingStoryScreen.currentFileNum = currentFileNum;
					loadingStoryScreen.failedFileNum = FailedFileNum;
					// Both flags come from the same byte comparison, so equal counts, including
					// both zero, count as a finished download.
					loadingStoryScreen.isDownloading = currentBytes != totalBytes;
					loadingStoryScreen.isMoving = currentBytes == totalBytes;
				});
			});
		});
	}

	public float ProgressMain
	{ 
		set
		{
			// Skips the write when the new value is approximately equal to the bar's current
			// value.
			if (!Mathf.Approximately(value, pbTotal.value))
			{
				pbTotal.value = value;
			}
		}
		get { return pbTotal.value; }
	}
	/// <summary>
	/// 背景画像の読み込みが完了したかどうか
	/// </summary>
	public bool IsInitialized { get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Setup()
	{
		IsInitialized = false;
		isFadeOut = false;
		timeCivi = Time.time;
		civiDuration = Model.Instance.D.Constant.CIVILIZATION_DISPLAY_TIME;
		bgWidth = background.width;
		bgTransform = background.transform;
		
		// 色の設定
		background.color = bgBaseColor;
		civiName.alpha = 1f;
		civiDescription.alpha = 1f;
		
		// テキストのリセット
		civiName.text = string.Empty;
		civiDescription.text = string.Empty;

		// 初期化モデルからInitできるものを取得する
		civilizations = Model.Instance.PreDataModel.GetInitCivilizationList(true) as List<ICivilization>;

		// 文明 IDでソートして読み込みしやすくする
		civilizations.Sort((a, b) => {
			// Subtracting the IDs sorts them ascending: for IDs 3 and 1 the result is 2, so the
			// civilization with ID 1 comes first.
			return a.CivilizationID - b.CivilizationID;
		});
		
		civiIndex = 0;

		// ページ番号 表示
		pageNum.text = string.Format("- {0} / {1} -", civiIndex + 1, civilizations.Count);
		
		// The {0} and {1} placeholders are filled in Update with the current and total file
		// counts.
		downloadText = DMUtility.GetDicMappedString("DATA_DOWNLOAD_FILES") + " {0} / {1}";
		
		// AssetBundle
		IList<string> path = new List<string>();
		civilizations.ForEach(c => {
			path.Add(LoadingStoryScreen.AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(c));
		});
		
		// アセットバンドル読み込み。
		ResourceManager.AddLoadRequest<Texture2D>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, OnSetupComplete);
		
		// 左矢印ボタン初期化
		leftSlider.EnsureInit ();
		// The arrow buttons are muted; UpdateCivilization plays the swipe sound itself when
		// playSwipeSE is set.
		if (leftSlider.buttonEvent != null) {
			// ボタンのイベントを無音にする。
			leftSlider.buttonEvent.isEnabledSound = false;
		}

		// 右矢印ボタン初期化
		rightSlider.EnsureInit ();
		if (rightSlider.buttonEvent != null) {
			// ボタンのイベントを無音にする。
			rightSlider.buttonEvent.isEnabledSound = false;
		}
	}
	
	/// <summary>
	/// 左ボタン押した時の処理
	/// </summary>
	public void OnLeftSliderClick()
	{
		if (UpdateIndex(false))
		{
			UpdateCivilization();
		}
	}
	
	/// <summary>
	/// 右ボタン押した時の処理
	/// </summary>
	public void OnRightSliderClick()
	{
		if (UpdateIndex(true))
		{
			UpdateCivilization();
		}
	}
	
	/// <summary>
	/// スワイプ時の反応判定
	/// </summary>
	public void OnSwipe(Vector2 delta)
	{
		// A leftward swipe (negative x) goes forward and a rightward one goes back; a zero x does
		// nothing.
		if (delta.x < 0)
			OnRightSliderClick();
		else if (delta.x > 0)
			OnLeftSliderClick();
	}

	public override void OnUnspawn()
	{
		base.OnUnspawn();
		
		// The callback is cleared after it runs, so a later unspawn does not run it again.
		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}
	}
	
	/// <summary>
	/// UI起動 -> 1フレーム後
	/// </summary>
	private void Start()
	{
		// 初回起動時はオープニング動画を再生
		if (DeviceInfo.Instance.PersonId <= 0)
			Handheld.PlayFullScreenMovie(LoadingStoryScreen.MOVIE_FILE_PATH, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}
	
	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		// 一定時間ごとに次の文明に切り替える
		if (!isChanging && (Time.time - timeCivi) > civiDuration)
		{
			if (UpdateIndex(true))
				UpdateCivilization();
		}

		// ダウンロード中は進捗を表示する
		if (IsInitialized && isDownloading)
		{
			// ダウンロード中のバーの位置更新(0.0-1.0)
			var per = currentBytes / (float)totalBytes;
			ProgressMain = per;
			labelStatus.text = string.Format(downloadText, currentFileNum, totalFileNum);
			speedLabel.text = Utility.ReadableSuffixes(speed, false);
		}

		// Success path: the bar is set to full and the file label shows the total as done. After
		// OK, the dialog removes scenes down to the root that OpeningTop registers in Awake.
		if (IsInitialized && isMoving && failedFileNum == 0)
		{
			Debug.Trace("assetbundle download end");
			isMoving = false;
			ProgressMain = 1.0f;
			labelStatus.text = string.Format(downloadText, totalFileNum, totalFileNum);
			Model.Instance.ResetSoundBankNameCache();

			UICommonDialog.Show(DMUtility.GetDicMappedString("START_UP_DOWNLOAD_COMPLETE"), 
			                    UICommonDialog.ButtonStyle.Positive, 
			                    DMUtility.GetDicMappedString("START_UP_DOWNLOAD_COMPLETE_OK"), 
			                    (i) => 
			                    {
				UISceneManager.Instance.RemoveUntilRoot(false, false);
			} ); 
		}

		// ファイルダウンロードに失敗したとき
		if (IsInitialized && isMoving && failedFileNum > 0)
		{
			isMoving = false;
			// Failure path: the loading indicator is force-closed first, and its completion shows
			// an error dialog whose button reboots.
			Game.Instance.Launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(() =>
			{
				UICommonDialog.Show(DMUtility.GetDicMappedString("UI_ERROR_DIALOG_DATA_DOWNLOAD_DES"), 
				                    UICommonDialog.ButtonType.Positive, (type) => 
				                    {
					RebootController.Execute(true);
				}); 
			}));
		}
	}
	
	/// <summary>
	/// 読み込み完了の関数
	/// </summary>
	private void OnSetupComplete(System.Type type, string name)
	{
		IsInitialized = true;
		LoadCompleteTexture(type, name);
	}
	
	/// <summary>
	/// background画像のセット、持ってない場合セット
	/// </summary>
	void LoadCompleteTexture(Type type, string name)
	{
		string currentBackgroundpath = LoadingStoryScreen.AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(civilizations[civiIndex]);
		// Acts only while no texture is shown and the loaded name is the current civilization's.
		// If civilizations[0]'s texture arrives third, the first two calls do nothing.
		if(background.mainTexture == null && currentBackgroundpath == name) {
			isChanging = true;

			// Shows the first page without a tween; the callback restarts the auto-advance timer
			// from this moment.
			SetCivilizationInfo(civilizations[civiIndex], true, () => 
			                    {
				isFadeOut = false;
				timeCivi = Time.time;
				isChanging = false;
				
				pageNum.text = string.Format ("- {0} / {1} -", civiIndex + 1, civilizations.Count);
			});
		}
	}


	//タイムスケールをもとにしてアニメーションする
	void StartUpdateBackground()
	{
		isChanging = true;
		// QuintOut over a fixed 0.8 seconds, the same length passed to Go.to, maps elapsed time to
		// a progress value t from 0 to 1.
		var easeFunction = GoTweenUtils.easeFunctionForType(GoEaseType.QuintOut);
		GoTweenConfig goTweenConfig = (new GoTweenConfig()).onUpdate((tween) =>
		                                                             {
			//tween.totalElapsedTimeは現在経過時間が入るので、easeを作るためにはdurationでわる必要が発生。
			//ただし、FromでTweenConfigを生成するときにdurationがわからない
			float t = easeFunction(tween.totalElapsedTime, 0.0f, 1.0f, 0.8f);
			UpdateObject(t);
		}
		).onComplete((_) => 
		             {
			// When phase one (fade out) ends, the texture and text are swapped and the image is
			// moved to the opposite side. With bgWidth 1024 going forward, it slid from 0 to
			// -1024, jumps to +1024, then phase two slides it back to 0 while brightening.
			if(isFadeOut) {
				SetCivilizationInfo(civilizations[civiIndex],true,() => 
				                    {
					var pos = bgTransform.localPosition;
					
					// 移動先の位置修正
					pos.x = isIncrement ? bgWidth : -bgWidth;
					bgTransform.localPosition = pos;
					moveTo.x = pos.x;
					
					isFadeOut = false;
					StartUpdateBackground();
				});
			}
			else {
				timeCivi = Time.time;
				isChanging = false;
				
				pageNum.text = string.Format ("- {0} / {1} -", civiIndex + 1, civilizations.Count);
			}
		});
		
		// moveFrom is recorded only in phase one, so phase two returns the image to where it
		// started.
		if(isFadeOut) {
			moveFrom = bgTransform.localPosition;
			moveTo.x = isIncrement ? -bgWidth : bgWidth;
			moveTo.y = moveFrom.y;
		}
		
		// Go.to only drives the timing; onUpdate sets the positions and colors through
		// UpdateObject.
		Go.to(bgTransform, 0.8f, goTweenConfig);
	}
	
	void UpdateObject(float timeRatio)
	{
		Color mfrom = isFadeOut ? bgBaseColor : Color.black;
		Color mto = isFadeOut ? Color.black : bgBaseColor;
		background.color = Color.Lerp(mfrom, mto, timeRatio);
		
		Vector3 from = isFadeOut ? moveFrom : moveTo;
		Vector3 to = isFadeOut ? moveTo : moveFrom;
		// unclampedVector3Lerp takes a start point and a delta, so to - from is passed rather than
		// the end point.
		bgTransform.localPosition = GoTweenUtils.unclampedVector3Lerp(from, to - from, timeRatio);    
		
		// 文字情報もtime切り替えにする
		float fromText = isFadeOut ? 1.0f : 0.0f;
		float toText = isFadeOut ? 0.0f : 1.0f;
		float lerpFloat = Mathf.Lerp(fromText, toText, timeRatio);
		civiName.alpha = lerpFloat;
		civiDescription.alpha = lerpFloat;
	}
	
	//文明表示の切り替えを開始する
	void UpdateCivilization()
	{
		if (isChanging)
		{
			return;
		}
		
		isFadeOut = true;
		isChanging = true;
		isReadingImage = false;
		time = 0f;
		
		// Wraps the index: with 5 civilizations, 5 becomes 0 and -1 becomes 4.
		if (civiIndex > civilizations.Count - 1) {
			civiIndex = 0;
		} else if(civiIndex < 0) {
			civiIndex = civilizations.Count - 1;
		}

		// 画像の更新
		StartUpdateBackground();

		if (playSwipeSE)
		{
			SoundManager.Instance.PlaySE(pageSwipeEventName);
		}
	}

	/// <summary>
	/// 文明の情報をセットする。
	/// </summary>
	/// <param name="civ">文明モデル</param>
	/// <param name="isUpdateBg">trueにするとバックグラウンドの文明アイコンが更新される。</param>
	/// <param name="callback">画像の処理が完了した後に実行するコールバックの関数</param>
	void SetCivilizationInfo(ICivilization civ, bool isUpdateBg = false,  Action callback = null)
	{
		// 文明画像の書き換え
		if(isUpdateBg) {
			background.mainTexture = ResourceManager.Get<Texture2D>(LoadingStoryScreen.AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(civ));
			// The callback runs before the name and description are written, though all of it
			// happens in the same call.
			if (callback != null)
			{
				callback();
			}
			// 文明名の切り替え
			civiName.text = civ.CivilizationMaster.Name;
		}
		
		// 文明説明の切り替え
		civiDescription.text = civ.CivilizationMaster.StartupDescription;
	}

	/// <summary>
	/// 切り替わる時にインデックスを更新する。
	/// </summary>
	/// <returns><c>true</c>, if index was updated, <c>false</c> otherwise.</returns>
	/// <param name="isIncrement">If set to <c>true</c> is increment.</param>
	bool UpdateIndex(bool isIncrement)
	{
		// Returns false when the list is empty or a change is running, and callers then skip
		// UpdateCivilization. The index is not wrapped here.
		if(civilizations == null || civilizations.Count <= 0) {
			return false;
		}
		
		if (isChanging)
		{
			return false;
		}
		
		this.isIncrement = isIncrement;
		
		if(isIncrement)
		{
			civiIndex++;
		}
		else
		{
			civiIndex--;
		}
		
		return true;
	}
	
}

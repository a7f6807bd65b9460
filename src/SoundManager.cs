/*
 * Wraps the Wwise-based Sound singleton in a persistent MonoBehaviour for BGM, SE and voice
 * playback, bank loading and volume control. Initialize must run before Instance is read. It
 * initialises Sound, creates a manager GameObject and a listener GameObject that survive scene
 * loads, and mutes the categories the device disallows; CleanOnReboot tears this down. Playback is
 * skipped while the static CanPlaySound is false, and most calls catch exceptions and log them as
 * warnings. Each frame, Update places the listener above the point where the main camera's view
 * ray meets the ground plane.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Jackpot.Wwise;

// ======================================================================== //
/// <summary>
/// サウンドを管理するクラス
/// </summary>
// ======================================================================== //
public class SoundManager : MonoBehaviour {

    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            // Throws until Initialize has finished, because isCreated is the last thing Initialize
            // sets.
            if( !isCreated )
            {
                throw new UnityException("call Initialize() before use this instance");
            }
            return instance;
        }
    }

    // ==================================================================== //
    /// <summary>
    /// 初期化
    /// </summary>
    // ==================================================================== //
    public static void Initialize(Sound.BankListResoponseDelegate d)
    {
        // Sound is initialised before any GameObject is created, so the device volume settings
        // below act on a Sound that is already initialised.
        Sound.Instance.Initialize(d);

        GameObject go = new GameObject( "SoundManager" );
        managerGo = go;
        instance = go.AddComponent<SoundManager>();

        // Both objects survive scene loads until CleanOnReboot destroys them.
        DontDestroyOnLoad(go);

        GameObject listenerGo = new GameObject( "SoundListener" );
        listenerGo.AddComponent<AkAudioListener>();

        SoundManager.listenerGo = listenerGo;
        DontDestroyOnLoad(listenerGo);

        // Device flags set a category's volume to 0 directly through Sound, bypassing the range
        // check in the public setters.
        if (!DeviceInfo.Instance.CanPlayBgm) {
            Sound.Instance.SetBGMVolume(0f);
        }
        if (!DeviceInfo.Instance.CanPlaySe) {
            Sound.Instance.SetSEVolume(0f);
        }
        if (!DeviceInfo.Instance.CanPlayVoice) {
            Sound.Instance.SetVoiceVolume(0f);
        }

        // Set last, so Instance keeps throwing if any step above throws.
        isCreated = true;
    }

    public static void CleanOnReboot()
    {
        // Events are stopped and banks unloaded even when Initialize never ran; only the
        // GameObject teardown depends on isCreated.
        Sound.Instance.StopAllEvent();
        Sound.Instance.UnloadAllBank();

        if( true == SoundManager.isCreated         )
        {
            Destroy( SoundManager.listenerGo );
            Destroy( SoundManager.managerGo  );
            // From here on Instance throws again until Initialize is called once more.
            instance = null;  

            SoundManager.isCreated = false;
        }
    }

    public static void UnloadAllBank()
    {
        Sound.Instance.UnloadAllBank();
    }

    private void Update()
    {
        // Repositions the listener every frame from Distance, so changes made by the distance
        // setters take effect on the next frame.
        if( null != listenerGo )
        {
            SetListenerPoint( SoundManager.listenerGo.transform, Distance );
        }
    }

    // 全SEを止める
    public void StopAllSEEvents()
    {
        try{
            // SEStop
            Sound.Instance.PlaySE("SYSTEM_SE_ALLSTOP", gameObject);
        }catch(Exception e){
            Debug.LogWarning(e);
        }

    }
    // ==================================================================== //
    // BGM
    // ==================================================================== //
    /// <summary>
    /// BGMを再生する
    /// </summary>
    public void PlayBGM(string eventName) {

        // With sound disabled, the call returns without touching curBgmName, so IsPlayBGM still
        // reports the previous track.
        if (!CanPlaySound) { return; }

        try{
            Sound.Instance.PlayBGM(eventName,gameObject);
            // Recorded only after PlayBGM returns without throwing, so a failed start leaves the
            // previous name in place.
            curBgmName = eventName;
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }

    /// <summary>
    /// 再生中のBGMを止める
    /// </summary>
    public void StopBGM(bool isForce = false) {

        string stopEventName = GetStopBGMEventName();
        // Unless forced, a track with a known stop event is stopped by playing that event; for
        // example, Play_BGM_WORLDMAP is stopped with Stop_BGM_WORLDMAP. PlayBGM stores the stop
        // event's name, so curBgmName is cleared right after. If CanPlaySound is false nothing is
        // played, yet the name is still cleared. Forced calls and unmapped tracks go to
        // Sound.StopBGM.
        if (!isForce && stopEventName != null)
        {
            PlayBGM(stopEventName);
            curBgmName = String.Empty;
            return;
        }

        try{
            Sound.Instance.StopBGM();
            curBgmName = String.Empty;
        }catch(Exception e){
            Debug.LogWarning(e);
        }

    }
    
    /// <summary>
    /// 再生中の BGM を一時停止
    /// </summary>
    public void PauseBGM() {

        try{
            Sound.Instance.PauseBGM();
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }

    
    /// <summary>
    /// BGMの一時停止を解除
    /// </summary>
    public void ResumeBGM() {

        try{
            Sound.Instance.ResumeBGM();
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }    

    /// <summary>
    /// 指定バンクをプリロードリストに追加
    /// </summary>
    public void PreloadBGM(string bankName) {

        try{
            Sound.Instance.PreloadBGM(bankName);
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }

    public void UnloadBGM(string bankName) {
    
        try{
            Sound.Instance.UnloadBGM(bankName);
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }

    public void UnloadAllBGM() {
    
        try{
            Sound.Instance.UnloadBGMList();
        }catch(Exception e){
            Debug.LogWarning(e);
        }
    }

    /// <summary>
    /// 再生するBGM名
    /// </summary>
    public string CurBgmName { get { return this.curBgmName; } }

    /// <summary>
    /// 指定のBGMを再生しているか
    /// </summary>
    public bool IsPlayBGM( string eventName )
    {
        // Nothing counts as playing after StopBGM or before any PlayBGM; otherwise the name must
        // match exactly, including case.
        if( CurBgmName == String.Empty ) return false;
        if( eventName != curBgmName    ) return false;

        return true;
    }

    private string curBgmName = String.Empty;

    private string GetStopBGMEventName()
    {

        // Returns null when there is no current track and for any name not listed, which makes
        // StopBGM fall back to Sound.StopBGM.
        if (string.IsNullOrEmpty(curBgmName))
        {
            return null;
        }

        switch (curBgmName)
        {
        case "Play_BGM_TITLE":
            return "Stop_BGM_TITLE";
        case "Play_BGM_NAISEI_AGE_1":
            return "Stop_BGM_NAISEI_AGE_1";
        case "Play_BGM_NAISEI_AGE_2":
            return "Stop_BGM_NAISEI_AGE_2";
        case "Play_BGM_NAISEI_AGE_3":
            return "Stop_BGM_NAISEI_AGE_3";
        case "Play_BGM_NAISEI_AGE_4":
            return "Stop_BGM_NAISEI_AGE_4";
        case "Play_BGM_WORLDMAP":
            return "Stop_BGM_WORLDMAP";
        case "Play_BGM_BATTLE_A":
            return "Stop_BGM_BATTLE_A";
        }

        return null;   
    }
    // ==================================================================== //
    // SE
    // ==================================================================== //
    public void PlaySE(string eventName, GameObject targetObject = null)
    {
        if (!CanPlaySound) { return; }

		// Without a target, the event is posted on the manager's own GameObject.
		if( targetObject == null )
			targetObject = gameObject;
        try
        {
            Sound.Instance.PlaySE(eventName, targetObject);                
        }
        catch(Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void StopSE(string eventName)
    {
        try
        {
            Sound.Instance.StopSE(eventName);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void PreloadSE(string bankName)
    {
        try
        {
            Sound.Instance.PreloadSE(bankName);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e);
        }
    }


    public void UnloadSE(string bankName)
    {
        try
        {
            Sound.Instance.UnloadSE(bankName);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void UnloadAllSE() {
        try
        {
            Sound.Instance.UnloadSEList();
        }
        catch(Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    // ==================================================================== //
    //  ボリューム
    // ==================================================================== //

    /// <summary>
    /// SEのボリューム
    /// </summary>
    public void SetSEVolume(float volume)
    {
        // Accepts 0 to 100 inclusive. For example, 100 passes, while 100.5 throws a UnityException
        // that is not caught here, unlike in the playback methods.
        if ((MinVolume > volume)||(MaxVolume < volume)) {
            throw new UnityException("volume Value was OutOfRange");
        }
        Sound.Instance.SetSEVolume(volume);
    }

    /// <summary>
    /// BGMのボリューム
    /// </summary>
    public void SetBGMVolume(float volume)
    {
        if ((MinVolume > volume)||(MaxVolume < volume)) {
            throw new UnityException("volume Value was OutOfRange");
        }
        Sound.Instance.SetBGMVolume(volume);
    }

    /// <summary>
    /// ボイスのボリューム
    /// </summary>
    public void SetVoiceVolume(float volume)
    {
        if ((MinVolume > volume)||(MaxVolume < volume)) {
            throw new UnityException("volume Value was OutOfRange");
        }
        Sound.Instance.SetVoiceVolume(volume);
    }

    /// <summary>
    /// キャラクター以外のサウンドの音量調整を行います。
    /// 引数で指定した距離に対してのレベルを内部的に１００～０の間の値に変換します。
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="minDistance"></param>
    /// <param name="maxDistance"></param>
    public void SetDistanceLevel( float distance, float minDistance, float maxDistance )
    {
        float volume    = 0f;
        float relation  = 0f;
        float delta     = maxDistance - minDistance; // 全体の距離

        // Distances at or inside minDistance get full volume and distances at or beyond
        // maxDistance get silence. When the two limits are equal these branches cover every
        // distance, so the division below never sees a zero delta.
        if( distance <= minDistance )
        {
            volume = MaxVolume;
        }
        else if( distance >= maxDistance )
        {
            volume = 0f;
        }
        else
        {
            // Linear falloff: min 10, max 50 and distance 20 give relation 10 / 40 = 0.25 and
            // volume 0.75 * 100 = 75.
            relation = ( distance - minDistance ) / delta;
            volume   = ( 1f - relation ) * MaxVolume;
        }

        AkSoundEngine.SetRTPCValue( "SET_3DSOUND_VEL", volume );
    }

    // ==================================================================== //
    // パラメータ
    // ==================================================================== //
    
    public void SetTownSoundLevel( bool isOn )
    {
        // On sends 100 and off sends 0 to the town sound RTPC.
        int vol = isOn ? 100 : 0;
        AKRESULT aResult = AkSoundEngine.SetRTPCValue( "SET_TOWNSOUND_VEL", vol );
    }

    /// <summary>
    /// リスナーの距離を設定し、すぐに反映する
    /// </summary>
    public void SetListenerDistance( float distance )
    {
        // The value is kept in Distance, so Update goes on using it in later frames and
        // SetAwayListenerDistance can stash it.
        Distance = distance;
        if( null != listenerGo )
        {
            SetListenerPoint( listenerGo.transform, Distance );
        }
    }

    // ==================================================================== //
    // その他
    // ==================================================================== //    

    // ----------------------------------------
    // 生成
    // ----------------------------------------
    /// <summary>
    /// インスタンスが生成済か
    /// </summary>
    private static bool isCreated = false;


    // ----------------------------------------
    // 開発用
    // ----------------------------------------
    void OnDrawGizmos() {
        // Editor gizmos: wire spheres around the listener and a line from a point 40 units ahead
        // of it to the main camera.
        if( listenerGo != null )
        {
            // 音リスナー
            Gizmos.color = Color.cyan * 0.8f;
            Gizmos.DrawWireSphere( listenerGo.transform.position, 50.0f );

            // 最小ボリューム
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere( listenerGo.transform.position, 2.5f );

            // 最大ボリューム
            Gizmos.DrawWireSphere( listenerGo.transform.position, MaxVolume );

            // 最大～最小ボリューム
            Gizmos.DrawLine(
                listenerGo.transform.position + Vector3.up * MaxVolume,
                listenerGo.transform.position - Vector3.up * MaxVolume );

            Gizmos.DrawIcon(listenerGo.transform.position,"listener_icon");
            Gizmos.DrawLine(
                listenerGo.transform.position + listenerGo.transform.forward * 40.0f,
                Camera.main.transform.position );

        }
    }    

    // ----------------------------------------------
    // 以下プライベート
    // ----------------------------------------------

    // リスナーインスタンス
    static GameObject listenerGo;
    static GameObject managerGo;
    /// <summary>
    /// SetListenerPoint uses this as the listener's y coordinate, not as a length along the view
    /// ray.
    /// </summary>
    [SerializeField] private float           Distance = 200.0f;         // カメラとの距離
    /// <summary>
    /// A fixed rotation applied to the listener on every reposition, whatever the camera's
    /// rotation.
    /// </summary>
    [SerializeField] private Quaternion      Rotation = Quaternion.Euler( 30f, 45f, 0f );

    //--
    private bool    isAwayListener;
    /// <summary>
    /// Holds the previous Distance while the listener is away; it is meaningful only while
    /// isAwayListener is true.
    /// </summary>
    private float   stashDistance;

    // -----
    // カメラから見たリスナー位置に設定
    void SetListenerPoint( Transform aTrn, float distance, float flatY = 0.0f )
    {
        // Finds where the camera's forward ray meets the horizontal plane y = flatY: rY is the
        // height difference and vY is the ray's vertical component.
        float rY = flatY - Camera.main.transform.position.y;  // フラットな座標とカメラ座標の差
        float vY = Camera.main.transform.forward.y;         // カメラの視線

        // Vertical components within 0.01 of zero are pushed out to plus or minus 0.01, with
        // exactly 0 becoming -0.01, so a level camera never causes a division by zero.
        if( vY < 0.01f && vY > 0 ) { vY = 0.01f;    }
        if( vY > -0.01f && vY <= 0 ) { vY = -0.01f; }

        // Example: a camera at y 100 with forward.y of -0.5 gives rY -100 and addZ 200, a point
        // 200 units along the view ray at y 0.
        float addZ = rY / vY; // cameraから発射されるZベクトル
        aTrn.position = Camera.main.transform.position + Camera.main.transform.forward * addZ;

        // Only x and z come from the ray hit; y is replaced by distance, so with the default of
        // 200 the listener sits 200 units above that ground point.
        aTrn.position = new Vector3( aTrn.position.x,
                                     distance,
                                     aTrn.position.z);
        aTrn.transform.rotation = Rotation;
    }

    
    public void SetAwayListenerDistance()
    {
        // Stashes the current distance and moves the listener to AwayDistance from the next Update
        // on.
        stashDistance = Distance;
        Distance = AwayDistance;
        isAwayListener = true;
    }

    public void SetComebackListenerDistance()
    {
        // Restores the stashed distance only after SetAwayListenerDistance; otherwise Distance is
        // left unchanged.
        if( isAwayListener )
        {
            isAwayListener = false;
            Distance       = stashDistance;
        }
    }


    #region 定数・状態

    public     const float      MinVolume  = 0.0f; 
    public     const float      MaxVolume  = 100.0f;

    private    const float      AwayDistance    = 10000.0f;

    // シングルトン
    static     SoundManager     instance;

    static     bool             canPlaySound = true;

    /// <summary>
    /// Static, so it can be switched before Initialize. It gates PlayBGM and PlaySE, including the
    /// stop events that StopBGM plays through PlayBGM, but not StopSE, pause or volume calls.
    /// </summary>
    public static bool CanPlaySound
    {
        get { return canPlaySound; }
        set { canPlaySound = value; }
    }

    // シート毎の音量
    static Dictionary<string,int> dad;

    // ----------------------------------------------- //
    // BGM
    // ----------------------------------------------- //
    /// <summary>
    /// バンク情報
    /// </summary>
    public static readonly string InitBank = "Init.bnk";

    /// <summary>
    /// あらかじめ必ず読み込んでおくサウンドリストです。
    /// </summary>
    public static readonly Dictionary<string,List<string>> BuiltInSounds = new Dictionary<string, List<string>>() {
        { "PRE.bnk", new List<string>(){"Play_BGM_TITLE", "Stop_BGM_TITLE",
                                        "Play_BGM_WORLDMAP", "Stop_BGM_WORLDMAP",
                                        "SYSTEM_SE_ALLSTOP", "Play_UI_TAPSTART"}},
        { "PRE_02.bnk", new List<string>(){"Play_UI_DECIDE", "Play_UI_CANCEL", "Play_UI_SWIPE", "Play_UI_DIALOG",
                                           "Play_UI_TOGGLE"} },
    };
    // 音距離
    public static readonly float HOME_LISTENER_DISTANCE    = 200.0f;
    public static readonly float BATTLE_LISTENER_DISTANCE  = 1000.0f;

    #endregion

}

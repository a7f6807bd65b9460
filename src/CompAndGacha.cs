using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガチャ演出で切り替える各オブジェクトにこのコンポーネントを追加します。
/// Then add this component to any objects will be switched at Gacha movie.
/// </summary>
public class CompAndGacha : MonoBehaviour
{
    #region params

    // xml内で"txt-gained"から始まる名称のラベルを対象とし
    // 取得数のテキスト表示をイメージから翻訳したテキストに差替えるアプリケーション側の仕様
    private const string TextLabelGain02 = "txt-gained002";
    private const string TextLabelGain01 = "txt-gained001";

	/// <summary>
	/// ガチャ用メッシュレンダラ
	/// </summary>
	public MeshRenderer unit;

	/// <summary>
	/// ガチャ消化演出用メッシュレンダラ
	/// </summary>
	public MeshRenderer[] materialUnits;

    /// <summary>
    /// 表示するオブジェクトとその表示タイミングの情報リスト
    /// List of spawn object, time and other params.
    /// </summary>
    public ResourceSpawnInfo[] spawnInfos;

    /// <summary>再生 再生スキップ 完了 離脱 - Play Skip Finish Exit</summary>
    public enum MovieStatus
    {
        /// <summary>
        /// 再生中
        /// </summary>
        Play,

        /// <summary>
        /// 演出が終わって静止画面に変更を開始
        /// スキップ押下
        /// </summary>
        Skip,

        /// <summary>
        /// 常設モード
        /// </summary>
        Finish,

        /// <summary>
        /// フロー離脱
        /// </summary>
        Exit
    }

    /// <summary>
    /// 演出の実行時情報
    /// </summary>
    public MovieStatus Status;

    /// <summary>Spawnしたオブジェクト一時リスト - List of spawned gameobject</summary>
    private IList<GameObject> spawneds = new List<GameObject>();
    #endregion

    /// <summary>
    /// Runs every time the object is enabled, so re-enabling restarts the whole timed sequence from
    /// Play.
    /// </summary>
    void OnEnable()
    {
        Status = MovieStatus.Play;
        // 表示情報が存在するのであれば登録時間分遅延させて再生コルーチンを開始する
        // If there is the info, launch coroutine after suspend as registered time.
        foreach (ResourceSpawnInfo info in this.spawnInfos)
        {
            // Started by name so that StopCoroutine("Spawn") in DestroySpawned can cancel every
            // pending entry; a delegate-started coroutine would not be stopped by name.
            StartCoroutine("Spawn", info);
        }
    }

    /// <summary>
    /// Spawnの各情報再生用のコルーチン
    /// Coroutine to reproduce essence of the spawning info
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    IEnumerator Spawn(ResourceSpawnInfo info)
    {
        // 表示タイミング情報に設定された時間に遅延させる
        // Suspend to registered time.
        yield return new WaitForSeconds(info.time);
        // Each entry spawns once after its own delay; entries run independently, so their order
        // comes from their times, not from array order.
        ResouceSpawn(info);
    }

    /// <summary>
    /// 可能であれば演出をスキップします
    /// Skip the production if possible	
    /// </summary>
    public void SkipSpawn()
    {
        // Pending timed spawns must be stopped before the skipped result is shown, or late
        // coroutines would add duplicate objects on top of it.
        DestroySpawned();
        // Not started by name, so a later DestroySpawned does not stop this coroutine.
        StartCoroutine(ShowSkippedResult());
    }

    IEnumerator ShowSkippedResult()
    {
        // Waits one frame so the objects passed to Destroy are really gone before the full set is
        // spawned again.
        yield return null;
        // Skipping spawns every entry at once, ignoring their times, so the end state matches a
        // fully played sequence.
        foreach (ResourceSpawnInfo info in this.spawnInfos)
        {
            ResouceSpawn(info);
        }
    }

    /// <summary>
    /// 生成したオブジェクトを削除します
    /// Destroy the spawned object.
    /// </summary>
    public void DestroySpawned()
    {
        // Spawn用コルーチンを停止
        // Stop coroutine to suspend spawning.
        StopCoroutine("Spawn");
        // Spawnしたオブジェクトをすべて削除
        // Destroy already spawned object.
        foreach (GameObject spawn in this.spawneds)
        {
            // Destroy is deferred to the end of the frame; the objects still exist until then.
            Destroy(spawn);
        }
        // Cleared here so a later skip or replay does not try to destroy objects twice.
        this.spawneds.Clear();
    }

    /// <summary>
    /// 獲得オブジェクトにコンポーネントを追加する
    /// Add component to gain object.	
    /// </summary>
    /// <param name="ef">獲得オブジェクト</param>
    void TxtEffectAddComponent(GameObject ef)
    {
        // 獲得オブジェクト内の獲得数字表示オブジェクトを検索
        // Find nuber display object in gain object.
        foreach (UILabel label in ef.GetComponentsInChildren<UILabel>(true))
        {
            // Only the two gained-count labels are matched, by exact name.
            if (label.name == TextLabelGain01 || label.name == TextLabelGain02)
            {
                // UILabelにAOEコンポーネントを付加
                // Add component to UILabel.
                if (label.GetComponent<UILabelAOE>() == null)
                {
                    // Added only when missing so that spawning the same prefab again never stacks
                    // duplicate components.
                    UILabelAOE uilabel = label.gameObject.AddComponent<UILabelAOE>();
                    uilabel.useDLFont = true;
                    uilabel.FontSize = UILabelAOE.FontSizeType.ExtraExtraLarge;
                    uilabel.FontColor = UILabelAOE.FontColorType.Default;
                }
                
                // 各言語の画像テキスト参照用の文字列を指定
                // Set the key to refer to the localized image text.
                if (label.GetComponent<UILocalizeAOE>() == null)
                {
                    UILocalizeAOE localize = label.gameObject.AddComponent<UILocalizeAOE>();
                    localize.Key = "GACHA_EFFECT_GAINED_IMG";
                }
            }
        }
    }

    /// <summary>
    /// Every spawn sets Status to Finish, so Finish is reached as soon as the first entry appears,
    /// not after the last.
    /// </summary>
    void ResouceSpawn(ResourceSpawnInfo info)
    {
        // 指定したオブジェクトをスポーンして
        // Spawn fo the registered object.
        GameObject go = Instantiate(info.resource) as GameObject;
		// 親決定
        // Determine parent of the object.
		Transform goTransform = go.transform;

        // 獲得オブジェクトにコンポーネントを追加する
        // Add component to gain object.
        if (go.name.StartsWith("Txt_Gained_prefab"))
        {
            // Matched by name prefix; an instantiated prefab's name ends in "(Clone)", so
            // StartsWith is needed rather than equality.
            TxtEffectAddComponent(go);
        }

        // オブジェクト管理リストに追加
        // Add to gainobject list.
        this.spawneds.Add(go);
        // Always parents under the first UIRoot; this throws if no UIRoot exists in the scene.
        goTransform.parent = UIRoot.list[0].transform;
        goTransform.localPosition = Vector3.zero;
        // Reparenting keeps world values, so local position and scale are reset to sit at the
        // root's origin at unit size.
        goTransform.localScale = Vector3.one;
        // Player側ガチャ情報のStatus=finishに
        Status = MovieStatus.Finish;
    }
}

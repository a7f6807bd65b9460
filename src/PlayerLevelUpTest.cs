/*
 * Pressing S feeds a dummy parameter with ten building entries to the serialized PlayerLevelUpUI;
 * Start creates ResourceManager beforehand so that Initialize can use it.
 */
using UnityEngine;

/// <summary>
/// PlayerLevelUpの動作確認用
/// "s"キーでPlayerLevelUpUI表示
/// </summary>
public class PlayerLevelUpTest : MonoBehaviour
{
    [SerializeField]
    LevelUp.PlayerLevelUpUI ui;

    void Start()
    {
        // Resourceが未生成のためクラッシュするので、それの回避措置
        ResourceManager.EnsureCreation();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            var param = new LevelUp.PlayerLevelUpParamDummy();
            ui.Initialize(param);
        }
    }
}

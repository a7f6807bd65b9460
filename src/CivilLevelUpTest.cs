/*
 * Pressing S feeds a fixed dummy civilization level-up parameter to the serialized CivilLevelUpUI;
 * Start creates ResourceManager beforehand so that Initialize can use it.
 */
using UnityEngine;

/// <summary>
/// CivilLevelUpのテスト
/// "s"キーでCivilLeveUpUI表示
/// </summary>
public class CivilLevelUpTest : MonoBehaviour
{
    [SerializeField]
    LevelUp.CivilLevelUpUI ui;

    void Start()
    {
        // Resourceが未生成のためクラッシュするので、それの回避措置
        ResourceManager.EnsureCreation();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            var param = new LevelUp.CivilLevelUpParamDummy();
            ui.Initialize(param);
        }
    }
}

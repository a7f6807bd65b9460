/*
 * Pressing S feeds a fixed two-hero dummy parameter to the serialized HeroLevelUpUI; Start creates
 * ResourceManager beforehand so that Initialize can use it.
 */
using UnityEngine;

/// <summary>
/// HeroLevelUpの動作確認用
/// "s"キーでHeroLevelUpUI表示
/// </summary>
public class HeroLevelUpTest : MonoBehaviour
{
    [SerializeField]
    LevelUp.HeroLevelUpUI ui;

    void Start()
    {
        // Resourceが未生成のためクラッシュするので、それの回避措置
        ResourceManager.EnsureCreation();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            var param = new LevelUp.HeroLevelUpParamDummy();
            ui.Initialize(param);
        }
    }
}

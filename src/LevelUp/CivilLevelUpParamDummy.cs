/*
 * Fills a civilization level-up parameter with fixed display values, so the UI can be shown
 * without game data.
 */
namespace LevelUp
{
    /// <summary>
    /// CivilLevelUpTest用に使う簡易ダミークラス
    /// </summary>
    public class CivilLevelUpParamDummy : CivilLevelUpParam
    {
        public CivilLevelUpParamDummy()
        {
            Name = "Briton";
            IconSpriteName = "icon-civ-briton-m";
            BackgroundSpriteName = "bg-window-briton";
            Level = new IntPair(1, 2);
            Point = 800;
        }
    }
}

/*
 * Describes one tutorial reward by sprite name and quantity, and reduces its element type to a
 * hero flag.
 */
using DataModel;
using Sisters;
namespace DataModelImplements
{
    public class TutorialReward : ITutorialReward
    {
        public TutorialReward(string    spriteName,
                              int       num,
                              GameElementType elementType)
        {
            this.SpriteName = spriteName;
            this.Num = num;
            // Only GameElementType.hero sets IsHero; the element type itself is not kept.
            this.IsHero = elementType == GameElementType.hero;
        }


/// <summary>
/// 報酬のイメージ名
/// </summary>
        public string SpriteName
        {
            get;
            private set;
        }
/// <summary>
/// 数量
/// </summary>
        public int Num
        {
            get;
            private set;
        }
/// <summary>
/// ヒーローかどうか
/// </summary>
        public bool IsHero
        {
            get;
            private set;
        }
    }
}

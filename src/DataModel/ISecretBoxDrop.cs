/*
 * Drop data for a secret box. Each rarity has its probability and heroes, and a separate entry
 * gives one hero's master data.
 */
namespace DataModel
{
    public interface ISecretBoxDrop
    {
        int Rarity { get; }
        double Probability { get; }
        IHero[] Heroes { get; }
    }

	public interface ISecretBoxDropHeroRate
	{
		/// <summary>
		/// ヒーローマスターを返します。
		/// </summary>
		Sisters.HeroMaster heroMaster { get; }
	}
}

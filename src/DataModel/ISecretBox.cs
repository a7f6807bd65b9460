/*
 * Read-only model of one secret box on offer. It holds the box's type, cost and discount, the
 * amount the player holds, the start and end of its window in seconds, promoted heroes and bonus.
 * The two Refresh methods reload the pay information and the held value.
 */
using System;


namespace DataModel
{
    public interface ISecretBox
    {
        int ID { get; }

		SecretBoxType Type { get; }

		string Name { get; }

		string Description { get; }

		SecretBoxPayType PayType { get; }

		int PayValue { get; }

		int DiscountRate { get; }

		int OwnValue { get; }

		long TimeStartSeconds { get; }

		long TimeEndSeconds { get; }

		long RemainingSeconds { get; }

		IHero[] PromotionHeroes { get; }

		bool HasBonus { get; }

		int BonusQuantity { get; }

		string BonusGraphic { get; }

		string AssetGraphic { get; }

		/// <summary>
		/// ガチャを行うために必要なチケットが存在するかどうか
		/// </summary>
		bool EnoughValue { get; }

        void RefreshPayInfo();

        void RefreshOwnValue();
    }
}

/*
 * Markers on the world map. Every pin has integer X and Y coordinates. Two kinds extend it: a
 * rival, with person, civilization and tier display data, and a treasure, with its element type,
 * amount and campaign category.
 */
namespace DataModel
{
	public interface IWorldMapPin
	{
		int PinX { get; }
		int PinY { get; }
	}

	public interface IWorldMapRival : IWorldMapPin
	{
		int PersonId { get; }

		string Name { get; }

		string IconGraphic { get; }

		int Age { get; }

		int CivilizationId { get; }

		string CivilizationName { get; }

		string TierName { get; }	//	ティア名
		/// <summary>
		/// Unlike the other numeric fields, the class number is held as a string.
		/// </summary>
		string TierClassNumber { get; }
		string TierSpriteName { get; }	//	ティア画像関連名	（updateApi：wmRival.tier.applicationSpriteName）
		string TierIconSpriteName { get; }	//	ティア画像関連名	（紋章のスプライト版。　updateApi：wmRival.tier.applicationSpriteIconName）

		int CampaignCategoryId { get; }

		/// <summary>
		/// True for computer-controlled rivals rather than other players.
		/// </summary>
		bool IsNPC { get; }
	}

	/// <summary>
	/// Treasure pin, identified by a long ID, unlike the rival's int PersonId.
	/// </summary>
	public interface IWorldMapTreasure : IWorldMapPin
	{
		long ID { get; }

		Sisters.GameElementType GameElementType { get; }

		int Amount { get; }

		int CampaignCategoryId { get; }
	}
}

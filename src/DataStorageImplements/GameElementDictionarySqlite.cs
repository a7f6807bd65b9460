/*
 * Maps each GameElementType to a localized display name and to a fixed graphic asset name. Names
 * come from Localizer.Translate applied to a constant dictionary key. Graphics are returned as
 * literal strings. Both switches cover the same eight types and throw ArgumentException for any
 * other value. Nothing is read from storage.
 */
using System;
using System.Data;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{

    public class GameElementDictionarySqlite : GameElementDictionaryBase
    {
        /// <summary>
        /// The connection is accepted but not stored, because every key and asset name here is a
        /// constant.
        /// </summary>
        public GameElementDictionarySqlite(IDbConnection conn) { }

        /// <summary>
        /// These are dictionary keys, not display text; what the player sees depends on the tables
        /// Localizer.Translate reads at call time.
        /// </summary>
        private static string DIC_FOOD = "DIC_TERM_FOOD";
        private static string DIC_GOLD = "DIC_TERM_GOLD";
        private static string DIC_WOOD = "DIC_TERM_WOOD";
        private static string DIC_STONE = "DIC_TERM_STONE";
        private static string DIC_SOCIAL_POINT = "DIC_TERM_SOCIAL_POINTS";
        private static string DIC_MONEY = "DIC_TERM_GEM";
        private static string DIC_ALLIANCE_POINT = "DIC_TERM_ALLIANCE_POINTS";
        private static string DIC_CIVILIZATION_POINT = "DIC_TERM_TECHNOLOGY_POINT";

        /// <summary>
        /// Asset identifiers, returned verbatim by GetGraphic.
        /// </summary>
        private static string GRAPHIC_FOOD = "item-food-1";
        private static string GRAPHIC_WOOD = "item-wood-1";
        private static string GRAPHIC_GOLD = "item-gold-1";
        private static string GRAPHIC_STONE = "item-stone-1";
        private static string GRAPHIC_MONEY = "item-gem";
        private static string GRAPHIC_SOCIAL_POINT = "item-point-social";
        private static string GRAPHIC_ALLIANCE_POINT = "item-point-alliance";
        private static string GRAPHIC_CIVILIZATION_POINT = "item-point-tech";

        #region IGameElementDictionary implementation

        public override string GetName(GameElementType type)
        {

            // A new GameElementType needs a case here and in GetGraphic, or both methods throw for
            // it.
            switch (type)
            {
                case GameElementType.food:
                    return Localizer.Translate(DIC_FOOD);
                case GameElementType.gold:
                    return Localizer.Translate(DIC_GOLD);
                case GameElementType.wood:
                    return Localizer.Translate(DIC_WOOD);
                case GameElementType.stone:
                    return Localizer.Translate(DIC_STONE);
                case GameElementType.social_point:
                    return Localizer.Translate(DIC_SOCIAL_POINT);
                case GameElementType.civilization_point:
                    return Localizer.Translate(DIC_CIVILIZATION_POINT);
                case GameElementType.money:
                    return Localizer.Translate(DIC_MONEY);
                case GameElementType.alliance_point:
                    return Localizer.Translate(DIC_ALLIANCE_POINT);
                default:
                    // Unlike GetGraphic, this throw carries no message naming the type.
                    throw new ArgumentException();
            }

        }

        public override string GetDescription(GameElementType type)
        {
            // Throws for every type, including the eight handled elsewhere, so no description can
            // be obtained from this class.
            throw new ArgumentException();
        }

        public override string GetGraphic(GameElementType type)
        {
            switch (type)
            {
                case GameElementType.food:
                    return GRAPHIC_FOOD;
                case GameElementType.gold:
                    return GRAPHIC_GOLD;
                case GameElementType.wood:
                    return GRAPHIC_WOOD;
                case GameElementType.stone:
                    return GRAPHIC_STONE;
                case GameElementType.social_point:
                    return GRAPHIC_SOCIAL_POINT;
                case GameElementType.money:
                    return GRAPHIC_MONEY;
                case GameElementType.alliance_point:
                    return GRAPHIC_ALLIANCE_POINT;
                case GameElementType.civilization_point:
                    return GRAPHIC_CIVILIZATION_POINT;
            }

            // Reached only by values that no case matches; an undefined enum value appears in the
            // message as its number.
            throw new ArgumentException("GameElementType is invalid : " + type.ToString());

        }

        #endregion

    }
}

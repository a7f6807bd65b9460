/*
 * Holds one reward entry of an objective's reward pack as values fixed at construction. Its name,
 * description and graphic are looked up in the game element dictionary reached through
 * DataModelImplements.G on every read, with no caching.
 */
using UnityEngine;
using Sisters;

namespace DataModel
{
    public class ObjectiveRewardPack : IObjectiveRewardPack
    {
        private int rewardPackId;

        private int sortId;

        private GameElementType gameElementType;

        private int elementMId;

        private int amount;

        public ObjectiveRewardPack (int rewardPackId, int sortId, GameElementType gameElementType, int elementMId, int amount)
        {
            this.rewardPackId = rewardPackId;
            this.sortId = sortId;
            this.gameElementType = gameElementType;
            this.elementMId = elementMId;
            this.amount = amount;
        }

        public string Name {
            get {
                // The name key depends on both the element type and its elementMId, and is then
                // passed through Localizer.Translate.
                return Localizer.Translate (DataModelImplements.G
                .gameElementDictionary.GetName (gameElementType, elementMId));
            }
        }

        public string Description {
            // Only the element type is used here, so every element of the same type shows the same
            // translated description.
            get {
                return Localizer.Translate (DataModelImplements.G
                .gameElementDictionary.GetDescription (gameElementType));
            }
        }

        public string Graphic {
            // The graphic is looked up by type and elementMId and returned untranslated.
            get {
                return DataModelImplements.G
                .gameElementDictionary.GetGraphic (gameElementType, elementMId);
            }
        }

        public int SortId {
            get {
                return sortId;
            }
        }

        public GameElementType GameElementType {
            get {
                return gameElementType;
            }
        }

        public int ElementMId {
            get {
                return elementMId;
            }
        }

        public int Amount {
            get {
                return amount;
            }
        }
    }
}

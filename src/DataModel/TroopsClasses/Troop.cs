namespace DataModel.TroopsClasses
{
    /// <summary>
    /// The soldiers that go with one hero of a deck.
    /// </summary>
    public class Troop
    {
        public Troop(int soldierTypeId, int number)
        {
            SoldierTypeId = soldierTypeId;
            Number = number;
        }

        public int SoldierTypeId { get; private set; }
        public int Number { get; private set; }
    }
}

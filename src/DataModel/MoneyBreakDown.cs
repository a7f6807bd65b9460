namespace DataModel
{
    /// <summary>
    /// One line of the virtual money balance: a product, its price and how much of it is left.
    /// </summary>
    public class MoneyBreakDown
    {
        public MoneyBreakDown(string name, int unitAmount, string unitPrice, int totalBalance)
        {
            Name = name;
            UnitAmount = unitAmount;
            UnitPrice = unitPrice;
            TotalBalance = totalBalance;
        }

        public string Name { get; private set; }
        public int UnitAmount { get; private set; }
        public string UnitPrice { get; private set; }
        public int TotalBalance { get; set; }
    }
}

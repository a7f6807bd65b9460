using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// A country an alliance can name as its own; its flag sprite is named after the country id.
    /// </summary>
    public class Country : DataModel.ICountry
    {
        private readonly CountryMaster master;

        public Country(CountryMaster master)
        {
            this.master = master;
        }

        public int Id { get { return master.id; } }

        public string SymbolGraphic { get { return "icon-flag-" + master.id; } }
    }
}

using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// A country an alliance can give as its own, from the country master.
    /// </summary>
    public class Country : ICountry
    {
        private readonly CountryMaster master;

        public Country(CountryMaster master)
        {
            this.master = master;
        }

        public int Id { get { return master.id; } }

        public string SymbolGraphic { get { return master.graphic; } }
    }
}

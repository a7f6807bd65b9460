namespace Sisters
{
    /// <summary>
    /// The part of CivilizationAgeMaster that needs the data model.
    /// </summary>
    public partial class CivilizationAgeMaster
    {
        public DataModel.ResourceSet IncreaseAgeResource
        {
            get { return new DataModel.ResourceSet(this.increase_age_food, this.increase_age_wood, this.increase_age_stone, this.increase_age_gold); }
        }
    }
}

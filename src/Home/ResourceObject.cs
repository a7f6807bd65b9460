using DataModel;

namespace Home
{
    /// <summary>
    /// A building that produces a resource (food, wood, stone or gold), with the type of what it produces.
    /// </summary>
    public class ResourceObject : BuildingObject
    {
        public ResourceType Type { get; set; }
    }
}

/*
 * One pack entry: category, optional commodity id, name, amount and amount already held.
 */
using Sisters;

namespace DataModel
{
    public interface IPackItem
    {
        GameElementType CategoryId { get; }
        int? CommodityId { get; }
        string CommodityName { get; }
        int CommodityAmount { get; }
        int HasAmount { get; }
    }
}

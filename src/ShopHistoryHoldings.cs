/*
 * Shows the player's gem holdings as of the current clock time: the total and free gem counts,
 * then one line per purchased-gem breakdown. Each line gives the name, unit amount, unit price and
 * held balance. An empty breakdown list leaves the purchased label empty.
 */
using UnityEngine;
using DataModel;

public class ShopHistoryHoldings : MonoBehaviour
{
    [SerializeField] private UILabel time = null;
    [SerializeField] private UILabel totalGem = null;
    [SerializeField] private UILabel freeGem = null;
    [SerializeField] private UILabel purchasedGem = null;

    public void Setup(IMoneyBalance balance)
    {
        time.text = new LocalDateTime(DataModelImplements.G.Clock.Now).ToString();
        totalGem.text = string.Format(Model.Instance.D.UIDicMapping.Get("BUY_HISTORY_POSSES_GEM"), balance.TotalMoney);
        freeGem.text = string.Format(Model.Instance.D.UIDicMapping.Get("BUY_HISTORY_FREE_GEM_AMOUNT"), balance.FreeMoney);

        var bringingGemNum = string.Empty;
        foreach (var breakdown in balance.BreakDowns)
        {
            // Arguments are out of order in the template: {2} is the unit price and {3} is the gem
            // word, used twice. Each line ends with a newline.
            bringingGemNum += string.Format("{0} ({1} {3})/{2} : {4} {5} {3}\n", breakdown.Name,
                                                breakdown.UnitAmount, breakdown.UnitPrice,
                                                Model.Instance.D.UIDicMapping.Get("SHOP_LOG_GEM"),
                                                Model.Instance.D.UIDicMapping.Get("SHOP_LOG_HELD"),
                                                breakdown.TotalBalance);
        }
        purchasedGem.text = bringingGemNum;
    }
}

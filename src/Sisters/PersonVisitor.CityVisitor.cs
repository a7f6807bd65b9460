using System;
using DataModel;
using DataModelImplements;

namespace Sisters
{
    /// <summary>
    /// A visitor as the town shows it: its treasure request goes through the alliance service.
    /// </summary>
    public partial class PersonVisitor : ICityVisitor
    {
        public OtherPerson Person { get { return target_person; } }

        public TreasureRequestStatus Status { get { return G.allianceService.GetTreasureRequestStatus(this); } }

        public void TreasureRequest(Action callback)
        {
            G.allianceService.TreasureRequest(this, callback);
        }

        public void ReceiveTreasure(Action<IReceiveTreasureResult> callback)
        {
            G.allianceService.ReceiveTreasure(this, callback);
        }
    }
}

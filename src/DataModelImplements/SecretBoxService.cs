/*
 * Builds secret box views from master data for the current clock time, gives drop rates by rarity
 * and by hero, and runs a draw through the secret box remote. Each SecretBox view picks its
 * payment in RefreshPayInfo at construction. EnoughValue compares that price with what the player
 * holds, read live from the item or player service. SecretBoxUse turns the chosen payment into a
 * cost type for the request and applies the reply: possession, items, objective totals, then a
 * limit break or a new hero. It refreshes the box's payment before calling back. A closed box is
 * routed to its own callback through the error map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// The secret boxes open now, their drop rates, and a draw through the server.
    /// </summary>
    public class SecretBoxService : ISecretBoxService
    {
        /// <summary>
        /// Only masters open at the current time, ordered by sort; every call builds new views, so
        /// their payment info is current.
        /// </summary>
        public ISecretBox[] GetActiveSecretBoxes()
        {
            return G.secretboxMRepos.GetSecretBoxMasters(G.Clock.Now)
                .OrderBy(m => m.sort)
                .Select(m => (ISecretBox)new SecretBox(m))
                .ToArray();
        }

        public bool ExistsSpecialSecretBox()
        {
            // Special is what Type returns for event_ boxes.
            return GetActiveSecretBoxes().Any(b => b.Type == DataModel.SecretBoxType.Special);
        }

        public bool ExistsPlayableSecretBox()
        {
            // True when any open box can be paid now with its chosen payment.
            return GetActiveSecretBoxes().Any(b => b.EnoughValue);
        }

        /// <summary>
        /// One entry per rarity; the probability is the rarity's share of all rates (0 to 1; the screen shows it as a percent).
        /// </summary>
        public ISecretBoxDrop[] GetSecretBoxDrops(int secretBoxId)
        {
            var groups = G.secretboxMRepos.GetSecretBoxDropGroupMasters(secretBoxId).ToList();
            // Rates are summed as double so the division below is not integer division; for
            // example rates 10, 30 and 60 give 0.1, 0.3 and 0.6.
            double total = groups.Sum(g => (double)g.rate);
            // Highest rarity first; a total of 0 gives probability 0 instead of dividing by zero.
            return groups
                .OrderByDescending(g => g.rarity)
                .Select(g => (ISecretBoxDrop)new SecretBoxDrop(
                    g.rarity,
                    total == 0 ? 0 : g.rate / total,
                    G.secretboxMRepos.GetSecretBoxDropMasterHerosByRarity(secretBoxId, g.rarity).Select(h => (IHero)new Hero(h.hero_m_id)).ToArray()))
                .ToArray();
        }

        public IList<ISecretBoxDropHeroRate> GetSecretBoxDropHeroRates(int secretBoxMId)
        {
            // One entry per drop master, in the repository's sorted order, each holding that
            // hero's master.
            return G.secretboxMRepos.GetSecretBoxDropMastersSort(secretBoxMId)
                .Select(d => (ISecretBoxDropHeroRate)new SecretBoxDropHeroRate(G.unitMRepos.GetHeroMaster(d.hero_m_id)))
                .ToList();
        }

        public SecretBoxUseStatus GetSecretBoxUseStatus(int secretBoxMId)
        {
            // A new view resolves the payment the player would use now, with a held ticket taking
            // precedence.
            var box = new SecretBox(G.secretboxMRepos.GetSecretBoxMaster(G.Clock.Now, secretBoxMId));
            switch (box.PayType)
            {
                case SecretBoxPayType.Ticket:
                    // Ticket is reported without a value check, since RefreshPayInfo picks a
                    // ticket only when at least one is held and its price is 1.
                    return SecretBoxUseStatus.TICKET;
                case SecretBoxPayType.GachaPoint:
                    return box.EnoughValue ? SecretBoxUseStatus.SOCIAL_POINT : SecretBoxUseStatus.NOT_ENOUGH_SOCIAL_POINT;
                default:
                    // Gem and any other pay type are treated as virtual money.
                    return box.EnoughValue ? SecretBoxUseStatus.VIRTUAL_MONEY : SecretBoxUseStatus.NOT_ENOUGH_VIRTUAL_MONEY;
            }
        }

        /// <summary>
        /// Draws once; the gained hero joins the deck service and the payment is taken from the reply.
        /// A box that has closed calls noLongerAvailableCallback.
        /// </summary>
        public void SecretBoxUse(ISecretBox secretBox, Action<SecretBoxResult> callback, Action noLongerAvailableCallback)
        {
            // Uses the PayType from this box's last RefreshPayInfo.
            var costType = secretBox.PayType == SecretBoxPayType.Ticket ? GameElementType.item
                : secretBox.PayType == SecretBoxPayType.GachaPoint ? GameElementType.social_point
                : GameElementType.money;
            var request = new DataModelRemote.SecretBoxUseRequest(secretBox.ID, costType, G.objectiveService.PreAchievedIds);
            // Only this error code gets a handler here.
            var errors = new Dictionary<ErrorCode, Action> { { ErrorCode.SECRET_BOX_NO_LONGER_AVAILABLE, noLongerAvailableCallback } };
            G.secretBoxServiceRemote.SecretBoxUse(request, r =>
            {
                if (r.possession != null)
                {
                    G.playerService.UpdatePossession(r.possession);
                }
                G.itemService.UpdateItems(r.items);
                foreach (var statistic in r.objective_statistics)
                {
                    // Each objective group's total is replaced with the value from the reply.
                    G.objectiveService.UpdateObjectiveCriteriaTotal(statistic.ObjectiveGroup, statistic.TotalValue);
                }
                IHeroLimitBreak limitBreak = null;
                // With a limit break result, the hero is merged into the owned one instead of
                // being added; otherwise a hero not yet in the deck is added.
                if (r.limit_break_result != null)
                {
                    G.deckService.UpdateMergeHeroAndSocialPoint(r.limit_break_result);
                    limitBreak = new HeroLimitBreak(r.limit_break_result);
                }
                else if (r.person_hero != null && G.deckService.GetHeroByID(r.person_hero.id) == null)
                {
                    G.deckService.AddHero(r.person_hero);
                }
                // Read back from the deck service so the result holds the object it returns; null
                // when the reply carries no hero.
                IHero gained = r.person_hero == null ? null : G.deckService.GetHeroByID(r.person_hero.id);
                // Holdings changed with the payment, so the pay type may switch, for example from
                // ticket to points after the last ticket is used.
                secretBox.RefreshPayInfo();
                callback(new SecretBoxResult(secretBox, gained, limitBreak, secretBox.HasBonus));
            }, errors);
        }

        /// <summary>
        /// A view over one master, with its ticket master if there is one.
        /// </summary>
        private class SecretBox : ISecretBox
        {
            private readonly SecretBoxMaster master;
            private readonly SecretBoxTicketMaster ticket;

            public SecretBox(SecretBoxMaster master)
            {
                this.master = master;
                // May be null for a box without a ticket; RefreshPayInfo checks for that before it
                // reads the ticket.
                ticket = G.secretboxMRepos.GetSecretBoxTicketMaster(master.secret_box_m_id);
                RefreshPayInfo();
            }

            public int ID { get { return master.secret_box_m_id; } }

            public DataModel.SecretBoxType Type
            {
                get
                {
                    // social_point maps to Normal, event_ to Special, and any other type to
                    // Premium.
                    switch (master.secret_box_type)
                    {
                        case Sisters.SecretBoxType.social_point:
                            return DataModel.SecretBoxType.Normal;
                        case Sisters.SecretBoxType.event_:
                            return DataModel.SecretBoxType.Special;
                        default:
                            return DataModel.SecretBoxType.Premium;
                    }
                }
            }

            public string Name { get { return master.Name; } }

            public string Description { get { return master.EventDescription; } }

            public SecretBoxPayType PayType { get; private set; }

            public int PayValue { get; private set; }

            public int DiscountRate { get { return 0; } }

            /// <summary>What the player holds now of what pays the box.</summary>
            public int OwnValue
            {
                get
                {
                    switch (PayType)
                    {
                        case SecretBoxPayType.Ticket:
                            var ticketItem = G.itemService.GetItemById(ticket.item_m_id);
                            // 0 when the player holds none of the ticket item; this branch is
                            // reached only after RefreshPayInfo has found a ticket master.
                            return ticketItem == null ? 0 : ticketItem.Amount;
                        case SecretBoxPayType.GachaPoint:
                            return G.playerService.SocialPoint;
                        default:
                            return G.playerService.VirtualMoney;
                    }
                }
            }

            public long TimeStartSeconds { get { return master.time_start; } }

            public long TimeEndSeconds { get { return master.time_end; } }

            /// <summary>
            /// Clamped at 0 once the end time has passed.
            /// </summary>
            public long RemainingSeconds { get { return Math.Max(0, master.time_end - G.Clock.Now); } }

            public IHero[] PromotionHeroes
            {
                get { return G.secretboxMRepos.GetSecretBoxDropMastersSort(ID).Select(d => (IHero)new Hero(d.hero_m_id)).ToArray(); }
            }

            public bool HasBonus { get { return master.bonus_item_id != null; } }

            public int BonusQuantity { get { return master.quantity ?? 0; } }

            public string BonusGraphic
            {
                // Empty string when the box has no bonus item.
                get { return HasBonus ? G.itemMRepos.GetItemMaster(master.bonus_item_id.Value).Graphic : string.Empty; }
            }

            public string AssetGraphic { get { return master.asset; } }

            /// <summary>
            /// Example: a ticket price is 1, so holding one ticket is enough.
            /// </summary>
            public bool EnoughValue { get { return OwnValue >= PayValue; } }

            /// <summary>
            /// A ticket the player holds pays first; otherwise social points for a social point box,
            /// else virtual money.
            /// </summary>
            public void RefreshPayInfo()
            {
                var ticketItem = ticket == null ? null : G.itemService.GetItemById(ticket.item_m_id);
                if (ticketItem != null && ticketItem.Amount > 0)
                {
                    PayType = SecretBoxPayType.Ticket;
                    PayValue = 1;
                }
                else
                {
                    // Only social_point boxes fall back to social points; every other type costs
                    // virtual money at cost_amount.
                    PayType = master.secret_box_type == Sisters.SecretBoxType.social_point ? SecretBoxPayType.GachaPoint : SecretBoxPayType.Gem;
                    PayValue = master.cost_amount;
                }
            }

            /// <summary>OwnValue reads the holding when asked: nothing to refresh.</summary>
            public void RefreshOwnValue()
            {
            }
        }

        private class SecretBoxDrop : ISecretBoxDrop
        {
            /// <summary>
            /// Probability is the 0 to 1 share computed in GetSecretBoxDrops.
            /// </summary>
            public SecretBoxDrop(int rarity, double probability, IHero[] heroes)
            {
                Rarity = rarity;
                Probability = probability;
                Heroes = heroes;
            }

            public int Rarity { get; private set; }

            public double Probability { get; private set; }

            public IHero[] Heroes { get; private set; }
        }

        private class SecretBoxDropHeroRate : ISecretBoxDropHeroRate
        {
            public SecretBoxDropHeroRate(HeroMaster heroMaster)
            {
                this.heroMaster = heroMaster;
            }

            public HeroMaster heroMaster { get; private set; }
        }
    }
}

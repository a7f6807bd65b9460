using System;
using System.Collections.Generic;
using DataModel;
using DataModelRemote;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Creates, logs in and transfers the player's account; each ends with a login, whose reply
    /// becomes the data model with the campaign's statuses of the world map. After a transfer the player is shown whose data came over.
    /// </summary>
    public class AccountService : IAccountService, IEventTriggerable
    {
        /// <summary>
        /// The person whose data was transferred, until the player has seen it; kept across the
        /// reboot that follows a transfer.
        /// </summary>
        static LinkedPerson transferredPerson;

        public void Create(Action onLoginResponse, string name, int civId, int lang, PersonDataLink dataLink)
        {
            G.accountServiceRemote.AccountCreate(new AccountCreateRequest(name, civId, lang, dataLink), response => Login(onLoginResponse), null);
        }

        public void Transfer(Action onLoginResponse, PersonDataLink dataLink, LinkedPerson linkedPerson)
        {
            G.accountServiceRemote.AccountTransfer(dataLink, linkedPerson, response =>
            {
                transferredPerson = linkedPerson;
                Login(onLoginResponse);
            }, null);
        }

        public void Login(Action onLoginResponse)
        {
            G.accountServiceRemote.Login(new LoginRequest(), response =>
            {
                // The campaign's statuses come with the world map; the battle service built from the login reads them.
                G.battleServiceRemote.CallWorldMap(false, map =>
                {
                    G.campaignService.SelfRefresh(map.campaign_status, map.world_map_rivals, map.person_world_map_treasures);
                    G.composition.ApplyAccountLoginResponse(response);
                    onLoginResponse();
                }, null);
            });
        }

        public int IntervalSeconds
        {
            get { return 1; }
        }

        public List<CityEvent> GetEvents()
        {
            if (transferredPerson == null)
            {
                return null;
            }
            return new List<CityEvent> { new DataTransferEvent(transferredPerson.id.ToString(), transferredPerson.name, transferredPerson.level) };
        }

        public void Save(CityEvent cityEvent)
        {
            if (cityEvent is DataTransferEvent)
            {
                transferredPerson = null;
            }
        }
    }
}

/*
 * Account creation, transfer and login, each reporting completion through a parameterless Action
 * callback.
 */
using System;

namespace DataModel {


    public interface IAccountService {
        void Create(Action onLoginResponse, string name, int civId, int lang, Sisters.PersonDataLink dataLink);
        void Transfer(Action onLoginResponse, Sisters.PersonDataLink dataLink, Sisters.LinkedPerson linkedPerson);
        void Login(Action onLoginResponse);
    }

}

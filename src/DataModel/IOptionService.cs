/*
 * Option toggles for remote push notification and SNS connections. Enabling push needs a device
 * token and object id and completes through a callback; the SNS setters take only a flag.
 */
using Sisters;
using System;

namespace DataModel
{
    public interface IOptionService
    {
        bool CanRemotePushNotification { get; }
        bool CanConnectFacebook { get; }
        bool CanConnectTwitter { get; }
	    bool CanConnectGoogle { get; }

        void SetRemotePushNotification(bool flg, string deviceToken, string objectId, Action callback);
        void SetConnectFacebook(bool flg);
        void SetConnectTwitter(bool flg);
		void SetConnectGoogle(bool flg);
    }
}

/*
 * Registers this device's Parse installation with the game server, then copies the player's
 * language and push setting into Parse columns. SyncInitData sends the installation object id, the
 * push setting and, when needed, the device token through the option service. SyncToPrase runs in
 * that call's completion callback. A single lazily created instance holds the flag that stops
 * registration from repeating.
 */
using UnityEngine;
using Sisters;
using DataModel;

namespace Home
{
    public class SyncParse : BaseCtrl
    {
        private static SyncParse syncParse;
        private bool isSyncedToServer;

        private SyncParse () {}
        public static SyncParse Instance () {
            if (syncParse == null) {
                syncParse = new SyncParse ();
            }
            return syncParse;
        }

        public void SyncInitData () {
            bool hasObjectIdOnServer = Model.Instance.D.PlayerService.HasObjectId;
            bool hasPushNotificaitionOn = Model.Instance.D.PlayerService.RemotePushOn;

            // Skipped when this instance has already synced or the server already has an object
            // id.
            if (!isSyncedToServer && !hasObjectIdOnServer) {
                var installationData = Game.Instance.AoeClientObject.GetParseInstallationData ();
                var objectId = Game.Instance.AoeClientObject.GetParseObjectId (installationData);

                // An empty object id leaves the flag false, so a later call tries again. The flag
                // is set before the request is sent, so a second call made while it is pending
                // sends nothing.
                if ( !string.IsNullOrEmpty (objectId) && !isSyncedToServer) {
                    isSyncedToServer = true;

                    // DeviceTokenをサーバーに送る
                    bool hasDeviceTokenOnServer = Model.Instance.D.PlayerService.HasDeviceToken;
                    // A null token is sent when the server already holds one.
                    string deviceToken = hasDeviceTokenOnServer ? null : Game.Instance.AoeClientObject.GetParseDeviceToken (installationData);
                    Model.Instance.D.OptionService.SetRemotePushNotification (hasPushNotificaitionOn, deviceToken, objectId, () => {
                        SyncToPrase ();
                    });
                }
            }
        }

        public void SyncToPrase () {
            // The language is sent as its enum's integer value in string form.
            var language = ((int) Model.Instance.D.PlayerService.Language).ToString();
            var isPushNotificationEnabled = Model.Instance.D.PlayerService.RemotePushOn;
            Game.Instance.AoeClientObject.UpdateParseColumn (ClientObject.ParseColumn.languageCode, language);
            Game.Instance.AoeClientObject.UpdateParseColumn (ClientObject.ParseColumn.isPushNotificationEnabled, isPushNotificationEnabled);
        }
    }
}

// Stand-in for the push notification service's client: this build has no such service, so the device has
// no installation on it; the columns set are kept for what asks again.
using System.Collections.Generic;
using UnityEngine;

namespace ClientObject
{
    public class AoeClientObject : MonoBehaviour
    {
        private readonly Dictionary<ParseColumn, object> columns = new Dictionary<ParseColumn, object>();

        /// <summary>The installation of this device on the service: none.</summary>
        public IDictionary<string, object> GetParseInstallationData()
        {
            return null;
        }

        public string GetParseObjectId(IDictionary<string, object> installationData)
        {
            return Field(installationData, "objectId");
        }

        public string GetParseDeviceToken(IDictionary<string, object> installationData)
        {
            return Field(installationData, "deviceToken");
        }

        public void UpdateParseColumn(ParseColumn column, string value)
        {
            columns[column] = value;
        }

        public void UpdateParseColumn(ParseColumn column, bool value)
        {
            columns[column] = value;
        }

        private static string Field(IDictionary<string, object> data, string name)
        {
            object value;
            return data != null && data.TryGetValue(name, out value) ? value as string : null;
        }
    }
}

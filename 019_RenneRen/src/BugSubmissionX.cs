/*
 * Request and result models for sending a bug report to HQ, carrying the exception text, device
 * details and app version. The version is held as a Version but travels in JSON as the string
 * property AppVersionStr.
 */
using System;
using Newtonsoft.Json;

namespace RenneRen
{
    public class BugSubmissionRequestX : XamModelRequestHQ
    {
        public string DbVersion;
        public string ExceptionMessageText;
        public string ExceptionStackTrace;
        public long RegKeyNum;
        public long ClinicNumCur;
        public string DeviceId;
        public ApplicationTarget AppTarget;
        public string EConnectorVersion;
        public long MWUserIdentifier;
        public DateTime TimeSignalsLastReceived;
        public string DevicePlatform;
        public string DeviceModel;
        public string DeviceVersion;
        public string DeviceManufacturer;
        [JsonIgnore]
        public Version AppVersion;

        [JsonProperty(PropertyName = "AppVersion")]
        public string AppVersionStr
        {
            get
            {
                // Null when AppVersion is unset.
                return AppVersion?.ToString();
            }
            set
            {
                // TryParse leaves null in the field when it fails, so it is reset to 0.0; for
                // example "abc" or an empty string gives 0.0, while "1.2.3" gives 1.2.3.
                if (!Version.TryParse(value, out AppVersion))
                {
                    AppVersion = new Version(0, 0);
                }
            }
        }
    }

    public class BugSubmissionResultX : XamModelResultHQ
    {
        public bool IsSuccessful;
    }
}

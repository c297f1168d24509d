/*
 * Request and result models for logging in to HQ. Each carries a Version that is hidden from JSON
 * and sent as a string property, so a missing or unparsable value reads back as 0.0. The result
 * also tells whether the session is BYOD and derives a major.minor version from the eConnector
 * version.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneRen
{
    public class HqLoginRequestX : XamModelRequestHQ
    {
        public string Username;
        public string Password;
        public string Token;
        public string ByodToken;
        [JsonIgnore]
        public Version AppVersion;
        public ApplicationPlatform ApplicationPlatform;
        public long RegKeyNum;
        public long ClinicNum;
        public ApplicationTarget AppTarget;

        [JsonProperty(PropertyName = "AppVersion")]
        public string AppVersionStr
        {
            get
            {
                // Null when AppVersion is unset, so XamConvert's null-ignoring settings leave the
                // property out of the JSON.
                return AppVersion?.ToString();
            }
            set
            {
                // A failed parse leaves null in the field, so it is reset to 0.0. A null or empty
                // string also ends up here.
                if (!Version.TryParse(value, out AppVersion))
                {
                    AppVersion = new Version(0, 0);
                }
            }
        }
    }

    public class HqLoginResultX : XamModelResultHQ
    {
        /// <summary>
        /// Kept out of JSON; EConnectorVersionStr below carries it as text.
        /// </summary>
        [JsonIgnore]
        public Version EConnectorVersion;
        public string Token;
        public DateTime TokenExpirationDate;
        public bool IsAppOutdated;
        public string EndpointURL;
        public long ClinicNum;
        public string RegKey;
        public long RegKeyNum;
        public long CustPatNum;
        public ApplicationTarget AppTarget;
        public string PushHubUrl;
        public string PushHubKey;
        public string PushHubName;
        public string RequestKey;
        public string ByodToken;
        public string ConnectionString;
        public bool EClipboardClinicalEnabled;
        public List<long> ListClinicsSignedUp;

        /// <summary>
        /// Returns true if this HqLoginResultX is for a BYOD session.
        /// </summary>
        [JsonIgnore]
        public bool IsByodSession => !String.IsNullOrEmpty(ByodToken);

        [JsonIgnore]
        public Version ODMajorVersion
        {
            get
            {
                return new Version(EConnectorVersion.Major, EConnectorVersion.Minor);
            }
        }

        [JsonProperty(PropertyName = "EConnectorVersion")]
        public string EConnectorVersionStr
        {
            get
            {
                return EConnectorVersion?.ToString();
            }
            set
            {
                // Same fallback as the request's AppVersionStr: "19.4" parses as 19.4, and ""
                // becomes 0.0.
                if (!Version.TryParse(value, out EConnectorVersion))
                {
                    EConnectorVersion = new Version(0, 0);
                }
            }
        }
    }
}

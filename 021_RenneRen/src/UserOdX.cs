using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneRen
{
    public class UserOdX : XamModel
    {
        public long UserNum { get; set; }

        /// <summary>
        /// The UserName that used to login.
        /// </summary>
        public string UserName { get; set; }

        public long EmployeeNum { get; set; }

        /// <summary>
        /// The EmployeeName expected to be 'Last, First'
        /// </summary>
        public string EmployeeName { get; set; }

        public long ProvNum { get; set; }

        public long ClinicNum { get; set; }

        /// <summary>
        /// Left out of JSON, so after deserialization Prov is null and DisplayName falls back to
        /// EmployeeName or UserName.
        /// </summary>
        [JsonIgnore]
        public ProviderX Prov { get; set; } = null;

        public string Pin { get; set; }

        ///<summary>Minutes that a PIN sign-in lasts.</summary>
        public int ExpirationFreq { get; set; }

        ///<summary>True if the user may only use the clinics in ListAvailableClinics.</summary>
        public bool ClinicIsRestricted { get; set; }

        /// <summary>
        /// XamConvert drops nulls when writing, so this can be null on the receiving side.
        /// </summary>
        public List<long> ListAvailableClinics { get; set; }

        public ProviderDashboardDataX ProviderDashboardData { get; set; }

        /// <summary>
        /// The "Prov.DisplayName" or EmployeeName or UserName in that fallback order.
        /// </summary>
        [JsonIgnore]
        public string DisplayName
        {
            get
            {
                if (Prov != null && !string.IsNullOrEmpty(Prov.DisplayName))
                {
                    return Prov.DisplayName;
                }
                else if (!string.IsNullOrEmpty(EmployeeName))
                {
                    return EmployeeName;
                }
                else
                {
                    // May be null when UserName was never set.
                    return UserName;
                }
            }
        }
    }
}

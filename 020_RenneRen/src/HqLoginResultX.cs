using Newtonsoft.Json;
using System;

namespace RenneRen {
	/// <summary>
	/// HQ sign-in result that tells the client where to send later requests and how to reach the
	/// push hub.
	/// </summary>
	public class HqLoginResultX : XamModelResultHQ {
		///<summary>The Major and Minor version to use for getting the matching HQ Authentication URL.</summary>
		[JsonIgnore]
		public Version EConnectorVersion;
		/// <summary>
		/// Token is only meaningful until TokenExpirationDate.
		/// </summary>
		public string Token;
		///<summary>Not taking into account Daylight Savings Time.</summary>
		public DateTime TokenExpirationDate;
		public bool IsAppOutdated;
		///<summary>The URL that will service all future XamModel requests.</summary>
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

		///<summary>Only the major and minor parts of EConnectorVersion, used for version checks.</summary>
		[JsonIgnore]
		public Version ODMajorVersion {
			get {
				return new Version(EConnectorVersion.Major,EConnectorVersion.Minor);
			}
		}

		/// <summary>
		/// Returns true if this HqLoginResultX is for a BYOD session.
		/// </summary>
		[JsonIgnore]
		public bool IsByodSession => !String.IsNullOrEmpty(ByodToken);

		/// <summary>A string redirect to property EConnectorVersion</summary>
		[JsonProperty("EConnectorVersion")]
		public string EConnectorVersionStr {
			get {
				// Returns null when EConnectorVersion is unset, so the JSON value is null rather
				// than an empty string.
				return EConnectorVersion?.ToString();
			}
			set {
				// On success TryParse has already assigned EConnectorVersion.
				if(!Version.TryParse(value,out EConnectorVersion)) {
					EConnectorVersion=new Version();
				}
			}
		}
	}
}

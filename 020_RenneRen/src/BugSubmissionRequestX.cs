/*
 * Carries a client bug report to the HQ-only endpoint, adding exception text, registration,
 * clinic, device and app details to the base IP address field. AppVersion itself is skipped by
 * JSON and travels as the string AppVersionStr.
 */
using Newtonsoft.Json;
using System;

namespace RenneRen {
	public class BugSubmissionRequestX : XamModelRequestHQ {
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
		///<summary>A string redirect to property AppVersion</summary>
		[JsonProperty("AppVersion")]
		public string AppVersionStr {
			get {
				return AppVersion?.ToString();
			}
			set {
				// A string TryParse cannot read, null included, leaves AppVersion as version 0.0
				// instead of null.
				if(!Version.TryParse(value, out AppVersion)) {
					AppVersion = new Version();
				}
			}
		}
	}
}

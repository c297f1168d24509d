/*
 * Login request to HQ with credentials or tokens, app platform and target, registration key and
 * clinic numbers.
 */
using Newtonsoft.Json;
using System;

namespace RenneRen {
	public class HqLoginRequestX : XamModelRequestHQ {
		public string Username;
		public string Password;
		public string Token;
		public string ByodToken;
		[JsonIgnore]
		public Version AppVersion;
		///<summary>A string redirect to property AppVersion</summary>
		[JsonProperty("AppVersion")]
		public string AppVersionStr {
			get {
				return AppVersion?.ToString();
			}
			set {
				// An unreadable or null string yields version 0.0, so AppVersion is non-null once
				// this setter has run.
				if(!Version.TryParse(value, out AppVersion)) {
					AppVersion = new Version();
				}
			}
		}
		public ApplicationPlatform ApplicationPlatform;
		public long RegKeyNum;
		public long ClinicNum;
		public ApplicationTarget AppTarget;
	}
}

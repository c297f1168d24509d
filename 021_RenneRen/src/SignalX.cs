using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneRen{
	/// <summary>
	/// Signals are used for refreshing the display.  Little pinpricks of information are sent to let the UI of the client program know
	/// what and/or how to refresh.
	/// </summary>
	public class SignalX:XamModel {
		///<summary>The kind of signal.</summary>
		public SignalType SignalType;
		///<summary>Primary keys identifying which specific items should be refreshed.</summary>
		public List<long> ListPrimaryKeys;
		///<summary>Supplementary information for the receiving workstation to use if they need it.  A list of XamModels.  Should be used selectively and appropriately.  It shouldn't be relied upon that these are populated for every signal sent.</summary>
		public List<XamModel> ListTags;
		///<summary>In use for automatic refreshing. This datetime is compared to the current time to decide if enough time has passed and the workstation should refresh again in order to keep up with centralized changes.</summary>
		public DateTime TimeRefreshed;
		///<summary>Anything that other functions need to stick in the signal.</summary>
		public object ExtraTag;

		/// <summary>
		/// ListPrimaryKeys and ListTags stay null after construction, so readers must handle null.
		/// ExtraTag is written with its $type, and on read only types from this assembly are bound.
		/// </summary>
		public SignalX()
		{
			
		}
	}
}

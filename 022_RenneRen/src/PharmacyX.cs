using System.Collections.Generic;

namespace RenneRen {
	/// <summary>
	/// Pharmacy record. ListClinicNums has no initializer and is null until assigned, so check it
	/// before enumerating.
	/// </summary>
	public class PharmacyX : XamModel {
		///<summary>Primary key.</summary>
		public long PharmacyNum { get; set; }
		///<summary>Store name or corporate name.</summary>
		public string StoreName { get; set; }
		public string Phone { get; set; }
		public string Fax { get; set; }
		///<summary>Address field 1.</summary>
		public string Address { get; set; }
		///<summary>Address field 2.</summary>
		public string Address2 { get; set; }
		///<summary>City.</summary>
		public string City { get; set; }
		///<summary>State code.</summary>
		public string State { get; set; }
		///<summary>Zip code.</summary>
		public string Zip { get; set; }
		///<summary>Store hours or other notes.</summary>
		public string Note { get; set; }
		///<summary>List of clinic nums this pharmacy is shared with.</summary>
		public List<long> ListClinicNums { get; set; }
	}
}

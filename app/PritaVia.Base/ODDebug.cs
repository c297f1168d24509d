namespace PritaVia.Base {
	///<summary>What the device tells of where it runs, for those who look after it: the older check-in menu heads with ClinicDescription.</summary>
	public static class ODDebug {
		///<summary>The description of the clinic that the device checks in for; blank until one is given.</summary>
		public static string ClinicDescription { get; set; }="";
	}
}

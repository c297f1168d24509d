namespace RenneRen
{
    /// <summary>
    /// Base for every request sent to headquarters. Each request type inherits it, so the IPAddress
    /// travels with all of them.
    /// </summary>
    public class XamModelRequestHQ
    {
        //Server field would go here if HQ weren't sending a bunch of different server environments.
        public string IPAddress;
    }

    /// <summary>
    /// Base for every headquarters result, so each response carries IsValid and the error text next
    /// to its own fields.
    /// </summary>
    public class XamModelResultHQ
    {
		/// <summary>
		/// Instead of returning true or false for success, the WebServices call will return this object. If IsValid is true, that means the call completed
		/// successfully, but more information may be needed. If IsValid is false, careful, the object passed in is not what we thought it would be, and 
		/// something may need to be looked at. Not all results will need to return this as a property, such as bug submission.
		/// </summary>
		public bool IsValid;
		/// <summary>
		/// Gives details as to why IsValid is (or is not) true. Example, "This email does not work with this version of your eConnector."
		/// </summary>
		public string ErrorText;
        /// <summary>
        /// Purely for the developer's usage. To show a cause for failure would definitely confuse the customer, but we will need to track this value in Sentry.
        /// </summary>
		public string ErrorTextVerbose;

    }
}

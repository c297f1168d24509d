namespace RenneRen {
	///<summary>The server needs a yes or no from the user before it goes on: Message is the question, and the answer goes back keyed by Identifier (ConnectionManager.RunWebMethodWithInput).</summary>
	public class XamInputException : XamException {
		public string Identifier { get; set; }

		public XamInputException(string message,string identifier) : base(message) {
			Identifier=identifier;
		}
	}
}

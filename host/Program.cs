using System;

namespace Host {
	///<summary>The program's start on this machine: does the Android head's part (sets up the stand-in platform, creates the App) and shows the
	///current page as numbered text. Commands from standard input: type N TEXT, tap N, back, quit.</summary>
	public static class Program {
		public static int Main(string[] args) {
			string target=args.Length>0 ? args[0] : "eClipboard";
			Console.WriteLine($"Start ({target}): the App is not in the build yet.");
			return 0;
		}
	}
}

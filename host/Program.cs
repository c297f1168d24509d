using System;
using Platform;

namespace Host {
	///<summary>The program's start on this machine: does the Android head's part (sets up the stand-in platform, creates the App) and shows the
	///current page as numbered text. Commands from standard input: type N TEXT, tap N, drag N M, back, quit.</summary>
	public static class Program {
		public static int Main(string[] args) {
			string target=args.Length>0 ? args[0] : "eClipboard";
			//The HQ login server's stand-in answers where the setting points, when that is this machine.
			string hqURL=PritaVia.Base.PersistentProperties.WebServiceMainHqURL;
			using HqServer hqServer=new Uri(hqURL).IsLoopback ? new HqServer(hqURL) : null;
			if(hqServer!=null) {
				Console.WriteLine($"(HQ login server stand-in at {hqURL}: office's version {hqServer.EConnectorVersion}, user {hqServer.UserName}, password {hqServer.Password}, email {hqServer.Email}, code {hqServer.RecoveryCode})");
			}
			//The office's web service stand-in where the setting points (the sign-in gives the device its address).
			string officeURL=Environment.GetEnvironmentVariable("WEBSERVICEMAIN_URL") ?? "http://localhost:5081/WebServiceMain";
			using OfficeServer office=hqServer!=null && new Uri(officeURL).IsLoopback ? new OfficeServer(officeURL) : null;
			if(office!=null) {
				hqServer.OfficeURL=office.URL;
				//The office lets a new device in unless the setting OFFICE_ALLOW_NEW_DEVICES is false (as when its staff have not enabled the device).
				office.AllowNewDevices=Environment.GetEnvironmentVariable("OFFICE_ALLOW_NEW_DEVICES")!="false";
				Console.WriteLine($"(office's web service stand-in at {officeURL}: user {office.UserName}, password {office.UserPassword}; Pat Lee, born 1/1/1980, booked today (a signed consent on file) and sent a check-in link, eclipboard://checkin/{office.SendCheckinLink("Pat","Lee")}; the code it sends: {office.ByodCode})");
				office.AddProduction(1,"Crown",1200);//Pat Lee has a crown done, which a payment plan can take
				Console.WriteLine($"(payment plan unlock code: {office.SendPayPlanToKiosk(1,100)}, her crown's plan at $100 a month, to sign at the kiosk)");
				long treatPlanNum=office.AddTreatPlan(1);
				office.SaveTreatPlan(treatPlanNum,"Crown");//and saved it for her to sign (the clinician's Tx Plans, Sign Plans)
				Console.WriteLine($"(the office sent Pat Lee's treatment plan, made from her crown, to the kiosk: its unlock code {office.HandOutUnlockCode(office.TreatPlanForKiosk(treatPlanNum))})");
				office.ChartMedical(1,"Hypertension","Lisinopril","Penicillin");//and a problem, a medication and an allergy on their medical chart
				office.AddDocument(1,"Consent.pdf","Signed consent",System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"));
				office.ListRows.Add(new OfficeServer.Row { SignalType=RenneRen.SignalType.Provider,PrimaryKey=2,XamModel=new RenneRen.ProviderX { ProvNum=2,FName="Hana",LName="Ito",Abbreviation="HI",PreferredName="Hana" },DateTChanged=DateTime.Now });//and a hygienist, who has no one booked
				Console.WriteLine($"(Pat Lee has a card on file, {office.AddCreditCard(1,"4111111111111111")}; the office sent her a statement and her account to the kiosk for a payment: unlock code {office.SendAccountForPayment(1)})");
			}
			var screen=new Screen();
			var app=Head.Start(target);
			MainLoop.Pump();
			Console.Write(screen.Render());
			string line;
			while((line=Console.ReadLine())!=null) {
				string[] words=line.Trim().Split(' ',3,StringSplitOptions.RemoveEmptyEntries);
				string command=words.Length>0 ? words[0] : "";
				//N is a line's number, or (for tap, with no spaces for type) a text that the line holds.
				if(!int.TryParse(words.Length>1 ? words[1] : "",out int n) && words.Length>1) {
					n=screen.Find(command=="tap" ? line.Trim().Substring(4).Trim() : words[1]);
				}
				if(command=="quit") {
					return 0;
				}
				Console.WriteLine($"> {line.Trim()}");
				bool done=true;
				// Run as a touch on the device: on the main thread, where an error goes to the app's crash handler.
				MainLoop.Post(() => {
					switch(command) {
						case "type": done=screen.Type(n,words.Length>2 ? words[2] : ""); break;
						case "tap": done=screen.Tap(n); break;
						//A finger drags line N onto M (a line's number or a text, on the screen as it shows during the drag).
						case "drag": done=words.Length>2 && screen.Drag(n,words[2]); break;
						case "back": screen.Back(); break;
						//An app link that the device hands the app (eclipboard://checkin/TOKEN or https://HOST/checkin/TOKEN).
						case "link": app.SendOnAppLinkRequestReceived(new Uri(words[1])); break;
						//The device sends the app to the background, and back (its activity paused, then resumed).
						case "sleep": app.SendSleep(); break;
						case "resume": Head.Resume(app); break;
						default: done=false; break;
					}
				});
				MainLoop.Pump();
				if(!done) {
					Console.WriteLine("(commands: type N TEXT, tap N, drag N M, back, link URL, sleep, resume, quit; N is a line that takes it, or a text that it holds)");
				}
				Console.Write(screen.Render());
			}
			return 0;
		}
	}
}

/*
 * Acts as the login without contacting a server. Any casing of the demo user name is accepted, the
 * password is not checked here, and the result is user number 1. GetMobileCache returns a fixed
 * cache whose signals carry the full lists from the Make helpers. The clinic numbers 0, 1 and 2
 * produced by MakeClinics are shared by the available clinic list, the operatories and the
 * pharmacies. The static LoremIpsum and its shared Random also supply note text to
 * AppointmentsDemo.
 */
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb {
	/// <summary>
	/// Handles everything like a normal login page would, but doesn't actually send anything to the server. Gives the user a canned response.
	/// </summary>
	public class MWLoginDemo:DemoAbs,IMWLogin,IInjectionWeb,IInjection {
		private const string _demoUsername="doctordemo";				
		private const int _demoUserNum=1;
		/// <summary>
		/// Static so that LoremIpsum, which is static, can use it.
		/// </summary>
		private static Random _rand=new Random();
		
		public string GetHelpText() {
			return "To test the login for demo, enter doctordemo as the username and any non-blank password.";
		}
		
		public async Task<long> GetUserIdentifier(string username,string password) {
			// Awaits the base class Delay before answering.
			await Delay(); 
			// Compared case-insensitively. A null username throws here, and 0 means the login
			// failed.
			if(username.ToLower()!=_demoUsername.ToLower()) {
				return 0;
			}
			
			return _demoUserNum;
		}
		
		/// <summary>
		/// The demo stores nothing and never locks again, so these are empty.
		/// </summary>
		public void RegisterForReauthentication() {}
		public void SaveCredentials(string username,long userId) {}
		public void UnregisterForReauthentication() {}
		
		public async Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums,long userNum) {
			// ListAvailableClinicNums matches the clinic numbers 0, 1 and 2 that MakeClinics
			// creates.
			var cache=new MobileCacheResultX() {
				MobileCache=new MobileCacheX() {
					IsCurUserEmployee=false,
					IsErxEnabled=true,
					DateTimeServerOnInit=DateTime.Now,
					SignalIntervalSeconds=7,
					SignalRestartHours=12,
					HasClinicsEnabled=true,
					HasTextingEnabled=true,
					AppointmentTimeIncrement=10,
					UserCur=new UserOdX() {
						Prov=new ProviderX() {
							ProvNum=12356,
							FName="Doctor",
							LName="Demo"
						}
					},
					ListAvailableClinicNums=new List<long>() {0,1,2}
				},
				ListSignalXs=new List<SignalX>() {
					new SignalX() {
						// Each signal carries the whole item list in ListTags and an empty primary
						// key list.
						ListPrimaryKeys=new List<long>(),
						ListTags=MakeClinics().Cast<XamModel>().ToList(),
						SignalType=SignalType.Clinic,
						TimeRefreshed=DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys=new List<long>(),
						ListTags=MakeDefs().Cast<XamModel>().ToList(),
						SignalType=SignalType.Def,
						TimeRefreshed=DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys=new List<long>(),
						ListTags=MakePharms().Cast<XamModel>().ToList(),
						SignalType=SignalType.Pharmacy,
						TimeRefreshed=DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys=new List<long>(),
						ListTags=MakeProvs().Cast<XamModel>().ToList(),
						SignalType=SignalType.Provider,
						TimeRefreshed=DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys=new List<long>(),
						ListTags=MakeOps().Cast<XamModel>().ToList(),
						SignalType=SignalType.Operatory,
						TimeRefreshed=DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys=new List<long>(),
						ListTags=MakeAppointmentTypes().Cast<XamModel>().ToList(),
						SignalType=SignalType.AppointmentType,
						TimeRefreshed=DateTime.Now
					},
				}
			};
			
			return cache;
		}
		
		/// <summary>
		/// Both types share ItemOrder 0, so their order cannot come from ItemOrder.
		/// </summary>
		private List<AppointmentTypeX> MakeAppointmentTypes() {
			return new List<AppointmentTypeX>() { 
				new AppointmentTypeX() {
					AppointmentTypeNum=1,
					AppointmentTypeName="Prophy",
					IsHidden=false,
					ItemOrder=0
				},
				new AppointmentTypeX() {
					AppointmentTypeNum=2,
					AppointmentTypeName="Cleaning",
					IsHidden=false,
					ItemOrder=0
				},
			};
		}
		
		private List<OperatoryX> MakeOps() {
			var clinics=MakeClinics();
			var ret=new List<OperatoryX>();
			
			// ret.Count is read before Add runs, so the first op is "Op 1", number 1, clinic 0.
			// Ops go to clinics in turn: clinic 0 gets 1, 4, 7 and 10; clinic 1 gets 2, 5 and 8;
			// clinic 2 gets 3, 6 and 9.
			void addOp() {
				ret.Add(new OperatoryX() {
					OpName="Op "+(ret.Count+1),
					OperatoryNum=ret.Count+1,
					ClinicNum=(clinics[ret.Count%clinics.Count].ClinicNum),
					IsHidden=false
				});
			}
			
			for(int i=0;i<10;i++) {
				addOp();
			}
			
			return ret;
		}
		
		/// <summary>
		/// Three providers numbered 1 to 3, from which AppointmentsDemo picks at random.
		/// </summary>
		private List<ProviderX> MakeProvs() {
			return new List<ProviderX>() {
				new ProviderX() {
					FName="Jacob",
					LName="Martin",
					Abbreviation="JMAR",
					ProvNum=1,
					ProvColor=System.Drawing.Color.Red.ToArgb()
				},
				new ProviderX() {
					FName="Thomas",
					LName="Sanchez",
					Abbreviation="SANCH",
					ProvNum=2,
					ProvColor=System.Drawing.Color.Blue.ToArgb()
				},
				new ProviderX() {
					FName="Rick",
					LName="Roloff",
					Abbreviation="RROLL",
					ProvNum=3,
					ProvColor=System.Drawing.Color.Orange.ToArgb()
				}
			};
		}
		
		/// <summary>
		/// The first pharmacy is tied to clinic 0 and the second to clinic 1. Only the first has a
		/// fax number.
		/// </summary>
		private List<PharmacyX> MakePharms() {
			return new List<PharmacyX>() {
				new PharmacyX() {
					PharmacyNum=1,
					StoreName="Rite Aid",
					Address="681 Lancaster Dr NE",
					City="Salem",
					State="OR",
					Phone="(503) 585-7616",
					Fax="(503) 585-7616",
					Note=LoremIpsum(5,10,2,5,1),
					ListClinicNums=new List<long>() { 0 }
				},
				new PharmacyX () {
					PharmacyNum=2,
					StoreName="Fred Meyer",
					Address="3450 Commercial St SE",
					City="Salem",
					State="OR",
					Phone="(503) 585-3533",
					Note=LoremIpsum(5,12,4,8,1),
					ListClinicNums=new List<long>() { 1 }
				}
			};
		}
		
		private List<ClinicX> MakeClinics() {
			var clinics=new List<ClinicX>();
			
			void addClinic(){
				// The clinic count before adding becomes the number, so the clinics are 0, 1 and
				// 2, abbreviated C0 to C2. Their ItemOrder values are -1, 0 and 1.
				var num=clinics.Count;
				clinics.Add(new ClinicX() {
					ClinicNum=num,
					Abbr="C"+num,
					Desc="Clinic "+num,
					IsHidden=false,
					ItemOrder=num-1
				});
			}
			
			for(int i=0;i<3;i++) {
				addClinic();
			}
			
			return clinics;
		}
		
		private static List<DefX> MakeDefs() {
			// DefNum counts up from 1 in list order, giving 16 definitions: three ApptConfirmed,
			// seven AppointmentColors and six PerioColors. PerioColors holds "N/A" twice, at
			// ItemOrder 1 and 4.
			long i = 1;
			return new List<DefX>() {
				new DefX() {
					DefNum = i++,
					ItemName = "Confirmed",
					Category = DefCat.ApptConfirmed,
					ItemColor = System.Drawing.Color.Red.ToArgb(),
					ItemOrder=2
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Unconfirmed",
					Category = DefCat.ApptConfirmed,
					ItemColor = System.Drawing.Color.Blue.ToArgb(),
					ItemOrder=1
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Called",
					Category = DefCat.ApptConfirmed,
					ItemColor = System.Drawing.Color.Purple.ToArgb(),
					ItemOrder=3
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Practice Open",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.White.ToArgb(),
					ItemOrder=1
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Practice Closed",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.LightGray.ToArgb(),
					ItemOrder=2
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Appointment Complete-Background",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=3
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Holiday",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.Salmon.ToArgb(),
					ItemOrder=4
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Blockout Text",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.Black.ToArgb(),
					ItemOrder=5
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Patient Note Background",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.Yellow.ToArgb(),
					ItemOrder=6
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Completed Pt. Note Background",
					Category = DefCat.AppointmentColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=7
				},
				new DefX() {
					DefNum = i++,
					ItemName = "N/A",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=1
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Bleeding",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Red.ToArgb(),
					ItemOrder=2
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Suppuration",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=3
				},
				new DefX() {
					DefNum = i++,
					ItemName = "N/A",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=4
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Plaque",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=5
				},
				new DefX() {
					DefNum = i++,
					ItemName = "Calculus",
					Category = DefCat.PerioColors,
					ItemColor = System.Drawing.Color.Gray.ToArgb(),
					ItemOrder=6
				}
			};
		}
	
		/// <summary>
		/// Builds numParagraphs runs of sentences from a fixed word list, with no break between
		/// paragraphs. Each sentence ends with ". ", so the text ends in a space.
		/// </summary>
		public static string LoremIpsum(int minWords,int maxWords,
			int minSentences,int maxSentences,
			int numParagraphs) {

			var words=new[]{"lorem","ipsum","dolor","sit","amet","consectetuer","adipiscing","elit","sed","diam",
				"nonummy","nibh","euismod","tincidunt","ut","laoreet","dolore","magna","aliquam","erat"};

			// Random.Next(n) returns 0 to n-1, so the count runs from min+1 to max. For example, 2
			// and 5 give Next(3) in 0..2, plus 3, which is 3 to 5. If max equals min the count is
			// min+1, and if max is below min Next throws.
			int numSentences=_rand.Next(maxSentences-minSentences)+minSentences+1;
			// Drawn once, so every sentence in every paragraph has the same number of words. For
			// example, 1 and 10 give 2 to 10 words.
			int numWords=_rand.Next(maxWords-minWords)+minWords+1;

			var sb=new StringBuilder();
			for(int p=0;p<numParagraphs;p++) {
				for(int s=0;s<numSentences;s++) {
					for(int w=0;w<numWords;w++) {
						if(w>0) { sb.Append(" "); }
						sb.Append(words[_rand.Next(words.Length)]);
					}
					sb.Append(". ");
				}
			}
			return sb.ToString();
		}
	}
}

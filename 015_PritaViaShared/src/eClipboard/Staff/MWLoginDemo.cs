using System;
using System.Text;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace PritaVia.Shared.eClipboard.Staff {
	public class MWLoginDemo:DemoAbs, IMWLogin {
		/// <summary>
		/// Compared case-insensitively with the entered username, so "DoctorDemo" also matches.
		/// </summary>
		private const string _demoUsername="doctordemo";
		/// <summary>
		/// User number returned for a matching username; any other name gets 0.
		/// </summary>
		private const int _demoUserNum=1;

		public string GetHelpText() {
			return "To test the login for demo, enter doctordemo as the username and any non-blank password.";
		}
		
		/// <summary>
		/// Awaits the inherited Delay, then lowercases both names and compares them; the password
		/// is not read. A null username throws from ToLower, and the exception surfaces through the
		/// returned task. Example: "DOCTORDEMO" gives 1, "doctor" gives 0.
		/// </summary>
		public async Task<long> GetUserIdentifier(string username, string password) {
			await Delay();
			if(username.ToLower()!=_demoUsername.ToLower()) {
				return 0;
			}
			return _demoUserNum;
		}

		/// <summary>
		/// Reauthentication, credential saving and unregistering are no-ops here, so they may be
		/// called in any order.
		/// </summary>
		public void RegisterForReauthentication() {
			return;
		}

		public void SaveCredentials(string username, long userId) {
			return;
		}

		public void UnregisterForReauthentication() {
			return;
		}
		
		/// <summary>
		/// Ignores both arguments and awaits nothing, so the task is already complete when it
		/// returns. Clinic numbers 0, 1 and 2 are the ones MakeClinics assigns. Each signal carries
		/// an empty key list, a refresh time of now and tags cast to XamModel from a freshly built
		/// list.
		/// </summary>
		public async Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum) {
			return new MobileCacheResultX {
				MobileCache = new MobileCacheX() {
					IsCurUserEmployee = false,
					IsErxEnabled = true,
					DateTimeServerOnInit = DateTime.Now,
					SignalIntervalSeconds = 7,
					SignalRestartHours = 12,
					HasClinicsEnabled = true,
					HasTextingEnabled = true,
					AppointmentTimeIncrement = 10,
					UserCur = new UserOdX() {
						Prov = new ProviderX() {
							ProvNum = 12356,
							FName = "Doctor",
							LName = "Demo"
						}
					},
					ListAvailableClinicNums = new List<long>()
					{
						0,
						1,
						2
					} 
				},
				ListSignalXs = new List<SignalX>() {
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeClinics().Cast<XamModel>().ToList(),
						SignalType = SignalType.Clinic,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeDefs().Cast<XamModel>().ToList(),
						SignalType = SignalType.Def,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys =  new List<long>(),
						ListTags = MakePharms().Cast<XamModel>().ToList(),
						SignalType = SignalType.Pharmacy,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeProvs().Cast<XamModel>().ToList(),
						SignalType = SignalType.Provider,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeOps().Cast<XamModel>().ToList(),
						SignalType = SignalType.Operatory,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentTypes().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptType,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentViews().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptView,
						TimeRefreshed = DateTime.Now
					},
					new SignalX() {
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentViewItems().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptViewItem,
						TimeRefreshed = DateTime.Now
					}
				}
			};
		}

		/// <summary>
		/// Item 1 puts operatory 1 in view 1 and item 2 puts operatory 2 in view 2. Those
		/// operatories belong to clinics 0 and 1, the same clinics as the two views.
		/// </summary>
		private List<ApptViewItemX> MakeAppointmentViewItems() {
			return new List<ApptViewItemX>() {
				new ApptViewItemX {
					ApptViewItemNum=1,
					ApptViewNum = 1,
					ProvNum=1,
					OpNum=1
				},
				new ApptViewItemX {
					ApptViewItemNum=2,
					ApptViewNum=2,
					ProvNum=1,
					OpNum=2
				}
			};
		}

		/// <summary>
		/// View 1 belongs to clinic 0 and view 2 to clinic 1; both have ItemOrder 0.
		/// </summary>
		private List<ApptViewX> MakeAppointmentViews() {
			return new List<ApptViewX>() {
				new ApptViewX {
					ApptViewNum=1,
					ClinicNum=0,
					Description="View 1",
					ItemOrder=0
				},
				new ApptViewX {
					ApptViewNum=2,
					ClinicNum=1,
					Description="View 2",
					ItemOrder=0
				}
			};
		}
		
		private List<AppointmentTypeX> MakeAppointmentTypes() {
			return new List<AppointmentTypeX>() {
				new AppointmentTypeX {
					AppointmentTypeNum = 1,
					AppointmentTypeName = "Prophy",
					IsHidden = false,
					ItemOrder = 0
				},
				new AppointmentTypeX {
					AppointmentTypeNum = 2,
					AppointmentTypeName = "Cleaning",
					IsHidden = false,
					ItemOrder = 0
				}
			};
		}

		/// <summary>
		/// Builds ten operatories and deals them over the three clinics in turn. Inside addOp,
		/// ret.Count is read while the new object is built, before Add runs. So the first op gets
		/// "Op 1", number 1 and clinics[0], and the fourth wraps back to clinic 0. Clinic 0 ends up
		/// with ops 1, 4, 7 and 10, clinic 1 with 2, 5 and 8, and clinic 2 with 3, 6 and 9.
		/// </summary>
		private List<OperatoryX> MakeOps() {
			var clinics = MakeClinics();
			var ret = new List<OperatoryX>();
			void addOp() {
				ret.Add(new OperatoryX {
					OpName="Op "+(ret.Count+1).ToString(),
					OperatoryNum=ret.Count+1,
					ClinicNum=clinics[ret.Count%clinics.Count].ClinicNum,
					IsHidden=false
				});
			}
			for(int i = 0;i<10;i++) {
				addOp();
			}
			return ret;
		}

		/// <summary>
		/// Three providers numbered 1 to 3, with colors stored as ARGB integers from Color.ToArgb;
		/// the third has an empty PreferredName.
		/// </summary>
		private List<ProviderX> MakeProvs() {
			return new List<ProviderX>() {
				new ProviderX {
					FName="Alan",
					LName="Baker",
					Abbreviation="ABAK",
					PreferredName="Baker DDS",
					ProvNum=1,
					ProvColor = Color.Red.ToArgb()
				},
				new ProviderX {
					FName="Carl",
					LName="Dunn",
					Abbreviation="CDUNN",
					PreferredName="Dunn DMD",
					ProvNum=2,
					ProvColor = Color.Blue.ToArgb()
				},
				new ProviderX {
					FName="Evan",
					LName="Frost",
					Abbreviation="EFROS",
					PreferredName="",
					ProvNum=3,
					ProvColor = Color.Orange.ToArgb()
				}
			};
		}

		/// <summary>
		/// Pharmacy 1 is listed for clinic 0 and pharmacy 2 for clinic 1. Arguments (5,10,2,5,1)
		/// give one paragraph of 3 to 5 sentences, each 6 to 10 words long.
		/// </summary>
		private List<PharmacyX> MakePharms() {
			return new List<PharmacyX>() {
				new PharmacyX {
					PharmacyNum=1,
					StoreName="Rite Aid",
					Address="681 Lancaster Dr NE",
					City="Salem",
					State="OR",
					Phone="(503) 585-7616",
					Fax="(503) 585-7616",
					Note=LoremIpsum(5,10,2,5,1),
					ListClinicNums=new List<long>() {0}
				},
				new PharmacyX {
					PharmacyNum=2,
					StoreName = "Fred Meyer",
					Address="3450 Commercial St SE",
					City="Salem",
					State="OR",
					Phone="(503) 585-3533",
					Note=LoremIpsum(5,12,4,8,1),
					ListClinicNums=new List<long>() {1}
				}
			};
		}

		/// <summary>
		/// Each clinic's number is ret.Count taken before it is added. That gives numbers 0, 1 and
		/// 2, abbreviations C0 to C2 and ItemOrder -1, 0 and 1.
		/// </summary>
		private List<ClinicX> MakeClinics() {
			var ret = new List<ClinicX>();
			void addClinic() {
				var clinicNum = ret.Count;
				ret.Add(new ClinicX {
					ClinicNum=clinicNum,
					Abbr="C"+clinicNum,
					Desc="Clinic "+clinicNum,
					IsHidden=false,
					ItemOrder=clinicNum-1
				});
			}
			for(int i=0;i<3;i++) {
				addClinic();
			}
			return ret;
		}

		/// <summary>
		/// Sixteen definitions in three categories. count is post-incremented and collection
		/// elements are evaluated in order, so DefNum runs from 1 to 16 down the list: Confirmed is
		/// 1, Practice Open is 4 and Calculus is 16.
		/// </summary>
		private static List<DefX> MakeDefs() {
			long count = 1;
			return new List<DefX>{
				new DefX{
					DefNum = count++,
					ItemName="Confirmed",
					Category = DefCat.ApptConfirmed,
					ItemColor = Color.Red.ToArgb(),
					ItemOrder = 2
				},
				new DefX{ 
					DefNum = count++,
					ItemName="Unconfirmed",
					Category = DefCat.ApptConfirmed,
					ItemColor = Color.Blue.ToArgb(),
					ItemOrder = 1},
				new DefX{
					DefNum = count++,
					ItemName="Called",
					Category=DefCat.ApptConfirmed,
					ItemColor = Color.Purple.ToArgb(),
					ItemOrder = 3
				},
				new DefX{
					DefNum = count++,
					ItemName="Practice Open",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.White.ToArgb(),
					ItemOrder = 1
				},
				new DefX{
					DefNum = count++,
					ItemName="Practice Closed",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.LightGray.ToArgb(),
					ItemOrder = 2
				},
				new DefX{
					DefNum = count++,
					ItemName="Appointment Complete-Background",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor=Color.Gray.ToArgb(),
					ItemOrder = 3
				},
				new DefX {
					DefNum = count++,
					ItemName="Holiday",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.Salmon.ToArgb(),
					ItemOrder = 4
				},
				new DefX {
					DefNum = count++,
					ItemName="Blockout Text",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.Black.ToArgb(),
					ItemOrder = 5
				},
				new DefX {
					DefNum = count++,
					ItemName = "Patient Note Background",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.Yellow.ToArgb(),
					ItemOrder = 6
				},
				new DefX {
					DefNum = count++,
					ItemName = "Completed Pt. Note Background",
					Category = DefCat.HolidaysAndBackgroundColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder = 7
				},
				new DefX {
					DefNum = count++,
					ItemName = "N/A",
					Category = DefCat.PerioColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder=1
				},
				new DefX {
					DefNum = count++,
					ItemName = "Bleeding",
					Category = DefCat.PerioColors,
					ItemColor = Color.Red.ToArgb(),
					ItemOrder = 2
				},
				new DefX {
					DefNum = count++,
					ItemName = "Suppuration",
					Category = DefCat.PerioColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder=3
				},
				new DefX {
					DefNum = count++,
					ItemName = "N/A",
					Category = DefCat.PerioColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder = 4
				},
				new DefX {
					DefNum = count++,
					ItemName = "Plaque",
					Category = DefCat.PerioColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder=5
				},
				new DefX {
					DefNum = count++,
					ItemName = "Calculus",
					Category = DefCat.PerioColors,
					ItemColor = Color.Gray.ToArgb(),
					ItemOrder=6
				}
			};
		}

		private static Random _rand = new Random();
		/// <summary>
		/// Sentence and word counts are each drawn once per call, so every sentence has the same
		/// length. Random.Next(n) yields 0 to n-1, so with the +1 each count falls between min+1
		/// and max. For example, words (5,10) give 6 to 10. Equal bounds give exactly min+1, and a
		/// max below its min makes Random.Next throw. Sentences end with ". ", so the text ends in
		/// a space.
		/// </summary>
		public static String LoremIpsum(int minWords, int maxWords, 
										int minSentences, int maxSentences,
										int numParagraphs) {
			var words = new[]{
				"lorem", "ipsum", "dolor", "sit", "amet",
				"consectetuer","adipiscing","elit", "sed", "diam", "nonummy", "nibh", "euismod",
				"tincidunt","ut","laoreet","dolore","magna","aliquam", "erat"
			};

			var rand = _rand;
			//distance from lower bound to upper bound, offset by minSentences
			int numSentences = rand.Next(maxSentences - minSentences) + minSentences + 1;
			//distance from lower bound to upper bound, offset by minWords
			int numWords = rand.Next(maxWords - minWords) + minWords + 1;

			StringBuilder result = new StringBuilder();

			for(int p = 0; p < numParagraphs; p++) {
				for(int s = 0; s < numSentences; s++) {
					for(int w = 0; w < numWords; w++) {
						if(w > 0) { result.Append(" "); }
						result.Append(words[rand.Next(words.Length)]);
					}
					result.Append(". ");
				}
			}
			return result.ToString();
		}
	}
}

/*
 * Login service for mobile web staff, in two forms: MWLogin works against the server and
 * MWLoginDemo answers the same calls locally with a fixed demo user and generated sample data.
 * MWLogin validates credentials through a server call, stores the user in PreferenceXamCache and
 * asks for every signal type to build the initial mobile cache. Locking on return from background
 * works through shared static UIActions state: entering background stamps TimeUserLeftApp, and
 * entering foreground compares that time plus the LockFrequency minutes to now, then pushes a
 * signed-in login modal if none is showing. RegisterVersionBridge installs a callback that turns
 * JSON-serialized XamExceptions into eService log entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Staff;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Server-backed login; its reauthentication handlers are attached to static UIActions events,
	/// so they act for the whole app until unregistered.
	/// </summary>
	public class MWLogin : IMWLogin
	{
		public string GetHelpText()
		{
			return "Enter your MeldaRel user name and password that is enabled with the Mobile Web permission.";
		}

		/// <summary>
		/// Passes the credentials unchanged to the server validation call and returns the numeric
		/// user identifier it yields.
		/// </summary>
		public async Task<long> GetUserIdentifier(string username, string password)
		{
			return await UserAlvoRoDto.ValidateUserForMobileWeb_19_2_1(username, password);
		}

		/// <summary>
		/// Each call adds the handlers again, so pair every registration with one
		/// UnregisterForReauthentication call to avoid duplicate handler runs.
		/// </summary>
		public void RegisterForReauthentication()
		{
			UIActions.OnEnteringBackground += ReauthenticateOnBackground;
			UIActions.OnEnteringForeground += ReauthenticateOnForeground;
		}

		/// <summary>
		/// Only records the moment of leaving; DoMakeUserReauthentication later measures the lock
		/// interval from this shared timestamp.
		/// </summary>
		void ReauthenticateOnBackground(object sender, EventArgs args)
		{
			UIActions.TimeUserLeftApp = DateTime.Now;
		}

		void ReauthenticateOnForeground(object sender, EventArgs args)
		{
			if (DoMakeUserReauthentication())
			{
				// Looks for any modal whose BindingContext is an MWLoginVM, so a second login page
				// is not stacked on top of one already shown.
				if (!NavigationManager.Inst.GetModalStack().Any(x => x.BindingContext is MWLoginVM))
				{
					// The handler is synchronous, so the modal push runs fire-and-forget instead
					// of being awaited.
					TaskEx.FireAndForget(NavigationManager.Inst.PushModalAsync(MWLoginVM.NewLoginPageSignedIn(true),false));
				}
			}
		}

		/// <summary>
		/// Example: with FiveMinutes and TimeUserLeftApp at 10:00, this returns true only once now
		/// is later than 10:05. With Immediately the offset is 0, so any time after leaving counts.
		/// </summary>
		public static bool DoMakeUserReauthentication()
		{
			// The cached setting is a plain number cast to the enum; a value outside the four
			// handled members makes GetMinutesForLockFrequency throw.
			LockFrequency timeToAdd = (LockFrequency)PreferenceXamCache.Inst.LockFrequency;
			return UIActions.TimeUserLeftApp.AddMinutes(GetMinutesForLockFrequency(timeToAdd)) < DateTime.Now;
		}

		/// <summary>
		/// Maps the lock setting to minutes: Immediately 0, OneMinute 1, ThreeMinutes 3,
		/// FiveMinutes 5. Any other value throws ApplicationException with the value in the
		/// message.
		/// </summary>
		static int GetMinutesForLockFrequency(LockFrequency freq)
		{
			// Starting at 0 gives Immediately its value, since that case breaks out without
			// assigning.
			int freqNum=0;
			switch (freq)
			{
				case LockFrequency.Immediately:
					break;
				case LockFrequency.OneMinute:
					freqNum=1;
					break;
				case LockFrequency.ThreeMinutes:
					freqNum=3;
					break;
				case LockFrequency.FiveMinutes:
					freqNum=5;
					break;
				default:
					throw new ApplicationException("Unknown LockFrequency: " + freq);
			}

			return freqNum;
		}

		/// <summary>
		/// Writes both values straight into the shared preference cache without checking them.
		/// </summary>
		public void SaveCredentials(string username, long userId)
		{
			PreferenceXamCache.Inst.CurUserName = username;
			PreferenceXamCache.Inst.CurUserNum = userId;
		}

		/// <summary>
		/// Removes the same method groups that RegisterForReauthentication attached.
		/// </summary>
		public void UnregisterForReauthentication()
		{
			UIActions.OnEnteringBackground -= ReauthenticateOnBackground;
			UIActions.OnEnteringForeground -= ReauthenticateOnForeground;
		}

		/// <summary>
		/// Builds one request covering every SignalType except GetMobileUpdate. Each type is paired
		/// with DateTime.MinValue, the earliest possible timestamp. The clinic list and user number
		/// are passed through as given.
		/// </summary>
		public Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum)
		{
			SignalRequestX request = new SignalRequestX();
			request.ListSignalTypes = (Enum.GetValues(typeof(SignalType)).Cast<SignalType>())
				.Where(x => x != SignalType.GetMobileUpdate) //never ask for this. It's only used as a flag flipped down below. If we are getting signal data then we should be up to date.
				.Select(x => new Tuple<SignalType, DateTime>(x, DateTime.MinValue)).ToList();
			request.ListClinicNums = listClinicNums;
			request.UserNum = userNum;
			return SignalXsDto.GetSignalsForDevice_19_3_1(request);
		}

		/// <summary>
		/// The callback receives an exception as a JSON string rather than an object and must
		/// deserialize it before logging.
		/// </summary>
		public void RegisterVersionBridge()
		{
			VersionBridge.Inst.MakeEServiceLogEntryFromException = (ex) =>
			{
				XamException exc = Newtonsoft.Json.JsonConvert.DeserializeObject<XamException>(ex);
				// Demo-mode exceptions end here with a completed empty-string task, so they
				// produce no log entry.
				if (exc.EServiceActionUsed == EServiceLogEnumX.eServiceAction.DemoModeUnsupported)
				{
					return Task.FromResult("");//done before an instance of EServiceLoggerClip is available. Hard coded.
				}
				// The logger is resolved when each exception is logged, not at registration. The
				// message is cut to at most 255 characters: a 300-character message logs its first
				// 255, and a 40-character one logs whole through Math.Min.
				return Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(exc.EServiceActionUsed, EServiceLogEnumX.eServiceType.MW, EServiceLogEnumX.FKeyType.None, exc.ClinicNum, exc.PatNum, 0, PersistentProperties.LogSessionGuid, exc.Message.Substring(0, Math.Min(exc.Message.Length, 255)));
			};
		}



		/**************************************************************************************************************/
		
	}

	/// <summary>
	/// Demo login that accepts only the fixed username. It keeps no session or lock state and
	/// serves a mobile cache built from hard-coded clinics, providers, pharmacies, definitions,
	/// operatories and appointment lists.
	/// </summary>
	public class MWLoginDemo : DemoAbs, IMWLogin
	{
		/// <summary>
		/// Compared case-insensitively in GetUserIdentifier; _demoUserNum is the id returned on a
		/// match.
		/// </summary>
		private const string _demoUsername = "doctordemo";
		private const int _demoUserNum = 1;

		public string GetHelpText()
		{
			return "To test the login for demo, enter doctordemo as the username and any non-blank password.";
		}

		/// <summary>
		/// Awaits the DemoAbs delay first, then compares lowercase forms, so "DoctorDemo" is
		/// accepted. The password is never read. Any other username yields 0.
		/// </summary>
		public async Task<long> GetUserIdentifier(string username, string password)
		{
			await Delay();
			if (username.ToLower() != _demoUsername.ToLower())
			{
				return 0;
			}
			return _demoUserNum;
		}

		/// <summary>
		/// Left empty: the demo attaches no lifecycle handlers, so this class never pushes a login
		/// modal on foregrounding.
		/// </summary>
		public void RegisterForReauthentication()
		{
			
		}

		public void SaveCredentials(string username, long userId)
		{
			
		}

		public void UnregisterForReauthentication()
		{
			
		}

		/// <summary>
		/// There is no await inside, so the returned task is already complete when the method
		/// returns.
		/// </summary>
		public async Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum)
		{
			// The cache marks clinics, texting and eRx as enabled. ListAvailableClinicNums {0, 1,
			// 2} matches the three clinics that MakeClinics numbers 0, 1 and 2.
			return new MobileCacheResultX
			{
				MobileCache = new MobileCacheX
				{ 
					IsCurUserEmployee = false,
					IsErxEnabled = true,
					DateTimeServerOnInit = DateTime.Now,
					SignalIntervalSeconds = 7,
					SignalRestartHours = 12,
					HasClinicsEnabled = true,
					HasTextingEnabled = true,
					AppointmentTimeIncrement = 10,
					UserCur = new UserOdX()
					{
						Prov = new ProviderX()
						{
							ProvNum = 12356,
							FName = "Doctor",
							LName = "Demo"
						}
					},
					ListAvailableClinicNums = new List<long>{0, 1, 2}
				},
				ListSignalXs = new List<SignalX>
				{
					new SignalX
					{
						// Every signal carries an empty ListPrimaryKeys and its records in
						// ListTags. The records are cast to XamModel so that one list type holds
						// clinics, definitions, pharmacies and the rest.
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeClinics().Cast<XamModel>().ToList(),
						SignalType = SignalType.ClinicFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeDefs().Cast<XamModel>().ToList(),
						SignalType = SignalType.DefFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakePharms().Cast<XamModel>().ToList(),
						SignalType = SignalType.PharmacyFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeProvs().Cast<XamModel>().ToList(),
						SignalType = SignalType.ProviderFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeOps().Cast<XamModel>().ToList(),
						SignalType = SignalType.OperatoryFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentTypes().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptTypeFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentViews().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptViewFull, TimeRefreshed = DateTime.Now
					},
					new SignalX
					{
						ListPrimaryKeys = new List<long>(),
						ListTags = MakeAppointmentViewItems().Cast<XamModel>().ToList(),
						SignalType = SignalType.ApptViewItemFull, TimeRefreshed = DateTime.Now
					}
				}
			};
		}

		/// <summary>
		/// Two items link view 1 to operatory 1 and view 2 to operatory 2, both with provider 1.
		/// </summary>
		List<ApptViewItemX> MakeAppointmentViewItems()
		{
			var toReturn = new List<ApptViewItemX>{
				new ApptViewItemX(){ApptViewItemNum=1,ApptViewNum=1,ProvNum=1,OpNum=1},
				new ApptViewItemX(){ApptViewItemNum=2,ApptViewNum=2,ProvNum=1,OpNum=2}
			};
			return toReturn;
		}

		/// <summary>
		/// View 1 belongs to clinic 0 and View 2 to clinic 1, matching ClinicNums produced by
		/// MakeClinics.
		/// </summary>
		List<ApptViewX> MakeAppointmentViews()
		{
			var toReturn = new List<ApptViewX>{
				new ApptViewX(){ApptViewNum=1,ClinicNum=0,Description="View 1",ItemOrder=0},
				new ApptViewX(){ApptViewNum=2,ClinicNum=1,Description="View 2",ItemOrder=0}
			};
			return toReturn;
		}

		/// <summary>
		/// Two visible appointment types, both with ItemOrder 0.
		/// </summary>
		List<AppointmentTypeX> MakeAppointmentTypes()
		{
			var toReturn = new List<AppointmentTypeX>{
				new AppointmentTypeX(){AppointmentTypeNum=1,AppointmentTypeName="Prophy",IsHidden=false,ItemOrder=0},
				new AppointmentTypeX(){AppointmentTypeNum=2,AppointmentTypeName="Cleaning",IsHidden=false,ItemOrder=0}
			};
			return toReturn;
		}

		/// <summary>
		/// Ten operatories numbered 1 to 10 from ret.Count + 1, spread round robin over the clinics
		/// by ret.Count % 3. Op 1 goes to clinic 0, Op 2 to clinic 1, Op 3 to clinic 2, Op 4 to
		/// clinic 0 again.
		/// </summary>
		List<OperatoryX> MakeOps()
		{
			// Builds its own fresh clinic list and reads only the ClinicNum values.
			List<ClinicX> clinics = MakeClinics();
			List<OperatoryX> ret = new List<OperatoryX>();
			for (int i = 0; i < 10; i++)
			{
				ret.Add(new OperatoryX
				{
					OpName = "Op " + (ret.Count + 1),
					OperatoryNum = (ret.Count + 1),
					ClinicNum = clinics[ret.Count % clinics.Count].ClinicNum,
					IsHidden = false
				});
			}
			return ret;
		}

		/// <summary>
		/// Three providers numbered 1 to 3; each ProvColor is an ARGB integer from
		/// System.Drawing.Color. The third has an empty PreferredName.
		/// </summary>
		List<ProviderX> MakeProvs()
		{
			return new List<ProviderX>{
				new ProviderX(){FName="Alan", LName="Porter", Abbreviation="APOR", PreferredName="Porter DDS", ProvNum=1,  ProvColor=System.Drawing.Color.Red.ToArgb()},
				new ProviderX(){FName="Brian", LName="Walsh", Abbreviation="WALSH", PreferredName="Walsh DMD", ProvNum=2,  ProvColor=System.Drawing.Color.Blue.ToArgb()},
				new ProviderX(){FName="Carl", LName="Bennet", Abbreviation="CBEN", PreferredName="", ProvNum=3,  ProvColor=System.Drawing.Color.Orange.ToArgb()}
			};
		}

		/// <summary>
		/// Two pharmacies, each tied to one clinic through ListClinicNums (0 and 1). The notes come
		/// from LoremIpsum, so they differ on every call; the second pharmacy has no Fax set.
		/// </summary>
		List<PharmacyX> MakePharms()
		{
			return new List<PharmacyX>
			{
				new PharmacyX(){
					PharmacyNum=1,
					StoreName="Rite Aid",
					Address="681 Lancaster Dr NE",
					City="Salem",
					State="OR",
					Phone="(503) 585-7616",
					Fax="(503) 585-7616",
					Note=LoremIpsum(5,10,2,5,1),
					ListClinicNums=new List<long>(){0}
				},
				new PharmacyX(){
					PharmacyNum=2,
					StoreName="Fred Meyer",
					Address="3450 Commercial St SE",
					City="Salem",
					State="OR",
					Phone="(503) 585-3533",
					Note=LoremIpsum(5,12,4,8,1),
					ListClinicNums=new List<long>(){1}
				}
			};
		}

		/// <summary>
		/// Produces three clinics whose number equals the list size at the moment each is added: 0,
		/// 1 and 2. That gives abbreviations C0 to C2 and ItemOrder values -1, 0 and 1.
		/// </summary>
		List<ClinicX> MakeClinics()
		{
			var ret = new List<ClinicX>();
			// The delegate reads ret.Count on each call, so every invocation numbers the next
			// clinic one higher.
			Action add = delegate
			{
				int num = ret.Count;
				ret.Add(new ClinicX
				{
					ClinicNum = num,
					Abbr = "C" + num,
					Desc = "Clinic " + num,
					IsHidden = false,
					ItemOrder = num - 1
				});
			};
			//3 clinics
			for (int i = 0; i < 3; i++)
			{
				add();
			}
			return ret;
		}

		/// <summary>
		/// Seventeen definitions numbered 1 to 17 through the post-increment: the first gets 1 and
		/// leaves defNum at 2. ItemOrder counts within each category and is independent of DefNum.
		/// </summary>
		static List<DefX> MakeDefs()
		{
			long defNum = 1;
			var toReturn=new List<DefX>{
				new DefX { DefNum = defNum++, ItemName = "Confirmed", Category = DefCat.ApptConfirmed,ItemColor=System.Drawing.Color.Red.ToArgb(),ItemOrder=2 },
				new DefX { DefNum = defNum++, ItemName = "Unconfirmed", Category = DefCat.ApptConfirmed,ItemColor=System.Drawing.Color.Blue.ToArgb(),ItemOrder=1 },
				new DefX { DefNum = defNum++, ItemName = "Called", Category = DefCat.ApptConfirmed,ItemColor=System.Drawing.Color.Purple.ToArgb(),ItemOrder=3 },
				new DefX { DefNum = defNum++, ItemName = "Practice Open", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.White.ToArgb(),ItemOrder=1 },
				new DefX { DefNum = defNum++, ItemName = "Practice Closed", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.LightGray.ToArgb(),ItemOrder=2 },
				new DefX { DefNum = defNum++, ItemName = "Appointment Complete-Background", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=3 },
				new DefX { DefNum = defNum++, ItemName = "Holiday", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.Salmon.ToArgb(),ItemOrder=4 },
				new DefX { DefNum = defNum++, ItemName = "Blockout Text", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.Black.ToArgb(),ItemOrder=5 },
				new DefX { DefNum = defNum++, ItemName = "Patient Note Background", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.Yellow.ToArgb(),ItemOrder=6 },
				new DefX { DefNum = defNum++, ItemName = "Completed Pt. Note Background", Category = DefCat.AppointmentColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=7 },
				new DefX { DefNum = defNum++, ItemName = "N/A", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=1 },
				new DefX { DefNum = defNum++, ItemName = "Bleeding", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Red.ToArgb(),ItemOrder=2 },
				new DefX { DefNum = defNum++, ItemName = "Suppuration", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=3 },
				new DefX { DefNum = defNum++, ItemName = "N/A", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=4 },
				new DefX { DefNum = defNum++, ItemName = "Plaque", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=5 },
				new DefX { DefNum = defNum++, ItemName = "Calculus", Category = DefCat.MiscColors,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=6 },
				new DefX { DefNum = defNum++, ItemName = "Documents", Category = DefCat.ImageCats,ItemColor=System.Drawing.Color.Gray.ToArgb(),ItemOrder=1 }
			};
			return toReturn;
		}

		/// <summary>
		/// One Random shared by every LoremIpsum call, so repeated calls do not start from the same
		/// seed.
		/// </summary>
		static Random _rand = new Random();
		/// <summary>
		/// Sentence count is Next(max - min) + min + 1, a value from min + 1 to max. For
		/// (5,10,2,5,1), Next(3) gives 0 to 2, so 3 to 5 sentences, and Next(5) gives 6 to 10
		/// words. Every sentence in one call has the same word count, and paragraphs join with no
		/// separator. Equal min and max give min + 1; a max below its min throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static string LoremIpsum(int minWords, int maxWords, int minSentences, int maxSentences, int numParagraphs)
		{

			var words = new[]{"lorem", "ipsum", "dolor", "sit", "amet", "consectetuer",
								"adipiscing", "elit", "sed", "diam", "nonummy", "nibh", "euismod",
								"tincidunt", "ut", "laoreet", "dolore", "magna", "aliquam", "erat"};

			int numSentences = _rand.Next(maxSentences - minSentences) + minSentences + 1;
			int numWords = _rand.Next(maxWords - minWords) + minWords + 1;

			var result = new System.Text.StringBuilder();

			for (int p = 0; p < numParagraphs; p++)
			{
				for (int s = 0; s < numSentences; s++)
				{
					for (int w = 0; w < numWords; w++)
					{
						// Spaces go only between words. Each sentence ends with ". ", so the
						// result ends in a trailing space.
						if (w > 0) { result.Append(" "); }
						result.Append(words[_rand.Next(words.Length)]);
					}
					result.Append(". ");
				}
			}

			return result.ToString();
		}
		/// <summary>
		/// Empty: the demo installs no exception-logging callback.
		/// </summary>
		public void RegisterVersionBridge()
		{
			
		}
	}
}

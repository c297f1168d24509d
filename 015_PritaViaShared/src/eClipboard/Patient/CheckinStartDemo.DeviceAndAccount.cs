/*
 * Serves canned check-in, treatment-plan, payment and cache data as an ICheckinStart
 * implementation, with no server involved. Several members fill an instance list on first use and
 * return that same list afterward (_listPaymentsMade, _listStatementXs, _listCreditCards). The
 * first call therefore fixes the data, and MakePaymentWithAlias and DeleteCreditCard change those
 * shared lists in place. GetPatientPaymentAccountData ties the account pieces together: it fetches
 * pay splits first and feeds their PayNum values into GetPaymentsForPayNums, then adds cards and
 * statements. GetEclipCache packages fixed definitions and providers as signals that
 * eClipCacheManager uses to seed its caches.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class CheckinStartDemo : DemoAbs, ICheckinStart
    {
        /// <summary>
        /// Equal to DateTime.Today, a midnight time of day. It is fixed when the instance is
        /// created, and CheckinPatient passes it with the success names to the appointment lookup.
        /// </summary>
        DateTime _birthdateSuccess = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
        /// <summary>
        /// One shared generator feeds payment amounts, payment dates and statement send dates.
        /// </summary>
        Random _rand = new Random();
        /// <summary>
        /// Empty until GetPaymentsForPayNums fills it or MakePaymentWithAlias appends to it. Once
        /// it holds anything, GetPaymentsForPayNums returns it as is, whatever PayNums are
        /// requested.
        /// </summary>
        List<PaymentX> _listPaymentsMade = new List<PaymentX>();
        /// <summary>
        /// Filled by the first GetPatStatements call and returned unchanged afterward, so later
        /// calls keep the first call's patNum.
        /// </summary>
        List<StatementX> _listStatementXs = new List<StatementX>();
      
        #region Hippa Sheet Methods/Properties

        /// <summary>
        /// Builds the consent sheet entirely in memory. ClinicNum is always 0, and a patNum of 0
        /// becomes 500, so the sheet never carries patient 0. The fields follow display order: a
        /// header, three required text boxes keyed LName, FName and Birthdate, date text, the
        /// consent paragraph, and a required signature box.
        /// </summary>
        SheetX GetHippaSheet(int sheetId, long patNum, string sheetDesc)
        {
            var hippa = new SheetX
            {
                ClinicNum = 0,
                PatNum = (patNum == 0 ? 500 : patNum),
                Description = sheetDesc,
                SheetDefNum = sheetId,
            };

            hippa.ListSheetFields = new List<SheetFieldAbs>()
            {
                new SheetFieldHeader() { UiLabel = "HIPPA"},
                new SheetFieldTextBox { UiLabel = "Last Name", FieldName = "LName", IsRequired = true },
                new SheetFieldTextBox { UiLabel = "First Name", FieldName = "FName", IsRequired = true },
                new SheetFieldTextBox { UiLabel = "Birthdate", FieldName = "Birthdate" , IsRequired = true },
                new SheetFieldStaticText() { FieldValue = "Date: " + DateTime.Today.ToShortDateString()},
                new SheetFieldStaticText() { FieldValue = $"I have had full opportunity to read and consider the contents of the Notice of Privacy Practices. I understand that I am giving my permission to your use and disclosure of my protected health information in order to carry out treatment, payment activities, and healthcare operations. I also understand that I have the right to revoke permission.\n"},
                new SheetFieldSignatureBox() { UiLabel = "Signature", IsRequired = true }
            };

            return hippa;
        }
        #endregion

        /// <summary>
        /// Completes at once without doing anything, as do SubmitTreatmentPlanSignature and
        /// SetPatientFromDevice below.
        /// </summary>
        public async Task ClearPatientFromDevice()
        {

        }

        public async Task SubmitTreatmentPlanSignature(long treat, string signaturePatient, string signaturePractice)
        {

        }

        public async Task SetPatientFromDevice(long patNum)
        {
          
        }

        /// <summary>
        /// rawUnlockCode is never read, so the result depends only on targetActionType. Each
        /// non-null result names patient 1 and MobileDataByteNum 1, which GetMobileDataBytes maps
        /// back to _base64TP.
        /// </summary>
        public async Task<MobileDataByteX> IsValidUnlockCode(string rawUnlockCode, eActionType targetActionType)
        {
            var validPatNum = 1;

            switch (targetActionType)
            {
                // Unset gives null, the same as any action type without its own case.
                case eActionType.Unset:
                {
                    return null;
                }
                // Besides returning the first plan, this schedules a second plan to reach the push
                // handler 8 seconds later. FireAndForget lets this method return without waiting
                // for that delay.
                case eActionType.TreatmentPlan:
                {
                    // To test this out properly in a device, first set a patient
                    // 2-step "handle pushed remote Send of Treatment Plan to a Patient"
                    TaskEx.FireAndForget(async () =>
                    {
                        await Task.Delay(8000);
                        
                        var docNum = 2;
                        var treatPlanNum = 2;
                        
                        // Primary keys are ordered document, patient, plan, giving 2, 1, 2 here.
                        // Tags are the plan name, a flag string and today's ticks as text. The
                        // handler's second argument is passed as null.
                        await PushProcessor.Inst.HandleTreatmentPlan(new PushNotificationAction()
                        {
                            ListPrimaryKeys = new List<long>() { docNum, validPatNum, treatPlanNum },
                            ListTags = new List<string>() { "Treatment Plan 2", "false", DateTime.Today.Ticks.ToString() }

                        }, null);
                    });
                    
                    // The tags are joined with "###", UTF-8 encoded, then Base64 encoded, so a
                    // reader must decode and split on "###". For example, these four tags become
                    // "Treatment Plan 1###1###false###<ticks>" before encoding.
                    var tags = new List<string>() { "Treatment Plan 1", "1", "false", DateTime.Today.Ticks.ToString() };
                    
                    return new MobileDataByteX
                    {
                        MobileDataByteNum = 1,
                        RawBase64Tag = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(String.Join("###", tags))),
                        RawBase64Data = _base64TP,
                        PatNum = validPatNum,
                        ActionType = eActionType.TreatmentPlan
                    };
                }
                    
                // The payment-plan answer carries only the key, the patient and the type, with no
                // tag or data.
                case eActionType.PaymentPlan:
                {
                    return new MobileDataByteX
                    {
                        MobileDataByteNum = 1,
                        PatNum = validPatNum,
                        ActionType = eActionType.PaymentPlan
                    };
                }
      
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Case 2 returns the bytes of _base64TP2, while 1 and every other number return the bytes
        /// of _base64TP. Convert.FromBase64String throws FormatException if the stored text is not
        /// valid Base64.
        /// </summary>
        public async Task<byte[]> GetMobileDataBytes(long mobileDataByteNum)
        {
            switch (mobileDataByteNum)
            {
                case 1:
                {
                    return Convert.FromBase64String(_base64TP);
                }
                case 2:
                {
                    return Convert.FromBase64String(_base64TP2);
                }
                default:
                {
                    return Convert.FromBase64String(_base64TP);
                }
            }
        }
        
        /// <summary>
        /// Builds five splits for the guarantor (patNum) and a second patient at patNum + 1, using
        /// PayNums 1, 1, 2, 3, 3. GetPatientPaymentAccountData passes these PayNums on, and the
        /// Distinct in GetPaymentsForPayNums reduces them to three payments.
        /// </summary>
        public async Task<List<PaySplitX>> GetPatientPaySplits(long patNum)
        {
            var patGuar = new PatientX
            {
                PatNum = patNum,
                FName = _fNameSuccess,
                LName = _lNameSuccess
            };

            // The second patient shares the guarantor's last name and is numbered one above, so
            // patNum 5 gives 6.
            var patSplit = new PatientX
            {
                PatNum = patNum + 1,
                FName = "Eric",
                LName = _lNameSuccess
            };

            // Waits on Delay before answering, like the other account methods here.
            await Delay();

            return new List<PaySplitX>
            {
                new PaySplitX
                {
                    PatGuranatorDisplayName = patGuar.DisplayFullName,
                    PatPayorDisplayName = patGuar.DisplayFullName,
                    PatSplitDisplayName = patGuar.DisplayFullName,
                    PayNum = 1,
                },

                new PaySplitX
                {
                    PatGuranatorDisplayName = patGuar.DisplayFullName,
                    PatPayorDisplayName = patGuar.DisplayFullName,
                    PatSplitDisplayName = patSplit.DisplayFullName,
                    PayNum = 1,
                },

                new PaySplitX
                {
                    PatGuranatorDisplayName = patGuar.DisplayFullName,
                    PatPayorDisplayName = patSplit.DisplayFullName,
                    PatSplitDisplayName = patSplit.DisplayFullName,
                    PayNum = 2,
                },

                new PaySplitX
                {
                    PatGuranatorDisplayName = patGuar.DisplayFullName,
                    PatPayorDisplayName = patGuar.DisplayFullName,
                    PatSplitDisplayName = patSplit.DisplayFullName,
                    PayNum = 3,
                },

                new PaySplitX
                {
                    PatGuranatorDisplayName = patGuar.DisplayFullName,
                    PatPayorDisplayName = patGuar.DisplayFullName,
                    PatSplitDisplayName = patGuar.DisplayFullName,
                    PayNum = 3,
                },
            };
        }

        /// <summary>
        /// Returns the stored list whenever it holds anything and never reads listPayNums in that
        /// case. Otherwise it waits, then builds one payment per distinct PayNum with a random
        /// amount and date, stores that list, and returns it newest first.
        /// </summary>
        public async Task<List<PaymentX>> GetPaymentsForPayNums(List<long> listPayNums)
        {
            if(!_listPaymentsMade.IsNullOrEmpty())
                return _listPaymentsMade;
            
            await Delay();

            const string input = "0123456789";

            // Picks three random digits and parses them, so leading zeros fall away: "042" gives
            // 42 and "000" gives 0. Amounts are therefore whole numbers from 0 to 999.
            double GetRandomOneToThreeDigitDouble() => double.Parse(new string(Enumerable.Range(0, 3).Select(x => input[_rand.Next(0, input.Length)]).ToArray()));
            // Random.Next(1, 31) yields 1 to 30 because the upper bound is exclusive, so dates
            // fall 1 to 30 days before today.
            DateTime GetRandomDate() => DateTime.Today.AddDays(-_rand.Next(1, 31));

            // Distinct collapses repeated PayNums, so splits with 1, 1, 2, 3, 3 produce payments
            // 1, 2 and 3.
            _listPaymentsMade = listPayNums.Distinct().Select(payNum => new PaymentX
            {
                PayNum = payNum,
                PatNamePayor = _fNameSuccess,
                PayAmt = GetRandomOneToThreeDigitDouble(),
                PayDate = GetRandomDate(),
                PayMethod = "Credit Card"
            }).ToList();

            // The field keeps generation order, while this returns a separate copy sorted by
            // PayDate, newest first.
            return _listPaymentsMade.OrderByDescending(x => x.PayDate).ToList();
        }

        /// <summary>
        /// Gives a random midnight date 1 to 30 days before today, the same range as GetRandomDate,
        /// and serves as each statement's send date.
        /// </summary>
        DateTime flr() => DateTime.Today.AddDays(-_rand.Next(1, 31));

        /// <summary>
        /// Here the delay runs before the stored-list check, so every call waits, including calls
        /// that return the stored list.
        /// </summary>
        public async Task<List<StatementX>> GetPatStatements(long patNum)
        {
            await Delay();

            if (!_listStatementXs.IsNullOrEmpty())
                return _listStatementXs;
            
            // In each row BalTotal equals InsEst plus BalanceEst. For example, 75.00 + 25.00 =
            // 100.00, 43.25 + 12.50 = 55.75 and 375.75 + 127.50 = 503.25.
            _listStatementXs = new List<StatementX>()
            {
                new StatementX { PatNum = patNum, BalTotal = 100.00, InsEst = 75.00, BalanceEst = 25.00, DateSent = flr()},
                new StatementX { PatNum = patNum, BalTotal = 55.75, InsEst = 43.25, BalanceEst = 12.50, DateSent = flr()},
                new StatementX { PatNum = patNum, BalTotal = 503.25, InsEst = 375.75, BalanceEst = 127.50, DateSent = flr()},
            };
            
            return _listStatementXs;
        }

        /// <summary>
        /// Appends to the shared payment list so later GetPaymentsForPayNums calls include the
        /// payment. PayNum is always 3, and patNum, payNote and creditCardNum are not read. If this
        /// runs before any payments were generated, the list becomes non-empty, and
        /// GetPaymentsForPayNums then returns just this entry.
        /// </summary>
        public async Task MakePaymentWithAlias(long patNum, string payNote, double amount, long creditCardNum)
        {
            await Delay();
            
            // PayDate uses DateTime.Now and keeps the time of day, unlike the generated dates,
            // which fall at midnight.
            _listPaymentsMade.Add(new PaymentX
            {
                PayNum = 3,
                PatNamePayor = _fNameSuccess,
                PayAmt = amount,
                PayDate = DateTime.Now,
                PayMethod = "Credit Card"
            });
        }

        /// <summary>
        /// After the delay, this returns the stored cards if any remain. Otherwise it creates three
        /// masked cards numbered 1 to 3 for patNum. DeleteCreditCard matches against those
        /// CreditCardNum values.
        /// </summary>
        public async Task<List<XChargeCreditCardX>> GetPatientCreditCards(long patNum)
        {
            await Delay();
            
            if(!_listCreditCards.IsNullOrEmpty())
                return _listCreditCards;
        
            _listCreditCards = new List<XChargeCreditCardX>()
            {
                new XChargeCreditCardX { CCNumberMasked = "XXXX-XX-XX-1111", PatNum = patNum, CreditCardNum = 1 },
                new XChargeCreditCardX { CCNumberMasked = "XXXX-XX-XX-2222", PatNum = patNum, CreditCardNum = 2 },
                new XChargeCreditCardX { CCNumberMasked = "XXXX-XX-XX-3333", PatNum = patNum, CreditCardNum = 3 },
            };
                                        
            return _listCreditCards;
        }

        /// <summary>
        /// docNum is not read. The result always holds the _base64TP data for patient 1, with a
        /// file name and type tag joined by "###" and Base64 encoded. MobileDataByteNum is left at
        /// its default.
        /// </summary>
        public async Task<MobileDataByteX> GetMobileDataByteDocument(long docNum)
        {
            List<string> tags = new List<string>()
            {
                "Treatment Plan.pdf",
                "pdf"
            };

            return new MobileDataByteX
            {
                PatNum = 1,
                RawBase64Data = _base64TP,
                RawBase64Tag = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(String.Join("###", tags))),
            };
        }

        /// <summary>
        /// Splits are fetched first because the payment lookup needs their PayNums. Cards, payments
        /// and statements are then awaited one after another inside the initializer. Payment is
        /// always allowed.
        /// </summary>
        public async Task<AccountPaymentDataX> GetPatientPaymentAccountData(long patNum, long clinicNum)
        {
            await Delay();

            var paySplits = await GetPatientPaySplits(patNum);

            var results = new AccountPaymentDataX
            {
                IsPaymentAllowed = true,
                ListCreditCardXs = await GetPatientCreditCards(patNum),
                ListPaymentXs = await GetPaymentsForPayNums(paySplits.Select(x => x.PayNum).ToList()),
                ListPaySplitXs = paySplits,
                ListStatementXs = await GetPatStatements(patNum),
            };           
            
            return results;
        }

        /// <summary>
        /// Removes every stored card with that number, so an unknown number leaves the list
        /// unchanged. patNum is not read.
        /// </summary>
        public async Task DeleteCreditCard(long patNum, long creditCardNum)
        {
            _listCreditCards.RemoveAll(x => x.CreditCardNum == creditCardNum);
        }

        /// <summary>
        /// Returns an empty string for any input, as does GetHpfUrlForCreditCardAlias.
        /// </summary>
        public async Task<string> GetHpfUrlForPayment(long patNum, string payNote, double amount, bool saveCard)
        {
            return "";
        }

        public async Task<string> GetHpfUrlForCreditCardAlias(long patNum)
        {
            return "";
        }

        /// <summary>
        /// Returns the fixed pair 1 and "12345" for any token, already completed, without async.
        /// </summary>
        public Task<Tuple<long,string>> SendByod2FactorAuth(string byodToken)
        {
            return Task.FromResult(Tuple.Create((long) 1, "12345"));
        }

        /// <summary>
        /// patNum and mobileAppDeviceNum are not read. The appointment lookup uses the success name
        /// and birthdate, and its result must have CurAppointment and Patient set before the
        /// waiting-room call reads their numbers. The sheets that call returns are stored on the
        /// check-in.
        /// </summary>
        public async Task<CheckinX> CheckinPatient(long patNum, long mobileAppDeviceNum)
        {
            var checkin = await GetAppointmentsForPatient(_fNameSuccess, _lNameSuccess, _birthdateSuccess, 0);
            
            checkin.Sheets = await MarkPatientInWaitingRoom(checkin.CurAppointment.AptNum, checkin.Patient.PatNum, false);
            
            return checkin;
        }

        public async Task SetTreatmentPlanMobileAppDevice(long mobileAppDeviceNum, long treatPlanNum)
        {

        }

        /// <summary>
        /// Wraps definitions and providers into one signal each, with empty primary-key lists, tags
        /// cast to XamModel, and a refresh time of now. eClipCacheManager.OnInit seeds DefCache and
        /// ProviderCache from this result.
        /// </summary>
        public async Task<MobileCacheResultX> GetEclipCache()
        {
            return new MobileCacheResultX
            {
                ListSignalXs = new List<SignalX>
                {
                    new SignalX
                    {
                        ListPrimaryKeys = new List<long>(),
                        ListTags = MakeDefs().Cast<XamModel>().ToList(),
                        SignalType = SignalType.Def,
                        TimeRefreshed = DateTime.Now
                    },
                    
                    new SignalX
                    {
                        ListPrimaryKeys = new List<long>(),
                        ListTags = MakeProvs().Cast<XamModel>().ToList(),
                        SignalType = SignalType.Provider,
                        TimeRefreshed = DateTime.Now
                    }
                }
            };
        }

        /// <summary>
        /// Three providers numbered 1 to 3, with colours stored as ARGB integers through
        /// Color.ToArgb. The third has an empty preferred name.
        /// </summary>
        private List<ProviderX> MakeProvs()
        {
            return new List<ProviderX>()
            {
                new ProviderX
                {
                    FName = "Jacob",
                    LName = "Martin",
                    Abbreviation = "JMAR",
                    PreferredName = "Martin DDS",
                    ProvNum = 1,
                    ProvColor = Color.Red.ToArgb()
                },
                new ProviderX
                {
                    FName = "Thomas",
                    LName = "Sanchez",
                    Abbreviation = "SANCH",
                    PreferredName = "Sanchez DMD",
                    ProvNum = 2,
                    ProvColor = Color.Blue.ToArgb()
                },
                new ProviderX
                {
                    FName = "Rick",
                    LName = "Roloff",
                    Abbreviation = "RROLL",
                    PreferredName = "",
                    ProvNum = 3,
                    ProvColor = Color.Orange.ToArgb()
                }
            };
        }

        /// <summary>
        /// The defNum++ post-increment numbers the 16 definitions 1 to 16 in list order. ItemOrder
        /// counts within each category and need not follow list order, so Unconfirmed is 1 and
        /// Confirmed is 2. Two PerioColors entries share the name "N/A" but differ in DefNum and
        /// ItemOrder.
        /// </summary>
        private static List<DefX> MakeDefs()
        {
            long defNum = 1;
            
            return new List<DefX>()
            {
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Confirmed",
                    Category = DefCat.AppointmentConfirmed,
                    ItemColor = Color.Red.ToArgb(),
                    ItemOrder = 2
                },
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Unconfirmed",
                    Category = DefCat.AppointmentConfirmed,
                    ItemColor = Color.Blue.ToArgb(),
                    ItemOrder = 1
                },
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Called",
                    Category = DefCat.AppointmentConfirmed,
                    ItemColor = Color.Purple.ToArgb(),
                    ItemOrder = 3
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Practice Open",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.White.ToArgb(),
                    ItemOrder = 1
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Practice Closed",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.LightGray.ToArgb(),
                    ItemOrder = 2
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Appointment Complete-Background",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 3
                },

                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Holiday",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.Salmon.ToArgb(),
                    ItemOrder = 4
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Blockout Text",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.Black.ToArgb(),
                    ItemOrder = 5
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Patient Note Background",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.Yellow.ToArgb(),
                    ItemOrder = 6
                },
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Completed Pt. Note Background",
                    Category = DefCat.ApptProcsQuickAdd,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 7
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "N/A",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 1
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Bleeding",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Red.ToArgb(),
                    ItemOrder = 2
                },

                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Suppuration",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 3
                },
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "N/A",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 4
                },                
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Plaque",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 5
                },                
                
                new DefX 
                {
                    DefNum = defNum++,
                    ItemName = "Calculus",
                    Category = DefCat.PerioColors,
                    ItemColor = Color.Gray.ToArgb(),
                    ItemOrder = 6
                },
            };
        }

        /// <summary>
        /// Completes without doing anything, as does SetPaymentPlanMobileAppDevice.
        /// </summary>
        public async Task SignPaymentPlan(long planNum, string signature)
        {
            
        }

        public async Task SetPaymentPlanMobileAppDevice(long mobileAppDeviceNum, long planNum)
        {
            
        }
    }
}

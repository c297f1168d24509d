/*
 * Implements IAppointments against one in-memory list, _listApptsCur, with no server calls. The
 * first GetApptsForDateRange call that finds operatories fills the list with randomly generated
 * appointments. Later calls return that same list grouped by operatory and date. GetAppt,
 * DeleteAppt, MoveAppt and SaveAppt read or change entries in the list by AptNum. MakeNewAppt only
 * builds an unsaved appointment, so a caller must pass it to SaveAppt to store it. Each async
 * method runs without awaiting, so it completes synchronously.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class AppointmentsDemo : IAppointments
    {
        /// <summary>
        /// One shared generator for the operatory choice and the random flags, so values vary
        /// across generated appointments.
        /// </summary>
        private Random _rand = new Random();
        /// <summary>
        /// Holds every appointment the other methods work on. It starts empty, is replaced by each
        /// generation pass, and is returned as is by GetTodaysApptsForProvider.
        /// </summary>
        private List<AppointmentX> _listApptsCur = new List<AppointmentX>();

        public async Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long aptViewNum)
        {
            // Once the list has entries, the date range, clinics and view number are ignored. The
            // cached appointments come back grouped per operatory and calendar date, with empty
            // blockout lists and the current time.
            if (!_listApptsCur.IsNullOrEmpty())
            {
                return new Tuple<DateTime, List<AppointmentModuleDataX>>(DateTime.Now, _listApptsCur.GroupBy(x => new { OperatoryNum = x.OperatoryNum, Date = x.AptDateTime.Date })
                                                                           .Select(x => new AppointmentModuleDataX()
                                                                           {
                                                                               OpNum = x.Key.OperatoryNum,
                                                                               ApptDate = x.Key.Date,
                                                                               ListAppointments = x.ToList(),
                                                                               ListBlockouts = new List<BlockoutX>()
                                                                           })
                                                                           .ToList());
            }
            var listApts = new List<AppointmentX>();
            // First throws if the demo patients contain none with PatNum 1, so generation needs
            // that patient.
            var pat = PatientInfoDemo.GetDemoPats().First(x => x.PatNum == 1);
            // Operatories are filtered by the clinic stored in preferences, not by listClinicNums.
            var operatories = Injection.ResolveCache<OperatoryCache>().GetWhere(x => x.ClinicNum == PreferenceXamCache.Inst.ClinicNum);
            // Up to 24 hourly slots start at midnight of dateStart; for example, i = 9 gives 09:00
            // on that date.
            for (int i = 0; i < 24; i++)
            {
                // With no operatories nothing is generated, the cached list becomes empty, and the
                // next call tries again.
                if (operatories.IsNullOrEmpty())
                {
                    break;
                }
                var hygienist = Injection.ResolveCache<ProviderCache>().GetRandomItem();
                var dentist = Injection.ResolveCache<ProviderCache>().GetRandomItem();
                var op = operatories[_rand.Next(0, operatories.Count)];
                var aptTime = dateStart.Date.AddHours(i);
                // Times are set relative to the slot: asked to arrive 15 minutes before, arrived 5
                // before, seated 1 after. ClinicNum uses listClinicNums[0], so the list must be
                // non-empty. AptNum is the current count plus one, which numbers entries from 1.
                // About one appointment in ten gets a teal color override; otherwise the value is
                // 0.
                var nextAppt = new AppointmentX()
                {
                    AptDateTime = aptTime,
                    AskedToArriveDateTime = aptTime.AddMinutes(-15),
                    ArrivedDateTime = aptTime.AddMinutes(-5),
                    SeatedDateTime = aptTime.AddMinutes(1),
                    Pattern = "XXXXXXXXXXXX",
                    Status = AptStatus.Scheduled,
                    PatNum = pat.PatNum,
                    ConfirmedDefNum = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().DefNum,
                    Operatory = op,
                    OperatoryNum = op.OperatoryNum,
                    ClinicNum = listClinicNums[0],
                    Clinic = Injection.ResolveCache<ClinicCache>().GetOneByPK(listClinicNums[0]),
                    AptNum = listApts.Count() + 1,
                    Provider = dentist,
                    ProvNum = dentist.ProvNum,
                    Hygienist = hygienist,
                    HygNum = hygienist.ProvNum,
                    IsASAP = _rand.Next(0, 2) == 1,
                    IsHygiene = _rand.Next(0, 2) == 1,
                    ColorOverride = _rand.Next(0, 10) == 1 ? Color.Teal.ToArgb() : 0,
                    IsAppointmentConfirmed = _rand.Next(0, 2) == 1,
                    AppointmentTypeNum = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First().AppointmentTypeNum,
                    AppointmentType = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First(),
                    Note = MWLoginDemo.LoremIpsum(1, 10, 2, 5, 1),
                    LabName = _rand.Next(0, 2) == 1 ? "Lab 1" : "Lab 2",
                    ProcedureDescription = "Proc Desc",
                    ListProceduresOnThisAppointment = new List<ProcedureX>(),
                    ListApptViewDisplayItems = new List<string>()
                    {
                        $"{pat.LName}, {pat.FName}",
                        AptStatus.Scheduled.ToString(),
                        Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault()?.ItemName ?? "",
                    }
                };
                // An hour's appointment is added only when this check passes, about one time in
                // seven; otherwise nothing is added for that hour.
                if (_rand.Next() % 7 == 0) //show as 2 appts on the same day, in the same op.
                {
                    // Half of the added hours get one appointment with the full pattern.
                    if (_rand.Next() % 2 == 0)
                    {
                        listApts.Add(nextAppt.Copy());
                        continue;
                    }
                    else
                    {
                        // The other half get two entries in the same operatory. The first has a
                        // six-character pattern, and the second starts 30 minutes later.
                        nextAppt.Pattern = "XXXXXX";
                        listApts.Add(nextAppt.Copy());
                        // The number is taken after the first entry is added. If the list held 2
                        // entries, the first gets 3 and the second gets 4.
                        nextAppt.AptNum = listApts.Count() + 1;
                        nextAppt.AptDateTime = nextAppt.AptDateTime.AddMinutes(30);
                        listApts.Add(nextAppt.Copy());
                        continue;
                    }
                }

            }
            // Replaces the cached list, so earlier edits are discarded whenever generation runs.
            _listApptsCur = listApts;
            return new Tuple<DateTime, List<AppointmentModuleDataX>>(DateTime.Now, listApts
                        .GroupBy(x => new { OperatoryNum = x.OperatoryNum, Date = x.AptDateTime.Date })
                        .Select(x => new AppointmentModuleDataX()
                        {
                            OpNum = x.Key.OperatoryNum,
                            ApptDate = x.Key.Date,
                            ListAppointments = x.ToList(),
                            ListBlockouts = new List<BlockoutX>()
                        })
                        .ToList());
        }

        public async Task<Tuple<AppointmentX, PatientX>> GetAppt(long aptNum, long aptViewNum)
        {
            // An unknown number yields a blank AppointmentX. The patient lookup then uses its
            // PatNum and can return null.
            var appt = _listApptsCur.FirstOrDefault(x => x.AptNum == aptNum) ?? new AppointmentX();
            var pat = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum == appt.PatNum);
            return Tuple.Create(appt, pat);
        }

        public async Task DeleteAppt(long apptNum)
        {
            // Removes every entry with that number and does nothing if none matches.
            _listApptsCur.RemoveAll(x => x.AptNum == apptNum);
        }

        public async Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew)
        {
            // The appointment must already be in the list, or the next line dereferences null.
            // Only the list entry is changed and returned, not the passed object.
            var apptOld = _listApptsCur.FirstOrDefault(x => x.AptNum == appt.AptNum);
            apptOld.AptDateTime = newApptDateTime;
            apptOld.OperatoryNum = opNumNew;
            apptOld.Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNumNew);
            return apptOld;
        }

        public async Task<AppointmentX> SaveAppt(AppointmentX apptNew, Dictionary<string, YNU> dictPromptResponses, bool isNewAppointment = false)
        {
            // Unsaved appointments get one more than the highest number in the list, or 1 if the
            // list is empty; for example, a highest number of 7 gives 8.
            if (apptNew.AptNum == 0)
            {
                apptNew.AptNum = _listApptsCur.Count == 0 ? 1 : _listApptsCur.Max(x => x.AptNum) + 1;
            }
            var apptOld = _listApptsCur.FirstOrDefault(x => x.AptNum == apptNew.AptNum);
            // The patient must exist among the demo patients, because its names are read just
            // below.
            var pat = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum == apptNew.PatNum);
            apptNew.ListApptViewDisplayItems = new List<string>()
            {
                $"{pat.LName}, {pat.FName}",
                AptStatus.Scheduled.ToString(),
                Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed)?.FirstOrDefault()?.ItemName ?? "",
            };
            // A number not in the list adds apptNew itself. An existing entry is overwritten
            // through CopyTo, so the list keeps its own instance while apptNew is returned.
            if (apptOld == null)
            {
                _listApptsCur.Add(apptNew);
            }
            else
            {
                apptNew.CopyTo(apptOld);
            }
            return apptNew;
        }

        public async Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum)
        {
            // Nothing is stored here; a null patient gives the PatNum of an empty PatientX.
            return new AppointmentX()
            {
                OperatoryNum = opNum,
                Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum),
                AptDateTime = apptDateTime,
                PatNum = (pat ?? new PatientX()).PatNum,
                ClinicNum = clinicNum,
                Clinic = Injection.ResolveCache<ClinicCache>().GetOneByPK(clinicNum),
                ListProceduresOnThisAppointment = new List<ProcedureX>()
            };
        }

        public Task<List<AppointmentX>> GetTodaysApptsForProvider(long provNum)
        {
            // provNum is ignored, and the whole shared list is returned without filtering by
            // provider or date.
            return Task.FromResult(_listApptsCur);
        }
    }
}

/*
 * Fetches one patient's note by patNum. ProcessXamarin returns the deserialized PatientNoteX with
 * its foreign keys repaired, or null if the reply deserializes to nothing.
 */
using System.Threading.Tasks;
using System;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class PatientNoteXsDto
    {
        public static async Task<PatientNoteX> GetNoteForPatient_22_4_1(long patNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.PatientNoteXs", "GetNoteForPatient_22_4_1", new object[] { patNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<PatientNoteX>(dtoString); }
    }
}

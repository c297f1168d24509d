/*
 * Fetches a patient's medication entries, sending includeDiscontinued beside patNum.
 * ProcessXamarin throws on an error reply or returns the deserialized list, which is null if the
 * reply deserializes to nothing.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class MedicationPatXsDto
    {
        public static async Task<List<MedicationPatX>> GetListMedicationPatXForPat_22_4_1(long patNum, bool includeDiscontinued) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.MedicationPatXs", "GetListMedicationPatXForPat_22_4_1", new object[] { patNum, includeDiscontinued }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<MedicationPatX>>(dtoString); }
    }
}

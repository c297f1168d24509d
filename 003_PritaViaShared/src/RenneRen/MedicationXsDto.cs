/*
 * Searches medications by text and sends medication changes to the web service. Both go through
 * serialized XamarinRequests that ProcessXamarin sends and checks for error nodes.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class MedicationXsDto
    {
        public static async Task<List<MedicationX>> GetListMedications_22_4_1(string searchText) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.MedicationXs", "GetListMedications_22_4_1", new object[] { searchText }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<MedicationX>>(dtoString); }
        /// <summary>
        /// Passes doIgnoreResult as true, so the call completes without deserializing any reply;
        /// isGeneric and userNum travel beside the medication in the argument order shown.
        /// </summary>
        public static async Task ModifyMedication_22_4_1(MedicationX medicationX, bool isGeneric, long userNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.MedicationXs", "ModifyMedication_22_4_1", new object[] { medicationX, isGeneric, userNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true); }
    }
}

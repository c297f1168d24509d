/*
 * Wraps four remote operations on a patient's allergy records. Each method packs its arguments
 * into a XamarinRequest aimed at "MeldaRelWebCore.AllergyXs" and adds the stored registration key,
 * clinic, request key and compression flag. It serializes that request and hands the string to
 * ProcessXamarin.ProcessOrThrowRequest, which throws when the reply holds an error node.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class AllergyXsDto
    {
        /// <summary>
        /// Delete and update pass doIgnoreResult as true, so the reply body is never deserialized
        /// and the string type argument only fills the generic slot; only the error checks affect
        /// the caller.
        /// </summary>
        public static async Task DeleteAllergyX_22_4_1(AllergyX allergyX) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.AllergyXs", "DeleteAllergyX_22_4_1", new object[] { allergyX }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true); }
        public static async Task<List<AllergyX>> GetListAllergyXForPat_22_4_1(long patNum, bool includeInactive) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.AllergyXs", "GetListAllergyXForPat_22_4_1", new object[] { patNum, includeInactive }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<AllergyX>>(dtoString); }
        /// <summary>
        /// Returns the long read from the reply; being primitive, it skips the foreign key repair.
        /// </summary>
        public static async Task<long> InsertAllergyX_22_4_1(AllergyX allergyX) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.AllergyXs", "InsertAllergyX_22_4_1", new object[] { allergyX }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<long>(dtoString); }
        public static async Task UpdateAllergyX_22_4_1(AllergyX allergyX) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.AllergyXs", "UpdateAllergyX_22_4_1", new object[] { allergyX }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true); }
    }
}

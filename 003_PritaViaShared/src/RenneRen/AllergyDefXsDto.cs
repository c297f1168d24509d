/*
 * Asks the web service for the allergy definition list: an empty argument array goes into a
 * serialized request with the stored login values, and ProcessXamarin sends it and deserializes
 * the reply.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class AllergyDefXsDto
    {
        public static async Task<List<AllergyDefX>> GetListAllergyDefXs_22_4_1() { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.AllergyDefXs", "GetListAllergyDefXs_22_4_1", new object[] {  }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<AllergyDefX>>(dtoString); }
    }
}

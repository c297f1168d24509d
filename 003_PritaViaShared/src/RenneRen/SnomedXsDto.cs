/*
 * Searches SNOMED entries by code with limit and offset. The arguments go to the service
 * unchecked, and the reply is deserialized into a list whose items get their foreign keys
 * repaired.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class SnomedXsDto
    {
        public static async Task<List<SnomedX>> SearchSnomed_22_4_1(string code, int limit, int offset) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.SnomedXs", "SearchSnomed_22_4_1", new object[] { code, limit, offset }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<SnomedX>>(dtoString); }
    }
}

/*
 * Sends an ICD-10 search to the web service. searchText, limit and offset go through unchecked in
 * that order, so empty text or a zero limit reaches the service as given; the list reply is then
 * deserialized.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class Icd10XsDto
    {
        public static async Task<List<Icd10X>> SearchIcd10_22_4_1(string searchText, int limit, int offset) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.Icd10Xs", "SearchIcd10_22_4_1", new object[] { searchText, limit, offset }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<Icd10X>>(dtoString); }
    }
}

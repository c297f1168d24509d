/*
 * Fetches disease definitions from the web service with includeHidden as the only argument. The
 * reply is deserialized to a list and its items' foreign keys are repaired; a reply that
 * deserializes to null comes back as null.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class DiseaseDefXsDto
    {
        public static async Task<List<DiseaseDefX>> GetListDiseaseDefXsForPat_22_4_1(bool includeHidden) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.DiseaseDefXs", "GetListDiseaseDefXsForPat_22_4_1", new object[] { includeHidden }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<DiseaseDefX>>(dtoString); }
    }
}
